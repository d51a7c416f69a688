using System;
using System.IO;
using Galvavio.Ultrascale.UI;

namespace Galvavio.Ultrascale
{
/// <example>
/// This simple example (available in all 32bit and 64bit versions) can be used to render
/// an XML with an XSLT template into an Adobe PDF document, and save it to disk.<br />
/// <pre>
/// // license this assembly in code
/// LicenseExample.Example();
/// 
/// Engine e = new Engine();
/// 
/// RenderingParameters parameters = new RenderingParameters();
/// parameters.Template = new LocalDocumentTemplate( "invoice.xsl" );
/// parameters.OutputStream = new FileStream( "output.pdf", FileMode.Create );
/// parameters.OutputFormat = Engine.OutputFormat.PDF;
/// 
/// e.Render( "invoice.xml", parameters );
/// </pre>
/// </example>
public class Engine
{
	/// <summary>
	/// Each namespace is paired with the root name below it, and both must appear in the first
	/// chunk for detectInputFormat to pick that format.
	/// </summary>
	private static readonly string XSLFONS					= "http://www.w3.org/1999/XSL/Format";
	private static readonly string SVGNS					= "http://www.w3.org/2000/svg";
	private static readonly string WORDMLNS					= "http://schemas.microsoft.com/office/word/2003/wordml";
	private static readonly string DALNS					= "http://www.galvavio.com/xfj/1.0";
	
	private static readonly string XSLFOROOT				= "root";
	private static readonly string SVGROOT					= "svg";
	private static readonly string WORDMLROOT				= "wordDocument";
	private static readonly string DALROOT					= "job";


	/// <summary>
	/// Defines the HTML input settings.
	/// <seealso cref="RenderingParameters.HtmlInputSettings" />
	/// </summary>
	public class HtmlInputSettings
	{
		/// <summary>
		/// Gets or sets the page width. The value must conform to the syntax of CSS &lt;length&gt; value types. Default value is "auto".
		/// </summary>
		public string PageWidth = "auto";

		/// <summary>
		/// Gets or sets the page height. The value must conform to the syntax of CSS &lt;length&gt; value types. Default value is "auto".
		/// </summary>
		public string PageHeight = "auto";

		/// <summary>
		/// Gets or sets the top page margin. The value must conform to the syntax of CSS &lt;length&gt; value types. Default value is "1in".
		/// </summary>
		public string PageMarginTop = "1in";

		/// <summary>
		/// Gets or sets the left page margin. The value must conform to the syntax of CSS &lt;length&gt; value types. Default value is "1in".
		/// </summary>
		public string PageMarginLeft = "1in";

		/// <summary>
		/// Gets or sets the right page margin. The value must conform to the syntax of CSS &lt;length&gt; value types. Default value is "1in".
		/// </summary>
		public string PageMarginRight = "1in";

		/// <summary>
		/// Gets or sets the bottom page margin. The value must conform to the syntax of CSS &lt;length&gt; value types. Default value is "1in".
		/// </summary>
		public string PageMarginBottom = "1in";

		/// <summary>
		/// Gets or sets the page header margin. The value must conform to the syntax of CSS &lt;length&gt; value types. Default value is "0.5in".
		/// </summary>
		public string PageHeaderMargin = "0.5in";

		/// <summary>
		/// Gets or sets the page footer margin. The value must conform to the syntax of CSS &lt;length&gt; value types. Default value is "0.5in".
		/// </summary>
		public string PageFooterMargin = "0.5in";

		/// <summary>
		/// Gets or sets a value indicating whether page number is to be displayed. Default value is true.
		/// </summary>
		public bool ShowPageNumber = true;

		/// <summary>
		/// Gets or sets a value indicating whether title is to be displayed. Default value is true.
		/// </summary>
		public bool ShowTitle = true;
	}


	/// <summary>
	/// Defines the HTML output settings.
	/// <seealso cref="RenderingParameters.OutputFormat" />
	/// <seealso cref="RenderingParameters.HtmlOutputSettings" />
	/// </summary>
	public class HtmlOutputSettings
	{
		/// <summary>
		/// Gets or sets a Boolean value indicating whether the static content and links should be hidden.
		/// </summary>
		public bool HideStaticContent = false;

