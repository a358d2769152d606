/*
 * Subclasses GenericEncryptor and only assigns its inherited encryptCode array when constructed.
 */
using UnityEngine;

public class PlatformEncryptorr : GenericEncryptor {
	
	public PlatformEncryptorr()
	{
		// Placeholder: supply the real key bytes here.
		encryptCode = new byte[]
		{
			0,
			0,
			0,
			0,
			0,
			0,
			0,
			0
		};
	}
}
