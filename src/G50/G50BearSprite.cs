/*
 * Wraps one bear prefab instance placed in a normal or bonus slot. The constructor creates and
 * positions it. Assigning bearLevel or calling lienBoom then fires Animator triggers chosen by the
 * stored level, and removeBear destroys it.
 */
using System.Collections;
using UnityEngine;

namespace G50
{
    public class G50BearSprite
    {
        public int type;
        int level;
        public int pos = 0;

        GameObject bearItem;
        Animator bearAnim;

        public G50BearSprite(int itemType, int slotNum, bool isBonus = false)
        {
            createBear(itemType, slotNum, isBonus);
        }

        public int bearLevel
        {
            get { return level; }

            set
            {
                // The trigger follows the old level, not the new value: setting 2 while at level 1
                // fires Grow1, and old levels outside 1 to 3 fire nothing.
                switch (level)
                {
                    // 1级变2级
                    case 1:
                        bearAnim.SetTrigger("Grow1");
                        break;

                    // 2级变3级
                    case 2:
                        bearAnim.SetTrigger("Grow2");
                        break;

                    // 3级消失变白雪
                    case 3:
                        bearAnim.SetTrigger("Boom3");
                        break;
                }
                level = value;
            }

        }

        private void createBear(int itemType, int slotNum, bool isBonus)
        {
            // itemType indexes the prefab list and slotNum the slot list, so both must be in
            // range.
            bearItem = GameObject.Instantiate(G50MainGame.instance.mainGameUI.BearItemList[itemType]);
            if (isBonus)
            {
                bearItem.transform.SetParent(G50MainGame.instance.mainGameUI.BonusSlotList[slotNum].transform);
            }
            else
            {
                bearItem.transform.SetParent(G50MainGame.instance.mainGameUI.slotList[slotNum].transform);
            }
            bearItem.GetComponent<G50BearAnimEvent>().itemPos = slotNum;
            bearAnim = bearItem.GetComponent<Animator>();
            type = itemType;
            level = 1;
            pos = slotNum;

            // Reset after parenting so the bear sits centred in its slot at unit scale.
            bearItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            bearItem.transform.localScale = new Vector3(1, 1, 1);
        }

        public void removeBear()
        {
            // Unity's null check also catches an already destroyed object, so repeat calls do
            // nothing.
            if(!bearItem)
            {
                return;
            }
            GameObject.Destroy(bearItem);
        }

        public void lienBoom()
        {
            // For example, level 2 gives Boom2.
            bearAnim.SetTrigger("Boom" + level);
        }

        public IEnumerator openAnimator(float time)
        {
            yield return new WaitForSeconds(time);
            bearItem.GetComponent<Animator>().enabled = true;
        }

        public void closeBonusEffect()
        {
            bearItem.transform.FindChild("Bonus_Box").gameObject.SetActive(false);
        }

        ~G50BearSprite()
        {
        }

    }
}