		/// <summary>
		/// Gets or sets a Boolean value indicating whether a HTML document or a HTML fragment should be generated
		/// </summary>
		public bool GenerateHtmlDocument = true;

		/// <summary>
		/// Gets or sets a Boolean value indicating whether the html:div (generated inside the html:body) should use a fixed width to ensure
		/// that the browser displays it correctly. If you are not sure about the width of the enclosing element (for example, if the current
		/// XSL:FO generates a HTML document that you are then embedding into a web page) you may want to disable this in order to let the browser
		/// decide on the width of the html:div element.
		/// </summary>
		public bool UseFixedBodyWidth = true;

		/// <summary>
		/// If non-empty then it is used as a base URL for the link attribute of html:img elements.
		/// <para>
		/// For example, if you provide http://www.site.example/images/index_tmp/ then the link that is generated and used as
		/// the value of the 'src' HTML attribute into the element html:img will be:
		/// http://www.site.example/images/index_tmp/background_word4_p1_img0.jpg for the 1st image.
		/// </para>
		/// <para>
		/// The images are generated into the folder denoted by <see cref="RenderedImagesOutputFolder"/> and the names that are
		/// used for the generation are the following:
		/// <list type="numbered">
		/// <item><description>[background]_word4_p1_img0.jpg - 1st image of the 1st page</description></item>
		/// <item><description>[background]_word4_p1_img1.jpg - 2nd image of the 1st page</description></item>
		/// <item><description>[background]_word4_p2_img0.jpg - 1st image of the 2nd page</description></item>
		/// </list>
		/// </para>
		/// <para>
		/// The optional background parameter is set only if there will be a background image set for the HTML output.
		/// </para>
		/// </summary>
		public string RenderedImagesBaseUrl = "";

		/// <summary>
		/// If not-empty then it denotes the (absolute) folder where the images should be generated.
		/// <para>
		/// This folder will contain two subfolders: bimages for the background images and images for the images from within the document.
		/// </para>
		/// </summary>
		public string RenderedImagesOutputFolder = "";
	}

	/// <summary>
	/// Defines the available compression algorithms.
	/// </summary>
	public enum CompressionAlgorithm
	{
		/// <summary>
		/// No compression will be used.
		/// </summary>
		None,

		/// <summary>
		/// One-dimensional CCITT Group 3 compression will be used.
		/// </summary>
		CCITT3,

		/// <summary>
		/// Two-dimensional CCITT Group 4 compression will be used.
		/// </summary>
		CCITT4,

		/// <summary>
		/// LZW compression will be used.
		/// </summary>
		LZW,

		/// <summary>
		/// RLE compression will be used.
		/// </summary>
		RLE
	}

	/// <summary>
	/// Defines the engine's behaviour when it encounters images it cannot load.
	/// </summary>
	public enum ImageErrorsHandlingMode
	{
		/// <summary>
		/// This mode throws an error if the image cannot be loaded.
		/// </summary>
		ThrowError,

		/// <summary>
		/// This mode ignores the image error. The image is not displayed.
		/// </summary>
		Ignore,

		/// <summary>
		/// This mode displays the "Image not found" placeholder picture for images it cannot load.
		/// </summary>
		IgnoreAndDisplayImageNotFound
	}

	/// <summary>
	/// Defines the specialised AFP options valid for PDF, AFP, PostScript, Silverlight 2.0 and XPS final formats.
	/// <seealso cref="Desktop.manual/RenderingParameters.AFPOutputFlags.html">See a quick example here</seealso>
	/// <seealso cref="RenderingParameters.AFPOutputFlags"/>
	/// </summary>
	[Flags]
	public enum AFPFlags
	{
		/// <summary>
		/// Flag signifying UseNativeRasterFonts.
		/// </summary>
		UseNativeRasterFonts = 2,

		/// <summary>
		/// Flag signifying UseNativeOutlineFonts.
		/// </summary>
		UseNativeOutlineFonts = 4,

		/// <summary>
		/// Flag signifying EmbedNonNativeFonts.
		/// </summary>
		EmbedNonNativeFonts = 8,

		/// <summary>
		/// Flag signifying WriteSentinels.
		/// </summary>
		WriteSentinels = 0x10,

		/// <summary>
		/// Flag signifying ConvertColorsToGrayscale.
		/// </summary>
		ConvertColorsToGrayscale = 0x20,

