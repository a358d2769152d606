namespace STRIPPER
{
	/// <summary>
	/// Reel symbols as the server numbers them (0..3 high pays and 4..7 the other symbols carry no
	/// name); Null is a line without a symbol (the server's 255), Quest the question-mark sprite.
	/// </summary>
	public enum PrizeNo
	{
		Null = -1,
		Wild = 8,
		JP = 9,
		JackPot = 9,
		Bonus = 10,
		Quest = 11,
	}
}
