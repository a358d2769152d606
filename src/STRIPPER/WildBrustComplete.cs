namespace STRIPPER
{
	/// <summary>The Wild Burst animation has ended.</summary>
	public delegate void WildBrustComplete();
}
