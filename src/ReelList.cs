/*
 * Serializable reel data: four-element display arrays beside three-element server arrays;
 * RandomReel and QuestionReel have no initial size.
 */
using System;
[Serializable]
public class ReelList
{
	public int[] Reel = new int[4];
	public bool[] ReelQuestion = new bool[4];
	public int[] ServerReel = new int[3];
	public bool[] ServerReelQuestion = new bool[3];
	public int[] RandomReel;
	public bool[] QuestionReel;
	public bool[] isWin = new bool[4]{false,false,false,false};//每輪出獎與否
	public int[] LastReel = new int[4];
}
