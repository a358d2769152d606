/*
 * Plain data holders: a serializable group of picture objects, and a wild picture paired with an
 * index.
 */
using UnityEngine;

namespace G49 {
    [System.Serializable]
    public class BigPicObject
    {
        //單獨的某個 BigPic
        public GameObject[] ItemImage;
    }

    public class WildPicObject {
        public GameObject WildPic;
        public int Idx;
    }

}
