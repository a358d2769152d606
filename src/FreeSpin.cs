/*
 * Serializable holder for per-line integer arrays, two point totals and a mode.
 */
using System;
[Serializable]
public class FreeSpin
{
	public int[] BarNo;
	public int[] LineSymbols;
	public int[] LineCount;
	public int[] LineWin;
	public long WinPoint;
	public long NowPoint;
	public int Mode;
}
