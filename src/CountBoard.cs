using System;
[Serializable]
public class CountBoard
{
	public bool isCountBoardTime;//開始計分了
	public long MyBonus;//要開始算分了
	public string MyDigiString;//裡頭有什麼
	public int MyDigiLength;//長度
	public int ShowDigi;//看這個動畫到哪個地方了
	public string[] DigiArray;
}
