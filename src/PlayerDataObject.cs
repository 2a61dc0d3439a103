/// <summary>
/// Player level, bonus flags and reward, filled from sync JSON by name.
/// </summary>
public class PlayerDataObject
{
	public int level;
	public bool firstBonus;
	public bool doubleBonus;
	public bool paid;
	public FirstTopUpReward firstTopUpReward;
}
