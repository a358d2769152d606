namespace G50
{
	/// <summary>
	/// Flags sent with the table requests: 1010 enter (InitTag), 1015 confirm with keep (KeepTag:
	/// Normal = back to the kept table, Flesh = a new table) and AutoPick.
	/// </summary>
	public static class MachineBarTag
	{
		public enum InitTag { Normal = 0 }
		public enum KeepTag { Normal = 0, Flesh = 1 }
		public enum AutoPick { Normal = 0 }
	}
}
