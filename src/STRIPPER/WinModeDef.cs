namespace STRIPPER
{
	/// <summary>
	/// The result mode of a spin as the server sends it (Control casts Mode straight to it): no
	/// feature, Super Spin, jackpots 1..3 (Mode - 20 is the jackpot index), Wild Burst (30..45).
	/// OnSuperSpin is the client's own mode during the Super Spin rounds.
	/// </summary>
	public enum WinModeDef
	{
		Null = 0,
		SuperSpin = 10,
		JP1 = 20,
		JP2 = 21,
		JP3 = 22,
		WildBurst = 30,
		OnSuperSpin = 999,
	}
}