		/// <summary>
		/// Flag signifying UsePatternsForGrayscale.
		/// </summary>
		UsePatternsForGrayscale = 0x40,

		/// <summary>
		/// Flag signifying UseHighlightForGrayscale.
		/// </summary>
		UseHighlightForGrayscale = 0x80,

		/// <summary>
		/// Flag signifying AutoRotateLandscapePages.
		/// </summary>
		AutoRotateLandscapePages = 0x100
	}


	/// <summary>
	/// Defines the recognized input formats.<br />
	/// <seealso cref="RenderingParameters" />
	/// </summary>
	public enum InputFormat
	{
		/// <summary>
		/// Specifies Unknown input format.
		/// </summary>
		Unknown		= 0,
		
		/// <summary>
		/// Specifies XSLFO input format.
		/// </summary>
		XSLFO		= 1,
		
		/// <summary>
		/// Specifies SVG input format.
		/// </summary>
		SVG			= 2,
		
		/// <summary>
		/// Specifies XML input format.
		/// </summary>
		XML			= 3,
		
		/// <summary>
		/// Specifies WordML input format.
		/// </summary>
		WordML		= 4,
		
		/// <summary>
		/// Specifies DocX input format.
		/// </summary>
		DocX		= 5,
		
		/// <summary>
		///  Specifies PDF input format.
		/// </summary>
		PDF			= 6,
		
		/// <summary>
		/// Specifies HTML input format.
		/// </summary>
		HTML		= 7,
		
		/// <summary>
		/// Specifies EPS input format.
		/// </summary>
		EPS			= 8,
		
		/// <summary>
		/// Specifies DAL input format.
		/// </summary>
		DAL			= 9,
		
		/// <summary>
		/// Specifies DAS input format.
		/// </summary>
		DAS			= 10,

		/// <summary>
		/// Specifies XFD input format.
		/// </summary>
		XFD			= 11
	}

	/// <summary>
	/// Defines the recognized output formats.<br />
	/// <seealso cref="RenderingParameters" />
	/// <seealso cref="Desktop.manual/OutputFormats.html#Specifying all output formats">Details on the output formats</seealso>
	/// </summary>
	public enum OutputFormat
	{
		/// <summary>
		/// Specifies Unknown output format.
		/// </summary>
		Unknown		= 0,
		
		/// <summary>
		/// Specifies PDF output format.
		/// </summary>
		PDF			= 1,
		
		/// <summary>
		/// Specifies AFP output format.
		/// </summary>
		AFP			= 2,
		
		/// <summary>
		/// Specifies PostScript output format.
		/// </summary>
		POSTSCRIPT	= 3,
		
		/// <summary>
		/// Specifies WordML output format.
		/// </summary>
		WordML		= 4,
		
		/// <summary>
		/// Specifies Silverlight output format.
		/// </summary>
		Silverlight	= 5,
		
		/// <summary>
		/// Specifies XPS output format.
		/// </summary>
		XPS			= 6,
		
		/// <summary>
		/// Specifies TIFF output format.
		/// </summary>
		TIFF		= 7,
		
		/// <summary>
		/// Specifies PRN output format.
		/// </summary>
		PRN			= 8,
		
		/// <summary>
		/// Specifies HTML output format.
		/// </summary>
		HTML		= 9,
		
		/// <summary>
		/// Specifies XSLFO output format.
		/// </summary>
		XSLFO		= 10,

		/// <summary>
		/// Specifies JPEG image output.
		/// </summary>
		JPEG		= 11,
		
		/// <summary>
		/// Specifies GIF image output.
		/// </summary>
		GIF			= 12,
		
		/// <summary>
		/// Specifies PNG image output.
		/// </summary>
		PNG			= 13,
		
		/// <summary>
		/// Specifies SVG output format.
		/// </summary>
		SVG			= 14,
		
		/// <summary>
		/// Specifies XSLT output format.
		/// </summary>
		XSLT		= 15,
		
		/// <summary>
		/// Specifies PPTx output format.
		/// </summary>
		PPTX		= 16,
		
		/// <summary>
		/// Specifies EPUB output format.
		/// </summary>
		EPUB		= 17
	}

