/*
 * Serializable pair of an ID string and a PW string.
 */
using System;
[Serializable]
public class IDLogin
{
	public string ID;
	public string PW;

}
