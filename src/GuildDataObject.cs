public class GuildDataObject
{
	public int contribution;
	
	/// <summary>
	/// Adds honours earned here to the guild's contribution until the next sync brings the server's.
	/// </summary>
	public void AddLocalContribution(int _honours)
	{
		contribution += _honours;
	}
}
