/*
 * Serializable wrapper around a five-element Type integer array.
 */
using System;
[Serializable]
public class WinLineType
{
	public int[] Type = new int[5];
	
}
