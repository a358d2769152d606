/*
 * Runs a three-box bonus pick. When enabled it resets the boxes, copies the bet from
 * MainGameInterface and fills getReward so that slot 0 holds the winning reward index and the
 * other two slots follow in random order. Update then counts an 11-second timer down. When the
 * timer expires, showBounsItem opens a box drawn in advance: it moves the reward objects into the
 * boxes, masks the unchosen boxes, fires their animator triggers and clears LastTimeAct, which
 * stops the countdown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BounsPick : MonoBehaviour 
{
    public RectTransform[] RGYImageAnim;
    public GameObject[] RewardObject;
    public GameObject[] imgs;
    public Sprite[] RGYMask;

    private GameObject btnObj;
    /// <summary>
    /// Pool of reward indices still to be placed. getItem empties it, so OnEnable refills it each
    /// round.
    /// </summary>
    private ArrayList BounsResults = new ArrayList { 0, 1, 2 };
    /// <summary>
    /// Reward index per display slot: slot 0 is the winner and slots 1 and 2 hold the rest.
    /// </summary>
    public int[] getReward;
    private long BounsNum;

    private bool LastTimeAct = true;
    public float LastTimeRang = 11;
    /// <summary>
    /// Box opened automatically on timeout, from 0 to 2, drawn in OnEnable.
    /// </summary>
    private int RandomLastTime;
    public Text timeNum;

    public GameObject BTNSet;

    private MainGameInterface MainGameObject;


    private void Awake()
    {
        MainGameObject = GameObject.Find("MainGame").GetComponent<MainGameInterface>();
        btnObj = transform.FindChild("BonusBtn").gameObject;
        getReward = new int[RewardObject.Length];

    }

    
    private void OnEnable()
    {
        // Indexes RGYImageAnim by the count of imgs, so both arrays are expected to have the same
        // length.
        for (int i = 0; i < imgs.Length; ++i)
        {
            imgs[i].SetActive(false);
            RGYImageAnim[i].rotation = Quaternion.identity;
            RGYImageAnim[i].localScale = new Vector3(0.45f, 0.45f, 0);
        }
        
        
        btnObj.SetActive(true);
        timeNum.gameObject.SetActive(true);
        MainGameObject.OpenEffBouns(false);
        // Copied before getItem runs, because getItem shows this value times 8 on the first
        // reward.
        BounsNum = MainGameObject.saveBounsNum;

        System.Guid Newuid = System.Guid.NewGuid();
        // Reseeds Unity's generator from a new GUID hash, so each opening can draw a different
        // auto-pick box.
        UnityEngine.Random.seed = Newuid.GetHashCode();
        RandomLastTime = UnityEngine.Random.Range(0, 3);
        // Rebind returns each box animator to its default state, undoing the Winning and
        // Non-Winning triggers of the last round.
        for (int x = 0; x < RGYImageAnim.Length; ++x) RGYImageAnim[x].GetComponent<Animator>().Rebind();
        BounsResults = new ArrayList { 0, 1, 2 };
        getItem(MainGameInterface.inst.BounsGameEnd);
        LastTimeRang = 11;
        LastTimeAct = true;
      
    }

    private void Start()
    {
               
    }
        
    private void Update()
    {
        LastTimeSwing(LastTimeAct);
    }


    public void LastTimeSwing(bool setActLast)
    {
        if (setActLast)
        {
            if (LastTimeRang > 0)
            {
                // Counts down in frame time. The label shows whole seconds truncated, so starting
                // from 11 it reads 10 on the first frame and 0 during the last second.
                LastTimeRang = LastTimeRang - (Time.deltaTime);

                timeNum.text = ((int)LastTimeRang).ToString();
            }
            else if (LastTimeRang <= 0)
            {
                timeNum.gameObject.SetActive(false);

                showBounsItem(RandomLastTime);

            }


            // Hides BTNSet during the last second of the countdown, from 1 down to 0 inclusive.
            if (LastTimeRang <= 1 && LastTimeRang >= 0) BTNSet.SetActive(false);

        }
    }

    /// <summary>
    /// Puts recRewardNum in slot 0 and shuffles the remaining indices into the later slots.
    /// Example: recRewardNum 2 leaves the pool {0, 1}; if the draw picks index 1, getReward becomes
    /// {2, 1, 0}.
    /// </summary>
    public void getItem(int recRewardNum)
    {
        Debug.Log("getItem  !!   " + recRewardNum);

        getReward[0] = recRewardNum;
        // Shows eight times the bet, so 888888 becomes 7,111,104 under an en-US culture.
        RewardObject[0].GetComponent<Text>().text = (BounsNum * 8).ToString("N0");

        BounsResults.Remove(recRewardNum);

        int range = 0;
        while(BounsResults.Count > 0)
        {
            UnityEngine.Random.seed = System.Guid.NewGuid().GetHashCode();
            int index = UnityEngine.Random.Range(0, BounsResults.Count);
            // range is pre-incremented, so drawn indices fill slot 1 onward, behind the winner.
            getReward[++range] = (int)BounsResults[index];
            BounsResults.RemoveAt(index);
            
        }
        
    }
        
    /// <summary>
    /// OpenNum 0 to 2 is the box that opens. The winning reward moves into that box's Image child
    /// and the other two rewards go to the remaining boxes in ascending order. The recursive call
    /// with 3 to 5 reaches an empty case and skips the sounds, which ends the chain.
    /// </summary>
    public void showBounsItem(int OpenNum)
    { 

        if (OpenNum < 3 || OpenNum > 5)
        {
            Audio.inst.BonusChooseBTN();
            Audio.inst.BonusGame();
        }

        switch (OpenNum)
        {
            case (0):
                RewardObject[getReward[0]].transform.SetParent(RGYImageAnim[0].FindChild("Image"),false);
                RewardObject[getReward[1]].transform.SetParent(RGYImageAnim[1].FindChild("Image"), false);
                RewardObject[getReward[2]].transform.SetParent(RGYImageAnim[2].FindChild("Image"), false);

                LastTimeAct = false;

                RGYImageAnim[1].FindChild("Image").GetComponent<Image>().sprite = RGYMask[1];
                RGYImageAnim[2].FindChild("Image").GetComponent<Image>().sprite = RGYMask[2];

                // Made last sibling so the winning box draws above the other two.
                RGYImageAnim[0].SetAsLastSibling();
                RGYImageAnim[0].GetComponent<Animator>().SetTrigger("Winning");
                RGYImageAnim[1].GetComponent<Animator>().SetTrigger("Non-Winning");
                RGYImageAnim[2].GetComponent<Animator>().SetTrigger("Non-Winning");
                OpenNum = 3;
                showBounsItem(OpenNum);
                break;
            case (1):
                RewardObject[getReward[0]].transform.SetParent(RGYImageAnim[1].FindChild("Image"), false);
                RewardObject[getReward[1]].transform.SetParent(RGYImageAnim[0].FindChild("Image"), false);
                RewardObject[getReward[2]].transform.SetParent(RGYImageAnim[2].FindChild("Image"), false);
                LastTimeAct = false;

                RGYImageAnim[0].FindChild("Image").GetComponent<Image>().sprite = RGYMask[0];
                RGYImageAnim[2].FindChild("Image").GetComponent<Image>().sprite = RGYMask[2];

                RGYImageAnim[1].SetAsLastSibling();
                RGYImageAnim[1].GetComponent<Animator>().SetTrigger("Winning");
                RGYImageAnim[0].GetComponent<Animator>().SetTrigger("Non-Winning");
                RGYImageAnim[2].GetComponent<Animator>().SetTrigger("Non-Winning");
                OpenNum = 4;
                showBounsItem(OpenNum);
                break;
            case (2):
                RewardObject[getReward[0]].transform.SetParent(RGYImageAnim[2].FindChild("Image"), false);
                RewardObject[getReward[1]].transform.SetParent(RGYImageAnim[0].FindChild("Image"), false);
                RewardObject[getReward[2]].transform.SetParent(RGYImageAnim[1].FindChild("Image"), false);
                LastTimeAct = false;

                RGYImageAnim[1].FindChild("Image").GetComponent<Image>().sprite = RGYMask[1];
                RGYImageAnim[0].FindChild("Image").GetComponent<Image>().sprite = RGYMask[0];

                RGYImageAnim[2].SetAsLastSibling();
                RGYImageAnim[2].GetComponent<Animator>().SetTrigger("Winning");
                RGYImageAnim[0].GetComponent<Animator>().SetTrigger("Non-Winning");
                RGYImageAnim[1].GetComponent<Animator>().SetTrigger("Non-Winning");
                OpenNum = 5;
                showBounsItem(OpenNum);
                break;
            case (3):              
                break;
            case (4):               
                break;
            case (5):               
                break;
            default:
                break;
        }
    }

}
