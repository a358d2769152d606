/*
 * Encryptor for chat packets; its constructor sets encryptCode, and ChatNetwork gives it to login
 * connectors.
 */
using UnityEngine;

/// <summary>
/// 加密的封包方法
/// </summary>
public class ChatEncryptor:GenericEncryptor
{
	public ChatEncryptor ()
	{
		encryptCode = new byte[0];	
	}

}//end of class
