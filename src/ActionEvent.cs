/// <summary>
/// What an actionHandler is handed; no member of it is used yet.
/// </summary>
public class ActionEvent
{
}
