namespace STRIPPER
{
	/// <summary>
	/// The step of a reel's ReelRotate. Its number goes to SlotRun.SpinReel, where 1 starts the reel
	/// and -1 stops it: Start = 1, Stop = -1, and the rolling steps are neither. None means not set yet.
	/// </summary>
	public enum RunState
	{
		None = -2,
		Stop = -1,
		OnRotate = 0,
		Start = 1,
		SetDefault = 3,
		OnRotateFake = 5,
	}
}
