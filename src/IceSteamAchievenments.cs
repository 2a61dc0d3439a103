using Steamworks;

public class IceSteamAchievenments
{
	public static IceSteamAchievenments Instance = new IceSteamAchievenments();
	
	/// <summary>
	/// Unlocks the Steam achievement; off Steam, or before Steam is initialised, nothing happens.
	/// </summary>
	public void UnlockActionAchievement(string _name)
	{
		if(!SteamManager.Initialized)
			return;
		SteamUserStats.SetAchievement(_name);
		SteamUserStats.StoreStats();
	}
}