	/// <summary>
	/// Defines the specialized PDF options valid only for PDF final output format.
	/// <seealso cref="Desktop.manual/RenderingParameters.PDFOutputFlags.html">See a quick example here</seealso>
	/// <seealso cref="RenderingParameters.PDFOutputFlags"/>
	/// </summary>
	[Flags]
	public enum PDFFlags
	{
		/// <summary>
		/// Flag signifying  PDF14.
		/// </summary>
		PDF14		= 0x00000002,
		
		/// <summary>
		/// Flag signifying PDFX.
		/// </summary>
		PDFX		= 0x00000004,
		
		/// <summary>
		/// Flag signifying PDFA_1A.
		/// </summary>
		PDFA_1A		= 0x00000008,
		
		/// <summary>
		/// Flag signifying PDFA_1B.
		/// </summary>
		PDFA_1B		= 0x00000010
	}

	/// <summary>
	/// Defines the PDF image compression options.
	/// <seealso cref="RenderingParameters.PDFImageCompression"/>
	/// </summary>
	public enum PDFImageCompression
	{
		/// <summary>
		/// Uncompressed images.
		/// </summary>
		FLAT,

		/// <summary>
		/// Enables images compressed as JPEG for better quality.
		/// </summary>
		JPEG
	}

	/// <summary>
	/// Defines the specialized PDF permission options valid only for PDF final output format.
	/// <seealso cref="Desktop.manual/RenderingParameters.PDFOutputPermissionFlags.html">See a quick example here</seealso>
	/// <seealso cref="RenderingParameters.PDFOutputPermissionFlags"/>
	/// </summary>
	[Flags]
	public enum PDFPermissionFlags
	{
		/// <summary>
		/// Flag signifying AllowPrinting and AllowFaithfulPrinting.
		/// </summary>
		AllowPrinting = 0x00000004|0x00000800,
		
		/// <summary>
		/// Flag signifying  AllowModifyContents.
		/// </summary>
		AllowModifyContents = 0x00000008,
		
		/// <summary>
		/// Flag signifying AllowCopy.
		/// </summary>
		AllowCopy = 0x00000010,
		
		/// <summary>
		/// Flag signifying AllowModifyAnnotations.
		/// </summary>
		AllowModifyAnnotations = 0x00000020,
		
		/// <summary>
		/// Flag signifying AllowFillIn.
		/// </summary>
		AllowFillIn = 0x00000100,
		
		/// <summary>
		/// Flag signifying AllowScreenReaders.
		/// </summary>
		AllowScreenReaders = 0x00000200,
		
		/// <summary>
		/// Flag signifying AllowAssembly.
		/// </summary>
		AllowAssembly = 0x00000400,
		
		/// <summary>
		/// Flag signifying AllowDegradedPrinting.
		/// </summary>
		AllowDegradedPrinting = 0x00000004
	}

	/// <summary>
	/// Defines whether antialiasing is used while rendering images.
	/// <seealso cref="RenderingParameters.SmoothingMode"/>
	/// </summary>
	public enum SmoothingMode
	{
		/// <summary>
		/// Uses the default smoothing (or antialiasing) algorithm for the target output device.
		/// </summary>
		Default,
		
		/// <summary>
		/// Specifies no antialiasing.
		/// </summary>
		None,
		
		/// <summary>
		/// Specifies antialiased rendering.
		/// </summary>
		AntiAlias
	}

	/// <summary>
	/// Defines the supported Xslt engines types.
	/// </summary>
	public enum XsltEngine
	{
		/// <summary>
		/// The in-process MSXML.
		/// </summary>
		MSXML = 1, 
	
		/// <summary>
		/// Microsoft's XML .NET 2.0 engine.
		/// </summary>
		DotNet20 = 2, 

		/// <summary>
		/// The out-of-process Saxon engine.
		/// </summary>
		Saxon = 4
	}	
	public Engine() {}

	/// <summary>
	/// This function renders the input stream into the output stream.
	/// </summary>
	/// <param name="inputStream">Contains the input data that needs rendering.</param>
	/// <param name="outputStream">Will contain the resulting output.</param>
	/// <param name="parameters">Encapsulates the input/output formats and various rendering settings.</param>
	public void Render( Stream inputStream, Stream outputStream, RenderingParameters parameters ) {

		// Errors are logged with their message and stack trace, then rethrown with "throw;" so the
		// original stack is kept.
		try {
			render( inputStream, outputStream, parameters );
		}
		catch( Exception e ) {
			Log.Error( "Error: " + e.Message );
            Log.Error("----------------------------------------------------------");
			Log.Error( e.StackTrace );
			throw;
		}
	}
	
