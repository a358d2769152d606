/*
 * Serializable single-line result, marked as not a win line by default.
 */
using System;
[Serializable]
public class WinLine
{
	public bool isWinLine = false;
	public int LineSymbols;//圖示號碼
	public int LineCount;//中幾個圖示
	public long LineWin;//該中獎線得分

}
