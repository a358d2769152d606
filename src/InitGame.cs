/*
 * Serializable record holding an SID number plus ID and Option strings.
 */
using System;
[Serializable]
public class InitGame
{
	public int SID;
	public string ID;
	public string Option;
}
