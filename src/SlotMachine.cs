/*
 * Serializable pair of WinMode and WinPoint, both starting at zero.
 */
using System;
[Serializable]
public class SlotMachine
{
	public int WinMode = 0;
	public long WinPoint = 0;
}
