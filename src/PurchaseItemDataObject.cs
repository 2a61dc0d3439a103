using System;

/// <summary>
/// The server's answer to a diamond or membership purchase.
/// </summary>
public class PurchaseItemDataObject
{
	public int diamonds;
	public int honours;
	public DateTime membership;
}
