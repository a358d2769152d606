/*
 * Serializable data for a count-up display: a bonus amount, its digit string and length, a shown
 * digit and per-digit strings.
 */
using System;

namespace G50
{
    [Serializable]
    public class CountBoard
    {
        public bool isCountBoardTime;
        public long MyBonus;
        public string MyDigiString;
        public int MyDigiLength;
        public int ShowDigi;
        public string[] DigiArray;
    }
}
