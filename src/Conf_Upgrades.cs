using System.Collections.Generic;

public static class Conf_Upgrades
{
	// Coins an upgrade to each level costs.
	public static Dictionary<int, int> Upgrades = new Dictionary<int, int>();
	public static int maxLevel = 10;
	
	public static void Initial()
	{
		for(int i=1;i<=maxLevel;i++)
			Upgrades[i] = 100*i*i;
	}
}
