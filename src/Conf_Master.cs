using System.Collections.Generic;

public static class Conf_Master
{
	// 1 is Steam; any other value is the Google Play build.
	public static int platform = 0;
	// The game server's address; the start points it at the server it runs.
	public static string serverURL = "http://localhost:8080/";
	public static List<int> portraitsID;
	public static int portraitsCount = 8;
	
	/// <summary>
	/// The portrait ids on sale in the shop's portraits tab, from 1 to portraitsCount.
	/// </summary>
	public static void InitialPortraitsID()
	{
		portraitsID = new List<int>();
		for(int i=1;i<=portraitsCount;i++)
			portraitsID.Add(i);
	}
}
