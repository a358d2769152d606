using System;

namespace STRIPPER
{
	/// <summary>A link-bonus pool: last and real figure from the server, the figure shown, and whether it rises.</summary>
	[Serializable]
	public class PointTable
	{
		public long Last;
		public long Real;
		public long Show;
		public bool Plus;
	}
}
