/// <summary>
/// Numeric codes for messages and modes: eC2S lists client-to-server message IDs and eS2c
/// server-to-client ones, each with four low codes from 1 to 4 and game messages numbered upward
/// from 1000. WinMode holds only LINKBONUS (12), which OnRotate compares against to skip the
/// spin-button update. SpinState values are cast to int and passed to Control.SpinBtn by OnRotate
/// (2), OnSlotShow (3) and OnSlotStop (0), so changing a number changes what SpinBtn receives.
/// </summary>
public  class SHConnectorEnums
{
	public enum eC2S
	{
		C2S_DEFCOMM = 1,
		C2S_DEFPing = 2,
		C2S_DEFPong = 3,
		C2S_SYSCOMM = 4,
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
		count = 5,
	}
	public enum eS2c
	{
		S2C_DEFCOMM_Inner = 1,
		S2C_DEFPing_Inner = 2,
		S2C_DEFPong_Inner = 3,
		S2C_SYSCOMM_Inner = 4,
		S2C_EngineerLogin_Inner = 1000,
		S2C_SysMessage_Inner = 1001,
		S2C_Talk_Inner = 1002,
		S2C_SoundMessage_Inner = 1003,
		S2C_ImageMessage_Inner = 1004,
		S2C_PlayerItem_Inner = 1005,
		S2C_ClientDeley_Inner = 1006,
		S2C_ClientTime_Inner = 1007,
		S2C_InitGame_Inner = 1008,
		S2C_StartUp_Inner = 1009,
		S2C_LoadingPos_Inner = 1010,
		S2C_UserDisconnect_Inner = 1011,
		S2C_LinkPlayerInfo_Inner = 1012,
		S2C_PlayerInfo_Inner = 1013,

		S2C_setTableList_Inner = 1014,
		S2C_RenewTable_Inner = 1015,
		S2C_IntoTableRet_Inner = 1016,
		S2C_InitTable_Inner = 1017,
		S2C_ExitTableRet_Inner = 1018,

		S2C_MutiMsg_Inner = 1019,
		S2C_LinkBonus_Inner = 1020,
		S2C_SomeoneGetLinkBonus_Inner = 1021,
		S2C_EventOption_Inner = 1022,
		S2C_LEDMessage_Inner = 1023,
		S2C_RunBAR_Inner = 1024,
		S2C_SubGame1RunBAR_Inner = 1025,
		S2C_SubGame2RunBAR_Inner = 1026,
		S2C_SubGame3RunBAR_Inner = 1027,
		S2C_AwardMessage_Inner = 1028,
		S2C_ConfirmTable = 1029,
		count = 5,
	}
	public enum WinMode
	{
		LINKBONUS = 12,
	}
	public enum SpinState
	{
		STOP = 0,
		ROTATE = 2,
		SHOWLINE = 3,
	}

}
