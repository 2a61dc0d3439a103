using System.Collections.Generic;

/// <summary>
/// The player's data and the game's settings, filled by Main_Sync from the game server. The
/// field names are the keys of the server's sync answer. guild is null when the player has none.
/// </summary>
public static class GlobalData
{
	public static GlobalSettingDataObject globalSetting;
	public static PlayerDataObject player;
	public static InventoryDataObject inventory;
	public static MissionProgressDataObject missionPlayerProgress;
	public static GuildDataObject guild;
	public static Dictionary<int, bool> packsLimit;
	public static Dictionary<int, int> packsQuantity;
	// The cards the player has bought, kept locally until the next sync.
	public static List<int> purchasedCards = new List<int>();
}
