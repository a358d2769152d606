/*
 * Controls the wild effects of the slot display through a static instance set in Awake. Column
 * wild effects go through m_effect, which is opened once per index and closed together; closing
 * first has SPMainGame randomize the symbols of each open wild column. m_wildImage and m_wildAnim
 * hold separate image and animation objects for wild counts, with free spins keeping some of them
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class SPWildEffect : MonoBehaviour
    {
        public static SPWildEffect instance;
        public GameObject[] m_wildImage;
        public GameObject[] m_wildAnim;
        public SPWildColumnEffect m_effect;

        int state;
        private void Awake()
        {
            instance = this;
        }

        public void openWildImage(int wildIdx)
        {
            foreach (GameObject effect in m_wildAnim)
            {
                effect.SetActive(false);
            }

            m_wildImage[wildIdx].SetActive(true);
        }

        public void openWildWinAnim(int wildIdx)
        {
            foreach (GameObject effect in m_wildAnim)
            {
                effect.SetActive(false);
            }

            // Shows animations 0 through wildIdx, e.g. wildIdx 1 shows the first two.
            for (int i = 0; i <= wildIdx; i++)
            {
                m_wildAnim[i].SetActive(true);
            }
        }

        public void openWildColumnEffect(int effectIdx)
        {
            if (m_effect.isOpen(effectIdx))
                return;

            m_effect.changeEffect(effectIdx);
        }

        public bool isOpenWildColumnEffect(int effectIdx)
        {
            bool isOpen = false;

            isOpen = m_effect.isOpen(effectIdx);

            return isOpen;
        }

        /// <summary>
        /// Only indices 0 to 2 are checked; in free spins only animations 1 and 2 are hidden,
        /// leaving the first animation and all images shown.
        /// </summary>
        public void closeColumnWildEffect()
        {
            bool isOpen = false;
            for (int i = 0; i < 3; i++)
            {
                isOpen = m_effect.isOpen(i);
                if (isOpen)
                {
                    SPMainGame.instance.randomChangeWildSymbol(i);
                }
            }

            m_effect.closeAllWild();

            if (SPMainGame.instance.isFreeSpin)
            {
                m_wildAnim[1].SetActive(false);
                m_wildAnim[2].SetActive(false);
            }
            else
            {
                foreach (GameObject effect in m_wildImage)
                {
                    effect.SetActive(false);
                }
                foreach (GameObject effect in m_wildAnim)
                {
                    effect.SetActive(false);
                }
            }

        }

        public bool isHasWildEffect()
        {
            bool isHaswild = false;
            for (int i = 0; i < 3; i++)
            {
                isHaswild = m_effect.isOpen(i);
                if (isHaswild)
                {
                    return true;
                }
            }
            return isHaswild;
        }
    }
}
