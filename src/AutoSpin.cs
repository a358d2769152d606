using System;
[Serializable]
public class AutoSpin
{
	public int AutoSpinTimes;//自動轉幾次
	public bool isAuto;//是否在自動轉
	public bool isAutoAndPlay;//自動轉時是否已經轉起來了
}
