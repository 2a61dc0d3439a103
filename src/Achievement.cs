/// <summary>
/// Holds the shopper achievement's name as a compile-time string constant.
/// </summary>
public static class Achievement
{
	public const string ACTION_SHOPPER = "ACTION_SHOPPER";
}
