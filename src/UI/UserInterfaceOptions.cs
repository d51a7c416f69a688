using System;

namespace Galvavio.Ultrascale.UI
{
/// <summary>
/// Defines additional user interface options.
/// </summary>
[Flags]
public enum UserInterfaceOptions
{
	/// <summary>
	/// Takes the default options.
	/// </summary>
	Default = 0,
	
	/// <summary>
	/// Instructs Ctrl to disable the WordML export command.
	/// </summary>
	DisableWordExport = 0x0002,
	
	/// <summary>
	/// Instructs Ctrl to keep the toolbar hidden even if there is no service to load.
	/// </summary>
	HideToolbar = 0x0004
}
}
