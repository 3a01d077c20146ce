/// <summary>
/// Ad kind bit flags, OR-ed together; for example, 0x0111 selects banner, interstitial and video.
/// </summary>
public static class AdManagerMode
{
	public const int	Banner			= 0x0001;
	public const int	Interstitial	= 0x0010;
	public const int	Video			= 0x0100;
}
