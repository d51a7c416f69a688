using System;
using System.Collections;
using System.ComponentModel;
using System.IO;

namespace Galvavio.Ultrascale
{
	/// <summary>
	/// A class for parameters to be used when issuing render requests to the DAS.
	/// </summary>
	public class RenderingParameters
	{

		/// <summary>
		/// Gets or sets the user name.
		/// </summary>
		/// <value>The username used when issuing render requests to the DAS.</value>
		public string UserName = "";

		/// <summary>
		/// Gets or sets the user password.
		/// </summary>
		/// <value>The users's password used when issuing render requests to the DAS.</value>
		public string Password = "";

		/// <summary>
		/// Gets or sets the target DAS server.
		/// </summary>
		/// <value>The address of the DAS server (can be a DNS name or an IP address).</value>
		public string DASServer = "127.0.0.1";

		/// <summary>
		/// Gets or sets the target DAS server port.
		/// </summary>
		/// <value>The port on which the DAS is listening for incoming connections.</value>
		public int DASServerPort = 50000;

		/// <summary>
		/// Gets or sets a value indicating whether failed requests should be retried.
		/// </summary>
		/// <value><c>true</c> if failed requests should be retried; otherwise, <c>false</c>.</value>
		public bool RetryFailedRequests = false;

		/// <summary>
		/// Gets or sets the request timeout (specified in seconds) after which a new 
		/// request round increases the number of DAS simultaneous connections.
		/// </summary>
		/// <value>The request timeout (in seconds).</value>
		public int RequestTimeout;

		/// <summary>
		/// Gets or sets the input format.
		/// </summary>
		/// <value>The input format.</value>
		public Engine.InputFormat InputFormat;

		/// <summary>
		/// Gets or sets the output format.
		/// </summary>
		/// <value>The output format.</value>
		public Engine.OutputFormat OutputFormat;

		/// <summary>
		/// Gets or sets the html input settings.
		/// </summary>
		/// <value>The html input.</value>
		public Engine.HtmlInputSettings HtmlInputSettings = new Engine.HtmlInputSettings();

		/// <summary>
		/// Gets or sets the html output settings.
		/// </summary>
		/// <value>The html output.</value>
		public Engine.HtmlOutputSettings HtmlOutputSettings = new Engine.HtmlOutputSettings();

		/// <summary>
		/// Gets or sets a value indicating whether to preload the input document before its actual processing.
		/// </summary>
		/// <value>Set to <c>true</c> to preload the input document.</value>
		/// <remarks>
		/// Some input formats, such as XFA PDF, require an internal processing step to be performed 
		/// before requests to generate pages are actually issued. By setting this flag 
		/// to <c>true</c>, the DAS is instructed to preload the input document before attempting any 
		/// page layout tasks and, as a result, clients may experience performance slow-down 
		/// for such documents.
		/// </remarks>
		public bool PreloadDocument = false;

		/// <summary>
		/// Gets or sets the document template to be used by the Ultrascale XSLT-FO 
		/// engine with an XML or Word 2003 XML input format.
		/// </summary>
		/// <value>The document template used for XSLT transformation.</value>
		/// <remarks>
		/// This parameter can be a <see cref="Galvavio.Ultrascale.LocalDocumentTemplate"></see>
		/// or an <see cref="Galvavio.Ultrascale.ServerDocumentTemplate"></see>.
		/// To invoke the local Ultrascale XSLT-FO engine, use either an XmlInputFormat InputFormat, 
		/// or an XSLFOOutputFormat OutputFormat; if none of the two formats is requested, 
		/// the Template parameter is completely ignored and no local transformation will be performed.
		/// </remarks>
		public DocumentTemplate Template;

		/// <summary>
		/// A Stream for the template file to be used by the Ultrascale XSLT-FO engine with an XML or Word 2003 XML input format, 
		/// </summary>
		/// This parameter is obsolete and superseded by <see cref="LocalDocumentTemplate"/>.
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[Obsolete]
		[Browsable(false)]
		public Stream TemplateStream = null;

		/// <summary>
		/// Gets or sets the compression algorithm used to compress request data before transmission.
		/// </summary>
		/// <value>The compression algorithm used to encode request data before transmission.</value>
		public Engine.CompressionAlgorithm CompressionAlgorithm;

		/// <summary>
		/// Gets or sets the X resolution.
		/// A value of <c>0</c> indicates that the resolution should be taken from the input document.
		/// </summary>
		/// <value>The horizontal rendering resolution (in DPI).</value>
		public int XResolution;

		/// <summary>
		/// Gets or sets the Y resolution.
		/// A value of <c>0</c> indicates that the the resolution should be taken from the input document.
		/// </summary>
		/// <value>The vertical rendering resolution (in DPI).</value>
		public int YResolution;

		/// <summary>
		/// Gets or sets the client side scale factor:
		/// -0 - the DAS server will compute the scale as needed by rendering.
		/// -1 - the DAS server will compute the scale and scroll bars will be added in case you want to pack the page in the window.
		/// -2 - the page will be packed exactly in the window and no scroll bars.
		/// </summary>
		/// <value>The client side scale factor</value>
		public float ZoomFactor = 1;

