/*
 * One STRIPPER reel, typed by PrizeNo (the global ReelList is SH's int-typed, four-row one).
 * Reel holds the five cells a reel column shows, ServerReel the three rows of the last result
 * (bottom first), LastReel the reel kept across a feature; RandomReel, QuestionReel and
 * BigPicReel are the strip of the spin under way, RealReel the result a Wild Burst keeps aside.
 */
using System;

namespace STRIPPER
{
	[Serializable]
	public class ReelList
	{
		public PrizeNo[] Reel = new PrizeNo[5];
		public bool[] ReelQuestion = new bool[5];
		public PrizeNo[] ServerReel = new PrizeNo[3];
		public bool[] ServerReelQuestion = new bool[3];
		public int[] RandomReel = new int[0];
		public bool[] QuestionReel = new bool[0];
		public bool[] BigPicReel = new bool[0];
		public PrizeNo[] RealReel = new PrizeNo[0];
		public bool[] isWin = new bool[5];
		public PrizeNo[] LastReel = new PrizeNo[5];
	}
}
