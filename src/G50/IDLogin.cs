/*
 * Serializable pair of login ID and password strings.
 */
using System;
namespace G50
{
    [Serializable]
    public class IDLogin
    {
        public string ID;
        public string PW;
    }
}
