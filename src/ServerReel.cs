/*
 * Serializable wrapper around a three-element MyPrize integer array.
 */
using System;
[Serializable]
public class ServerReel
{
	public int[] MyPrize = new int[3];
}
