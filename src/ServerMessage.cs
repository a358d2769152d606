/*
 * Serializable messages: XmlMessages, plus award and system strings with Last variants.
 */
using System;
[Serializable]
public class ServerMessage
{
	public string[] XmlMessages;
	public string LastAwardMessage;
	public string AwardMessage;
	public string LastSysMessage;
	public string SysMessage;
}
