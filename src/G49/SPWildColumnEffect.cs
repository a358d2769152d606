/*
 * Switches the GameObjects in m_columnEffect on and off: changeEffect turns one on, isOpen reads
 * its own active flag, and closeAllWild turns every entry off.
 */
using UnityEngine;

namespace G49
{
    /// <summary>
    /// 整輪Wild效果：第k個效果蓋住一整輪(0 = 第3輪, 1 = 第4輪, 2 = 第2輪，見 SPMainGame.randomChangeWildSymbol)。
    /// 效果會疊加，直到 closeAllWild 全部關閉。
    /// </summary>
    public class SPWildColumnEffect : MonoBehaviour
    {
        public GameObject[] m_columnEffect;

        public bool isOpen(int effectIdx)
        {
            // activeSelf ignores parents, so an entry reads as open even under a hidden parent.
            return m_columnEffect[effectIdx].activeSelf;
        }

        public void changeEffect(int effectIdx)
        {
            m_columnEffect[effectIdx].SetActive(true);
        }

        public void closeAllWild()
        {
            foreach (GameObject effect in m_columnEffect)
            {
                effect.SetActive(false);
            }
        }
    }
}