		/// <summary>
		/// Gets or sets the index (0-based) of the page to be rendered.
		/// </summary>
		/// <value>The index (0 based) of the page to be rendered</value>
		public int PageIdx = -1;

		#region Smoothing

		/// <summary>
		/// Gets or sets the DAS smoothing mode.
		/// </summary>
		/// <value>The smoothing mode to be used when rendering images on the DAS server.</value>
		/// <remarks>
		/// Two fundamental rendering categories are supported: antialias for fast, high-quality rendering of text and vector graphics and quality-performance antialias for high-quality rendering of text and vector graphics when transform is required.
		///Number of colors supported is propotional to image resolution. Example: antialias in 2bpp will output an image with 1, 2, 4 and 16 colors. When the PDF renderer supports Type 3 fonts, it will use a latin 8bit table. The descendant PDF labels in crf and ctf mode will output fonts having glyphs always from latin charset. 
		/// </remarks>
		public Engine.SmoothingMode SmoothingMode;

		/// <summary>
		/// Gets or sets the action to be taken when an image cannot be downloaded or decoded.
		/// </summary>
		/// <value>The action to be taken when an image cannot be downloaded or decoded.</value>
		public Engine.ImageErrorsHandlingMode ImageErrorsHandlingMode =
			Galvavio.Ultrascale.Engine.ImageErrorsHandlingMode.IgnoreAndDisplayImageNotFound;

		#endregion

		/// <summary>
		/// Gets or sets the client side PDF flags.
		/// </summary>
		/// <value>The client side PDF flags.</value>
		/// <remarks>
		/// When the PDFFlags are <em>combined</em> (OR, NOR) the file is:
		/// -not encrypted:  the file is created without any encryption.
		/// -subsetted: only the subset of the true type fonts the file requires to print the text is embedded in the document.
		/// -hidden toolbar: when the file is opened the toolbar is not displayed by default.
		/// -show document title: the title of the document is displayed when the file is open and not the name of the file.
		/// </remarks>
		public Engine.PDFFlags PDFOutputFlags;

		/// <summary>
		/// Gets or sets the PDF permission flags.
		/// </summary>
		/// <value>The PDF permission flags</value>
		/// <remarks>
		/// When the PDFPermissionFlags are <em>combined</em> (OR, NOR) the PDF permissions are:
		/// -no print document: this operation is not permitted, printing the document is forbidden.
		/// -no copy text/graph: only text selection is allowed.
		/// -no modify contents: this operation is not permitted, modify operation (insert, overwrite or delete pages or annotations) is forbidden
		/// -no modify annot/fill: this operation is not permitted, modify annotations operation and fill in form fields if the call other that FDF value entries) are forbidden.
		/// -no copy extra text: this operation is not permitted, it allows the operation to extract text and graphics in support of accessibility to users with disabilities or for other purposes.
		///-no copy extra text2: this operation is not permitted (BUG marked with this flag) use PDFE_NO_ASSESS_DIS_PRINT.
		///-no assess disabilities: this operation is not permitted, other than extracting the text and graphics for the purpose of accessibility to users with disabilities while not being permitted to print the document.
		///-no damaged print: this operation is not permitted, this operation is permitted only if the bit1 flag is set too and the document is printed in a way that does reflect the document's content at the resolution and size corresponding to the page media size (either Letter format or A4 format, depending on the page size of the PDF document.
		///-no delete annot/fill: this operation is not permitted, insert of text annotations and fill of interactive form fields are Forbidden. 
		///-no accurately print: this flag is not used at the moment.
		/// </remarks>
		public Engine.PDFPermissionFlags PDFOutputPermissionFlags;

		/// <summary>
		/// Gets or sets the PDF encryption strength.
		/// </summary>
		/// <value>The encryption strength used when the PDF file will be encrypted. Possible values are 40 and 128.</value>
		public int PDFEncryptionStrength = 40;

		/// <summary>
		/// Gets or sets the PDF user password.
		/// </summary>
		/// <value>The PDF user password.</value>
		public string PDFUserPassword = "";

		/// <summary>
		/// Gets or sets the PDF owner password.
		/// </summary>
		/// <value>The PDF owner password.</value>
		public string PDFOwnerPassword = "";

		/// <summary>
		/// Gets or set the AFP flags.
		/// </summary>
		/// <value>The AFP flags.</value>
		public Engine.AFPFlags AFPOutputFlags = Galvavio.Ultrascale.Engine.AFPFlags.UseNativeRasterFonts;

		/// <summary>
		/// Gets or sets the printer name
		/// </summary>
		/// <value>Print name.</value>
		public string PrinterName = "";

		/// <summary>
		/// Gets or sets the output print file path
		/// </summary>
		/// <value>Print file.</value>
		public string OutputPrintFile = "";

