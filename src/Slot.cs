/*
 * Serializable slot holding one short ImgSelector value.
 */
using System;
[Serializable]
public class Slot
{
	public short ImgSelector;
}
