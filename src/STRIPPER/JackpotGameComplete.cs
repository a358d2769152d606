namespace STRIPPER
{
	/// <summary>The jackpot card game has ended.</summary>
	public delegate void JackpotGameComplete();
}