	/// <summary>
	/// Generates a new MergeContextID that can be used in rendering merge contexts.
	/// </summary>
	/// <returns>A new MergeContextID.</returns>
	public static string GetNewMergeContextID() {
		// Each call returns a new GUID string. Documents rendered with the same ID share a merge
		// context, and IsLastDocumentInMergeContext marks the final one.
		return Guid.NewGuid().ToString();
	}

	/// <exclude />
	internal static InputFormat detectInputFormat( Stream inputStream )
	{
		// The stream position is saved and restored so that detection leaves the stream where it
		// was. This needs a seekable stream.
		long pos = inputStream.Position;
		// The reader is not disposed, because disposing it would close the caller's stream.
		StreamReader reader = new StreamReader( inputStream );
		// Only the first 1024 characters are examined, so markers past that point are not seen. If
		// fewer characters are read, the rest stay '\0', which the substring tests ignore.
		char[] chars = new char[1024];
		reader.Read( chars, 0, chars.Length );
		string firstChunk = new string( chars );
		InputFormat inputFormat = detectInputFormat( firstChunk );
		inputStream.Seek( pos, SeekOrigin.Begin );
		return inputFormat;
	}

	/// <exclude />
	private static InputFormat detectInputFormat( string firstChunk )
	{
		// Order matters because the first match wins. These are plain substring tests, so a root
		// name or namespace only has to appear somewhere in the first chunk.
		if( firstChunk.IndexOf( "<xfd:document" ) != -1 ) return InputFormat.XFD;
		if( firstChunk.IndexOf( XSLFOROOT ) != -1 && firstChunk.IndexOf( XSLFONS ) != -1 ) return InputFormat.XSLFO;
		if( firstChunk.IndexOf( SVGROOT ) != -1 && firstChunk.IndexOf( SVGNS ) != -1 ) return InputFormat.SVG;
		if( firstChunk.IndexOf( DALROOT ) != -1 && firstChunk.IndexOf( DALNS ) != -1 ) return InputFormat.DAL;
		// WordML is recognised either by its Word processing instruction or by its root name
		// together with its namespace.
		if( firstChunk.IndexOf( "<?mso-application progid=\"Word.Document\"?>" ) != -1
			|| ( firstChunk.IndexOf( WORDMLROOT ) != -1 && firstChunk.IndexOf( WORDMLNS ) != -1 ) ) return InputFormat.WordML;
		// Anything unmatched is treated as XML, which preRender then sends through a template.
		return InputFormat.XML;
	}

	/// <exclude />
	private void preRender( ref Stream inputStream, RenderingParameters p )
	{
		// Only XML input goes through templating. Every other format passes through unchanged.
		if( p.InputFormat != InputFormat.XML ) return;
		
		// An explicitly set Template is kept. Otherwise TemplateStream takes precedence over
		// ServerTemplateID, and an empty ID is ignored.
		if(p.Template == null) {
		    if(p.TemplateStream != null) {
                p.Template = new LocalDocumentTemplate(p.TemplateStream, p.XsltParameters, p.XSLTEngine, p.LanguageID, p.LanguageStream);
		    } else if(p.ServerTemplateID != null && p.ServerTemplateID.Length > 0) {
                p.Template = new ServerDocumentTemplate(p.ServerTemplateID, p.XsltParameters, p.LanguageID);    
            }    
		}

		// Transform XML with XSL Template
		if(p.Template != null) {
            // Only local templates are applied here. A server template stays set, and the input
            // format stays XML.
            if(p.Template is LocalDocumentTemplate) {
                LocalDocumentTemplate lt = (LocalDocumentTemplate)p.Template;
                // inputStream is passed by ref, so from here on the caller renders the transform
                // output instead of the original XML.
                inputStream = lt.Transform(inputStream);
                // The transform result is detected again. For example, a stylesheet that emits
                // fo:root turns the format into XSLFO.
                p.InputFormat = Engine.detectInputFormat(inputStream);
				// The template is cleared so it is not applied a second time. render restores the
				// caller's value in its finally block.
				p.Template = null;
            } 
		} else {
            // Without a template, the raw input is sniffed. Input marked as XML that is really FO,
            // SVG, DAL, WordML or XFD gets its real format.
            p.InputFormat = Engine.detectInputFormat(inputStream);		    
		}
	}

