using System;

namespace STRIPPER
{
	/// <summary>
	/// The global WinLine with the winning symbol typed by PrizeNo (Null for no line).
	/// </summary>
	[Serializable]
	public class WinLine : global::WinLine
	{
		public PrizeNo Symbol;
	}
}
