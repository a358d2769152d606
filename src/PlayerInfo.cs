/*
 * Serializable player profile in which most fields are strings, with only SID, LengthTest and the
 * GetPlayerInfo flag typed otherwise, so numeric values need parsing before arithmetic.
 */
using System;
[Serializable]
public class PlayerInfo
{
	public bool GetPlayerInfo;
	public int LengthTest;
	public int SID;
	public string ADMIN;
	public string BONUS;
	public string BPOINT;
	public string CLOTHES;
	public string CTTP;
	public string EXP;
	public string FBLINK;
	public string FPOINT;
	public string GDRING;
	public string GGRING;
	public string GID;
	public string GIFTGOLD;
	public string GOLDENRING;
	public string GPOINT;
	public string ID;
	public string LEVEL;
	public string MODEL;//玩家模式 1是默认 2是sport 3是vip 
	public string MPOINT;
	public string NEXT_EXP;
	public string NICKNAME;
	public string PPOINT;
	public string RICH;
	public string SCOREPOINT;
	public string SRICH;
	public string TICKET;
	public string TPOINT;
	public string VIP;
	public string VIPEXP;
	public string VIPLV;
	/// <summary>
	/// Option starts empty rather than null, unlike the other strings.
	/// </summary>
	public string Option = string.Empty;
}
