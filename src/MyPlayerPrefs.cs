/// <summary>
/// Holds the name of the PlayerPrefs key for grenades.
/// </summary>
public static class MyPlayerPrefs
{
    public const string grenades = "Grenades";
}
