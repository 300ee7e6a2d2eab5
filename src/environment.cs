/// <summary>
/// Type of GameConfig.env; no script reads a value of it.
/// </summary>
public enum environment
{
}
