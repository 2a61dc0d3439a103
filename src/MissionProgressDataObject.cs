/// <summary>
/// Holds a diamond count, filled from the sync answer's matching JSON property.
/// </summary>
public class MissionProgressDataObject
{
	public int diamonds;
}
