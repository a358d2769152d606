/*
 * Serializable table entry with TableNo, string fields, and KeepTime plus separate MyHour, MyMin
 * and MySec counters.
 */
using System;
[Serializable]
public class SHTableListData
{
	public int TableNo = 0;
	public string ID;
	public string Nickname;
	public string TablePW;
	public string KeepTime;
	public int MyHour;
	public int MyMin;
	public int MySec;
}
