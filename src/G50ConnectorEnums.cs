/*
 * Defines the numeric message codes the client sends to the server (eC2S) and those it receives
 * (eS2c). Both enums also restart at 1 for the default, ping, pong and system messages, so their
 * count member is 5 and is not the number of members.
 */
using UnityEngine;

public class G50ConnectorEnums
{
	/// <summary>
	/// Every game code here has an explicit value, so reordering members leaves the codes
	/// unchanged.
	/// </summary>
	public enum eC2S
	{
		EngineerLogin = 1000,
		LoginGame = 1001,
		C2S_LoadingPos = 1002,
		C2S_GetPlayerInfo = 1003,
		C2S_Talk = 1004,
		C2S_SoundMessage = 1005,
		C2S_ImageMessage = 1006,
		C2S_ClientLOG = 1007,
		C2S_MutiMsg = 1008,
		C2S_getTableList = 1009,
		C2S_IntoTable = 1010,
		C2S_ExitTable = 1011,
		C2S_Bet = 1012,
		C2S_EventOption = 1013,
		C2S_ChooseGame = 1014,
		C2S_ConfirmTable = 1015,
		C2S_IDLogin = 1016,
		C2S_SetWebCheck = 1017,
		C2S_DEFCOMM = 1,
		C2S_DEFPing,
		C2S_DEFPong,
		C2S_SYSCOMM,
		count
	};

	/// <summary>
	/// Only the first code is explicit and the rest count up from it, so inserting or reordering a
	/// member shifts every later code.
	/// </summary>
	public enum eS2c
	{
		S2C_EngineerLogin_Inner = 1000,
		S2C_SysMessage_Inner,
		S2C_Talk_Inner,
		S2C_SoundMessage_Inner,
		S2C_ImageMessage_Inner,
		S2C_PlayerItem_Inner,
		S2C_ClientDeley_Inner,
		S2C_ClientTime_Inner,
		S2C_InitGame_Inner,
		S2C_StartUp_Inner,
		S2C_LoadingPos_Inner,
		S2C_UserDisconnect_Inner,
		S2C_LinkPlayerInfo_Inner,
		S2C_PlayerInfo_Inner,
		S2C_setTableList_Inner,
		S2C_RenewTable_Inner,
		S2C_IntoTableRet_Inner,
		S2C_InitTable_Inner,
		S2C_ExitTableRet_Inner,
		S2C_MutiMsg_Inner,
		S2C_LinkBonus_Inner,
		S2C_SomeoneGetLinkBonus_Inner,
		S2C_EventOption_Inner,
		S2C_LEDMessage_Inner,
		S2C_RunBAR_Inner,
		S2C_SubGameRunBAR_Inner,
		S2C_AwardMessage_Inner,
		S2C_ConfirmTable_Inner,
		S2C_TodayBet_Inner,
		S2C_LastBonusHistory_Inner,
		/// <summary>
		/// This member resolves to 1030.
		/// </summary>
		S2C_SetWebCheck ,
		/// <summary>
		/// Restarting at 1 makes DEFCOMM through SYSCOMM 1 to 4 and count 5.
		/// </summary>
		S2C_DEFCOMM_Inner = 1,
		S2C_DEFPing_Inner,
		S2C_DEFPong_Inner,
		S2C_SYSCOMM_Inner,
		count
	};
}
