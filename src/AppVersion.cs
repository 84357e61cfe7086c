/// <summary>
/// Holds the app's version number as a compile-time string constant.
/// </summary>
public static class AppVersion
{
	public const string Version = "6.5.5";
}
