/// <summary>
/// The shop's client tables, sized like the server's settings: diamond bags 0 to 4 and the
/// membership 5, coins and ruby bags 0 to 3, card packs 1 to 6 (row 0 of cardPackStars is unused).
/// </summary>
public static class Conf_Shop
{
	public const string GoogleDiamondsPrefix = "diamonds";
	public static string[] googleProductSkus = { "diamonds0", "diamonds1", "diamonds2", "diamonds3", "diamonds4", "diamonds5" };
	public static int[,] cardPackStars = { { 0, 0 }, { 1, 3 }, { 2, 4 }, { 3, 5 }, { 2, 4 }, { 4, 6 }, { 5, 7 } };
	public static int[] diamondBagBounus = { 0, 10, 30, 80, 200, 0 };
	public static int[] coinsBagBounus = { 0, 500, 1500, 5000 };
	public static int[] rubiesBagBounus = { 0, 5, 30, 100 };
}
