/*
 * Animation-event receivers for a bear item. bearBomb asks G50MainGame to remove the bear at
 * itemPos. closeAnim hides every child and then the object itself, while closeSelf hides only the
 * object.
 */
using UnityEngine;

namespace G50
{
    public class G50BearAnimEvent : MonoBehaviour
    {
        /// <summary>
        /// The bear's slot, which must be set before the animation fires bearBomb.
        /// </summary>
        public int itemPos;

        public void bearBomb()
        {
            G50MainGame.instance.removeBear(itemPos);
        }

        public void closeAnim()
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                gameObject.transform.GetChild(i).gameObject.SetActive(false);
            }

            gameObject.SetActive(false);
        }

        public void closeSelf()
        {
            gameObject.SetActive(false);
        }
    }
}