		/// <summary>
		/// Gets or sets the image compression type used for PDF images.
		/// </summary>
		/// <value>Image compression type</value>
		public Engine.PDFImageCompression PDFImageCompression = Galvavio.Ultrascale.Engine.PDFImageCompression.JPEG;

		/// <summary>
		/// Gets or sets the language id.
		/// </summary>
		/// <value>The language id.</value>
		/// This parameter is obsolete and superseded by <see cref="LocalDocumentTemplate"/>.
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[Obsolete]
		[Browsable(false)]
		public string LanguageID = "";

		/// <summary>
		/// Gets or sets the XSLT parameters - hashtable containing pairs of param name -> param value (string)
		/// </summary>
		/// <value>The XSLT parameters passed to the XSLT transformation.</value>
		/// This parameter is obsolete and superseded by <see cref="LocalDocumentTemplate"/>.
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[Obsolete]
		[Browsable(false)]
		public Hashtable XsltParameters = null;

		/// <summary>
		/// Gets or sets the language string used for the XFD inputs.
		/// </summary>
		/// <value>The language string <see cref="T:System.IO.Stream"/>.</value>
		/// This parameter is obsolete and superseded by <see cref="LocalDocumentTemplate"/>.
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[Obsolete]
		[Browsable(false)]
		public Stream LanguageStream = null;


		/// <summary>
		/// The ID of an already loaded XSLT template on the DAS server.
		/// The XSLT template can be loaded with <see cref="Galvavio.Ultrascale.Proxy.LoadTemplate"/> or
		/// <see cref="Galvavio.Ultrascale.Proxy.LoadTemplateFromStream"/>.
		/// </summary>
		/// This parameter is obsolete and superseded by <see cref="ServerDocumentTemplate"/>.
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[Obsolete]
		[Browsable(false)]
		public string ServerTemplateID = "";


		/// <summary>
		/// Gets or sets the XSLT engine used to transform the XML data to XSL-FO when asking the DAS server to do so.
		/// </summary>
		/// <value>The XSLT engine.</value>
		/// This parameter is obsolete and superseded by <see cref="LocalDocumentTemplate"/>.
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[Obsolete]
		[Browsable(false)]
		public Engine.XsltEngine XSLTEngine = Galvavio.Ultrascale.Engine.XsltEngine.MSXML;

		/// <summary>
		/// A BaseUrl for the input document with respect to which relative links are resolved.
		/// </summary>
		public string BaseUrl = "";

		/// <summary>
		/// The identifier of the input bytes.
		/// </summary>
		public string InputBytesID = "";

		/// <summary>
		/// The identifier of the output bytes.
		/// </summary>
		public string OutputBytesID = "";

		/// <summary>
		/// Desktop only: Specify whether to use a resolver thread that executes the render requests.
		/// By default a resolver thead is used, but this means that all requests need to provide callbacks that will be passed over to that thread.
		/// This option allows to run all requests on the main thread (by not using a resolver thread). Note that you will need to ensure the request callbacks do not perform a lot of processing as this will block GUI operations.
		/// <p>
		/// IMPORTANT: When using the MFC SDK this parameter is ignored and a resolver thread is always started. 
		/// </p>
		/// </summary>
		public Boolean UseResolverThread = true;

		/// <summary>
		/// Ultrascale TGS only: Specify the number of maximum rows to be layouted by the VPF. 
		/// When this number is reached, the result is marked as 'Partial' to signal the applications that the layout was not completed.
		/// By default the value is 100.
		/// </summary>
		public Int32 AutoLayoutRowCount = 100;

		/// <summary>
		/// Gets or sets the merge context ID - if not empty, it is assumed that the request belongs to the merge context specified by this parameter.
		/// </summary>
		/// <value>The merge context ID.</value>
		public string MergeContextID = null;

		/// <summary>
		/// Gets or sets a value indicating whether the last received document in a merge context.
		/// </summary>
		/// <value><c>true</c> if [is last document in merge context]; otherwise, <c>false</c>.</value>
		public bool IsLastDocumentInMergeContext = false;

		/// <summary>
		/// Gets or sets the max merge context inactivity TTL.
		/// </summary>
		/// <value>The max merge context inactivity TTL in seconds.</value>
		public int MaxMergeContextInactivityTTL = 120;

	}

	/// <summary>
	/// Utility class for language conversions
	/// </summary>
	class LanguageUtil
	{

		/// <summary>
		/// Returns a string with a given language.
		/// </summary>
		/// <param name="lang"></param>
		/// <returns></returns>
		internal static string getLanguageString(Language lang)
		{
			// Maps the UI language to the locale string used at native control creation, e.g.
			// Language.French gives "fr_FR". Any other value throws. A Language member added
			// without a case here makes both controls fail in their Load handler.
			switch (lang)
			{
				case Galvavio.Ultrascale.Language.English:
					return "en_US";
				case Galvavio.Ultrascale.Language.French:
					return "fr_FR";
				case Galvavio.Ultrascale.Language.German:
					return "de_DE";
				default:
					throw new Exception("Invalid language identifier when setting UI Language");
			}
		}
	}
}
