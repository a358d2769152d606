/*
 * Serializable data carrying a SID, an ID and an Option string.
 */
using System;

namespace G50
{
    [Serializable]
    public class InitGame
    {
        public int SID;
        public string ID;
        public string Option;
    }
}
