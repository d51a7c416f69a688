using System.Runtime.InteropServices;

namespace Galvavio.Ultrascale
{
/// <summary>
/// The rendering parameters handed to the native engine's render function.
/// </summary>
/// <exclude />
[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Unicode )]
internal class InprocRenderingParams
{
	public int inputFormat;
	public int outputFormat;
	public string baseUrl;
	public string licenseKey;
	public int pdfFlags;
	public int pdfPermissionFlags;
	public int encryptionStrength;
	public string pdfUserPassword;
	public string pdfOwnerPassword;
	public string printerName;
	public string mergeContextID;
	public int isLastDocumentInMergeContext;
}
}
