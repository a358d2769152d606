/// <summary>
/// S2c For Chat comm enum
/// </summary>
	public class ChatConnectorEnums
	{
    ///C2S
    public enum eC2S
    {
        /// <summary>
        /// Request ids that the C2S_ senders cast to int for conn.C2S_Command; they share numbers
        /// with the eS2c reply ids, so a bare int does not show which direction it belongs to.
        /// </summary>
        C2S_LoginChat = 1000,				///要求登入聊天室
        C2S_EnterChannel = 1001,			///要求要進入指定的聊天室
        C2S_LeaveChannel = 1002,			///要求要離開聊天室
        C2S_PostMessage = 1003,				///傳送一段訊息給對方
        C2S_BroadCast = 1004,				///廣播一段訊息給全部人
        C2S_Whisper = 1005,					///單方對話(聯絡好友)
        C2S_GetFriend = 1006,				///請求聯絡人清單
        C2S_QueryItemCount = 1007,			///查詢道具
        C2S_BuyItem = 1008,					///購買道具
        C2S_ModifyFriend = 1009,			///增刪好友
        C2S_GetAccountType = 1010,			///取得是否是A1 or A2
        C2S_GetEventList = 1011,			///取得一日雙倍or兩日1.7倍
        C2S_GetValueNoList = 1012,			///增加活動點數
    }
    ///S2c
    public enum eS2c
    {
        // Chat protocols
        S2C_COMMAND_Inner = 1000,
        /// <summary>
        /// These reply ids, with 1000 above, are the keys of ChatNetwork's command table, which
        /// lists the field types of each body.
        /// </summary>
        S2C_LoginChatRet_Inner = 1001,		///登入聊天室成功回傳好友
        S2C_PostMessage_Inner = 1002,		///傳送訊息和時間
        S2C_BroadCast_Inner = 1003,			///傳送訊息和時間
        S2C_Whisper_Inner = 1004,			///私密的對話
        S2C_GetFriendRet_Inner = 1005,		///回傳找不到此人
        S2C_SystemMessage_Inner = 1006,		///系統訊息在左下角
        S2C_QueryItemCountRet_Inner = 1007,	///查詢道具回傳--紀念冊道具用量
        S2C_UpdatePointInfo_Inner = 1008,	///取得道具回傳---更新道具用量
        S2C_RetAccountType_Inner = 1009,	///是否回傳A1還是A2帳號
        S2C_RetEventList_Inner = 1010,		///回傳一日2倍或是兩日1.7
        S2C_RetValueNoList_Inner = 1011,	///回傳最少-1左右，活動清單
        S2C_UpdateEventValue_Inner = 1012,	///活動領點數的GET清單

        // Common protocols
        S2C_DEFCOMM_Inner = 1,				///原本名字是ServerCommand
        /// <summary>
        /// Common ids sit below 1000; C2S_DEFPing sends 2, this ping id, every 30 s through
        /// SingleSend.
        /// </summary>
        S2C_DEFPing_Inner = 2,
        S2C_DEFPong_Inner = 3,
        S2C_SYSCOMM_Inner = 4,
    }
	}
