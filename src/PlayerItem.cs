/*
 * Serializable record of an items string with two keep counters.
 */
using System;
[Serializable]
public class PlayerItem
{
	public int LengthTest;
	public string items;
	//!< 保留重轉次數
	public int KeepCount;
	//!< 超級保留重轉次數
	public int SuperKeepCount;
}
