using System;

/// <summary>
/// The player's balances; membership is the time the membership ends.
/// </summary>
public class InventoryDataObject
{
	public int coins;
	public int diamonds;
	public int rubies;
	public DateTime membership;
	public DateTime memberClaimDate;
}
