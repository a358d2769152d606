/*
 * Numbers every message type the connector sends or receives, with eC2S for client-to-server and
 * eS2c for server-to-client. Each enum has a custom block starting at 1000 and a default block
 * restarting at 1. Each member without an explicit value takes the previous member's value plus
 * one.
 */
using UnityEngine;

/// <summary>
/// connector Enum管理
/// </summary>
public class SPConnectorEnums
{
    /// <summary>
    /// C-->S所有可能调用到的接口
    /// </summary>
    public enum eC2S
    {
        //--------------cust for cus connect
        EngineerLogin = 1000,
        /// <summary>
        /// Counting up from EngineerLogin = 1000 gives LoginGame 1001, C2S_Bet 1012 and C2S_IDLogin
        /// 1016.
        /// </summary>
        LoginGame,
        C2S_LoadingPos,
        C2S_GetPlayerInfo,
        C2S_Talk,
        C2S_SoundMessage,
        C2S_ImageMessage,
        C2S_ClientLOG,
        C2S_MutiMsg,
        C2S_getTableList,
        C2S_IntoTable,
        C2S_ExitTable,
        C2S_Bet,
        C2S_EventOption,
        C2S_ChooseGame,
        C2S_ConfirmTable,
        /// <summary>
        /// Both ends must use the same codes, so inserting a member above this one shifts every
        /// later value in the block.
        /// </summary>
        C2S_IDLogin,
        //--------------- for default use
        C2S_DEFCOMM = 1,
        /// <summary>
        /// After the restart at 1, ping is 2 and pong is 3.
        /// </summary>
        C2S_DEFPing,
        C2S_DEFPong,
        //--------------for sys copy to socket-to-socket
        C2S_SYSCOMM,
        /// <summary>
        /// count follows C2S_SYSCOMM, which is 4, so count is 5 rather than the number of members.
        /// </summary>
        count
    }
    /// <summary>
    /// S-->C所有可能调用到的接口
    /// </summary>
    public enum eS2c
    {
        //------------cust for cus connect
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
        S2C_SubGame1RunBAR_Inner,
        S2C_SubGame2RunBAR_Inner,
        S2C_SubGame3RunBAR_Inner,
        S2C_AwardMessage_Inner,
        /// <summary>
        /// Counted from 1000, this is 1029. It is the only custom member without the _Inner suffix.
        /// </summary>
        S2C_ConfirmTable,

        //-------------for default use
        S2C_DEFCOMM_Inner = 1,
        S2C_DEFPing_Inner,
        /// <summary>
        /// S2C_DEFPing_Inner is 2 and this is 3, matching the client-side ping and pong codes.
        /// </summary>
        S2C_DEFPong_Inner,

        //-------------for sys copy to socket-to-socket
        S2C_SYSCOMM_Inner,

        //--------count
        count
    }
}
