using System;
[Serializable]
public class SHTableList
{
	public bool isInTable = false;//是否進入桌
	public int KeepTable = 0;//保留桌
	public int GoTable = 0;//是否傳入桌
	public int MyType =0;//抓桌類型 10 查表面 20 查內容
	public int ShowPage;//平常表面上看到的幾頁
	public int Page;//現在查詢的第幾頁
	public int PageNo ;//獲得的第幾頁
	public int TotalPage;//共幾頁
	public string PW= string.Empty;
	public int Code;
	public int Keep;
	public int KeepCount;//保留重轉次數
	public int SuperKeepCount ;//超級保留次數
	public float TotalHold;//總持分幾
	public string MyData;//封包的原始資訊
	public SHTableListData[] _data = new SHTableListData[120];
}
