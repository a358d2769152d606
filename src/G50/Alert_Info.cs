/*
 * Shows a paged help panel. Awake collects each child of Page as a page image, and the first child
 * of each PageNum child as its indicator light, pairing them by index. The arrow buttons step
 * through the pages and wrap around at both ends; the four number buttons jump straight to a page.
 * SavePage tracks the page on screen, and every move hides the current image and light before
 * showing the new pair.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace G50
{
    public class Alert_Info : MonoBehaviour
    {
        /// <summary>
        /// Indexed in step with PageLight, so both lists need the same count or page moves will hit
        /// a missing index.
        /// </summary>
        public List<GameObject> PageImage = new List<GameObject>();
        public List<GameObject> PageLight = new List<GameObject>();
        /// <summary>
        /// Starts at 0. The code never turns page 0 on itself, so the starting visibility comes
        /// from the prefab.
        /// </summary>
        int SavePage;

        void Awake()
        {
            GameObject _Page = transform.FindChild("Page").gameObject;

            for (int i = 0; i < _Page.transform.childCount; i++)
            {
                PageImage.Add(_Page.transform.GetChild(i).gameObject);
            }

            GameObject _PageNum = transform.FindChild("PageNum").gameObject;

            for (int i = 0; i < _PageNum.transform.childCount; i++)
            {
                // The first child of each number button is its highlight.
                PageLight.Add(_PageNum.transform.GetChild(i).GetChild(0).gameObject);
            }

            transform.FindChild("CloseBtn").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    onClickClse();
                }
            );

            transform.FindChild("RightBtn").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    NextPage();
                }
            );

            transform.FindChild("LeftBtn").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    LastPage();
                }
            );

            // Buttons named 1 to 4 map to indices 0 to 3; only these four are wired, whatever the
            // page count.
            transform.FindChild("PageNum/1").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    OpenPageNum(0);
                }
            );

            transform.FindChild("PageNum/2").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    OpenPageNum(1);
                }
            );

            transform.FindChild("PageNum/3").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    OpenPageNum(2);
                }
            );

            transform.FindChild("PageNum/4").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    OpenPageNum(3);
                }
            );

            SavePage = 0;
        }

        void onClickClse()
        {
            Alert.inst.closeAlert();
        }

        public void NextPage()
        {
            // With four pages, SavePage 3 wraps to 0 and any lower page simply advances by one.
            if (SavePage < PageImage.Count - 1)
            {
                PageImage[SavePage].SetActive(false);
                PageLight[SavePage].SetActive(false);
                SavePage++;
                PageImage[SavePage].SetActive(true);
                PageLight[SavePage].SetActive(true);
            }
            else
            {
                PageImage[SavePage].SetActive(false);
                PageLight[SavePage].SetActive(false);
                SavePage = 0;
                PageImage[SavePage].SetActive(true);
                PageLight[SavePage].SetActive(true);
            }

        }

        public void LastPage()
        {
            // Going back from page 0 wraps to Count - 1, for example 3 when there are four pages.
            if (SavePage > 0)
            {
                PageImage[SavePage].SetActive(false);
                PageLight[SavePage].SetActive(false);
                SavePage--;
                PageImage[SavePage].SetActive(true);
                PageLight[SavePage].SetActive(true);
            }
            else
            {
                PageImage[SavePage].SetActive(false);
                PageLight[SavePage].SetActive(false);
                SavePage = PageImage.Count - 1;
                PageImage[SavePage].SetActive(true);
                PageLight[SavePage].SetActive(true);
            }
        }

        /// <summary>
        /// No range check; the index comes from the fixed number buttons. Picking the current page
        /// hides it and then shows it again.
        /// </summary>
        public void OpenPageNum(int pageNum)
        {
            PageImage[SavePage].SetActive(false);
            PageLight[SavePage].SetActive(false);
            SavePage = pageNum;
            PageImage[pageNum].SetActive(true);
            PageLight[pageNum].SetActive(true);
        }

        public void BackToGame()
        {
        }

        public void BTN_Click()
        {
            Audio.inst.BTN_Click();
        }
    }
}
