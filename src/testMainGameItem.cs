/*
 * Serializable test data: a position, item numbers and two flag arrays.
 */
using System;
using UnityEngine;


[Serializable]
public class testMainGameItem {

    public int testMainGamePosX;
    public int[] ItemNum;
    public bool[] testQuestionState;
    public bool[] testItemState;
}
