using System.Collections.Generic;

/// <summary>
/// The shop's settings from the server. Diamond bags are ids 0 to 4, memberships 5 and up;
/// itemDiscount is a fraction (0.2 is 20 % off); membership is in days.
/// </summary>
public class GlobalSettingDataObject
{
	public bool allowIAP;
	public int allowIAPlevel;
	public bool allowRestore;
	public int[] diamondBagValue;
	public int[] diamondBagValueFirstTime;
	public int[] diamondBagValueBonus;
	public int[] diamondBagValueOriginal;
	public Dictionary<string, float[]> steamPrice;
	public int membership;
	public int memberPerDay;
	public Dictionary<int, Dictionary<string, int>> cardPackCost;
	public float itemDiscount;
	public int[] coinsBagCost;
	public int[] coinsBagValue;
	public int[] rubiesBagCost;
	public int[] rubiesBagCoinsCost;
	public int[] rubiesBagValue;
}
