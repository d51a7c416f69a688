namespace Galvavio.Ultrascale
{
/// <summary>
/// Holds the settings that the engine and the controls read.
/// </summary>
public class Settings
{
	/// <summary>
	/// Gets or sets the licence key passed to the native modules.
	/// </summary>
	public static string LicenseKey = "";

	/// <summary>
	/// Gets or sets the language of the controls' user interface.
	/// </summary>
	public static Language UILanguage = Language.English;
}
}