	/// <exclude />
	private void render( Stream inputStream, Stream outputStream, RenderingParameters parameters ) {

		// preRender changes InputFormat and Template on the caller's parameters. They are saved
		// here and restored below, so the same RenderingParameters can be reused for the next
		// call.
		InputFormat initialInputFormat = parameters.InputFormat;
		DocumentTemplate initialTemplate = parameters.Template;

		try {
			preRender( ref inputStream, parameters );

			// FO to FO needs no rendering, so the input is copied straight to the output.
			if( parameters.InputFormat == InputFormat.XSLFO && parameters.OutputFormat == OutputFormat.XSLFO ) {
				// The copy starts from the beginning of the stream, not from wherever detection or
				// the caller left it.
				inputStream.Seek( 0, SeekOrigin.Begin );
				writeStreamToStream( inputStream, outputStream );
				return;
			}
			else {
				renderInproc( inputStream, outputStream, parameters );
			}
		}
		catch( Exception x ) {
			// Logged here as well as in Render, so a failure produces two log entries.
			Log.Error( x );
			throw x;
		}
		finally {
			// This runs on success and on failure, so the caller never sees the detected format or
			// the cleared template.
			parameters.InputFormat = initialInputFormat;
			parameters.Template = initialTemplate;
		}
	}

	/// <exclude />
	private void renderInproc( Stream inputStream, Stream outputStream, RenderingParameters parameters ) {
		
		Log.Info( "Started the in-proc processing of '{0}' ...", parameters.InputBytesID );

		// Reading Length requires a seekable stream. A zero-length input is rejected before
		// anything is passed to Imports.render.
		if( inputStream.Length == 0 ) throw new Exception( "The input stream is empty." );

		// Some of the formats are not presently available for RenderInProc.
		if( parameters.InputFormat == InputFormat.XML ) throw new Exception( "XML input format is not yet available for inproc rendering." );

		// InputFormat and OutputFormat cross to Imports.render as their explicit integer values,
		// so renumbering either enum changes what is passed.
		InprocRenderingParams inprocParams = new InprocRenderingParams();
		inprocParams.inputFormat = (int)parameters.InputFormat;
		inprocParams.outputFormat = (int)parameters.OutputFormat;
		inprocParams.baseUrl = parameters.BaseUrl;
		inprocParams.licenseKey = Galvavio.Ultrascale.Settings.LicenseKey;
		inprocParams.pdfFlags = (int)parameters.PDFOutputFlags;
		inprocParams.pdfPermissionFlags = (int)parameters.PDFOutputPermissionFlags;
		inprocParams.encryptionStrength = parameters.PDFEncryptionStrength;
		inprocParams.pdfUserPassword = parameters.PDFUserPassword;
		inprocParams.pdfOwnerPassword = parameters.PDFOwnerPassword;
		inprocParams.printerName = parameters.PrinterName;
		inprocParams.mergeContextID = parameters.MergeContextID;
		// The flag is passed as 1 or 0.
		inprocParams.isLastDocumentInMergeContext = ( parameters.IsLastDocumentInMergeContext ? 1 : 0 );

		// The wrappers expose the caller's streams to Imports.render. The output is written
		// through the wrapper, not returned.
		IStreamImpl inputStreamWrapper = new IStreamImpl( inputStream );
		IStreamImpl outputStreamWrapper = new IStreamImpl( outputStream );

		string errMsg;
		// A zero return means failure, and errMsg carries the reason that is rethrown.
		if ( Imports.render( inputStreamWrapper, outputStreamWrapper, inprocParams, out errMsg ) == 0 ) {
			throw new Exception( errMsg );
		}

		Log.Info( "Finished the in-proc processing of '{0}'.", parameters.InputBytesID );
	}

	/// <exclude />
	private void writeStreamToStream( Stream inputStream, Stream outputStream ) {

		// Copies from the current position to the end in 1024-byte chunks. The output is neither
		// flushed nor rewound.
		byte[] buff = new byte[1024];
		int chars;
		while( (chars = inputStream.Read( buff, 0, buff.Length )) > 0 )
			outputStream.Write( buff, 0, chars );
	}

}
}
