using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace Galvavio.Ultrascale
{

	/// <summary>
	/// Base class for document templates.
	/// </summary>
	public abstract class DocumentTemplate
	{
		/// <summary>
		/// Gets or sets the XSLT parameters passed to the transformation.
		/// </summary>
		/// <value>The stylesheet parameters.</value>
		public Hashtable XsltParameters = null;

		/// <summary>
		/// Gets or sets the language identifier passed to the transformation.
		/// </summary>
		/// <value>The language identifier.</value>
		public string LanguageID = "";

		/// <summary> 
		/// Called by derived classes.
		/// </summary> 
		protected DocumentTemplate()
		{ }

		/// <summary> 
		/// Called by derived classes.
		/// </summary> 
		protected DocumentTemplate(Hashtable parameters)
		{
			this.XsltParameters = parameters;
		}

		/// <summary> 
		/// Called by derived classes.
		/// </summary> 
		protected DocumentTemplate(Hashtable parameters, string languageId)
		{
			this.XsltParameters = parameters;
			this.LanguageID = languageId;
		}

	}


	/// <summary>
	/// Represents a document template that resides on the DAS.
	/// </summary>
	public class ServerDocumentTemplate : DocumentTemplate
	{
		/// <summary> 
		/// Gets or sets the server template identifier.
		/// </summary> 
		/// <value>The template's identifier as saved on the DAS server</value>
		public string TemplateID = "";

		/// <summary>
		/// Initializes a new instance of the <see cref="ServerDocumentTemplate"/> class with the specified server template identifier.
		/// </summary>
		/// <param name="serverTemplateId">The server template id.</param>
		public ServerDocumentTemplate(string serverTemplateId)
		{
			this.TemplateID = serverTemplateId;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServerDocumentTemplate"/> class with the specified server template and parameters
		/// </summary>
		/// <param name="serverTemplateId">The server template id.</param>
		/// <param name="parameters">The parameters.</param>
		public ServerDocumentTemplate(string serverTemplateId, Hashtable parameters)
			: base(parameters)
		{
			this.TemplateID = serverTemplateId;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServerDocumentTemplate"/> class with the specified server template id, parameters and language id.
		/// </summary>
		/// <param name="serverTemplateId">The server template id.</param>
		/// <param name="parameters">The parameters.</param>
		/// <param name="languageId">The language id.</param>
		public ServerDocumentTemplate(string serverTemplateId, Hashtable parameters, string languageId)
			: base(parameters, languageId)
		{
			this.TemplateID = serverTemplateId;
		}
	}

	/// <summary>
	/// Represents a document template that resides on the local machine.
	/// </summary>
	public class LocalDocumentTemplate : DocumentTemplate
	{

		/// <summary> 
		/// Gets or sets the Xslt Engine used to execute the transformation on the client.
		/// </summary>
		public Engine.XsltEngine XSLTEngine = Galvavio.Ultrascale.Engine.XsltEngine.MSXML;

		/// <summary>
		/// Only one template source is set per instance. The path constructors leave templateStream
		/// null and the stream constructor leaves templateFilePath null, and Transform picks its
		/// branch by testing templateStream.
		/// </summary>
		private string templateFilePath;
		private Stream templateStream;
		/// <summary>
		/// Used only when the template stream turns out to be XFD, where it is handed to the
		/// XFD-to-XSL conversion together with LanguageID.
		/// </summary>
		private Stream languageStream;



		/// <summary>
		/// Initializes a new instance of the <see cref="LocalDocumentTemplate"/> class
		/// with the specified style sheet locale (XSLT or local file path) and parameters
		/// to be passed to the XSLT transformation.
		/// </summary>
		/// <param name="templateFilePath">The local path to the document template</param>
		public LocalDocumentTemplate(string templateFilePath)
		{
			this.templateFilePath = templateFilePath;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalDocumentTemplate"/> class
		/// with the specified style sheet locale (XSLT or local file path) and parameters
		/// to be passed to the XSLT transformation.
		/// </summary>
		/// <param name="templateFilePath">The local path to the document template</param>
		/// <param name="parameters">The parameters to be passed to the XSLT transformation.</param>
		public LocalDocumentTemplate(string templateFilePath, Hashtable parameters)
			: base(parameters)
		{
			this.templateFilePath = templateFilePath;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalDocumentTemplate"/> class
		/// with the specified style sheet locale (XSLT or local file path) and parameters
		/// to be passed to the XSLT transformation.
		/// </summary>
		/// <param name="templateFilePath">The local path to the document template</param>
		/// <param name="parameters">The parameters to be passed to the XSLT transformation.</param>
		/// <param name="xsltEngine">The XSLT engine to be used to execute the transformation on the client.</param>
		public LocalDocumentTemplate(string templateFilePath, Hashtable parameters, Engine.XsltEngine xsltEngine)
			: base(parameters)
		{
			this.XSLTEngine = xsltEngine;
			this.templateFilePath = templateFilePath;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalDocumentTemplate"/> class
		/// with the specified style sheet locale (XSLT or local file path) and parameters
		/// to be passed to the XSLT transformation.
		/// </summary>
		/// <param name="templateFilePath">The local path to the document template</param>
		/// <param name="parameters">The parameters to be passed to the XSLT transformation.</param>
		/// <param name="xsltEngine">The XSLT engine to be used to execute the transformation on the client.</param>
		/// <param name="languageId">The language identifier to be used in conjunction with an XFD document template.</param>
		public LocalDocumentTemplate(string templateFilePath, Hashtable parameters, Engine.XsltEngine xsltEngine, string languageId)
			: base(parameters, languageId)
		{
			this.XSLTEngine = xsltEngine;
			this.templateFilePath = templateFilePath;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalDocumentTemplate"/> class with the specified xslt engine and language with the underlying streams.
		/// </summary>
		/// <param name="templateFileStream">The template file stream.</param>
		/// <param name="parameters">The parameters.</param>
		/// <param name="xsltEngine">The xslt engine.</param>
		/// <param name="languageId">The language id.</param>
		/// <param name="languageStream">The language stream.</param>
		public LocalDocumentTemplate(Stream templateFileStream, Hashtable parameters, Engine.XsltEngine xsltEngine, string languageId, Stream languageStream)
			: base(parameters, languageId)
		{
			this.XSLTEngine = xsltEngine;
			this.templateStream = templateFileStream;
			this.languageStream = languageStream;
		}

		/// <summary>
		/// Runs the XML through this template with the selected engine. XFD templates are first
		/// converted to XSL in a memory stream; any other template goes to the engine as is.
		/// xmlStream must be seekable because it is rewound before the run, and so must
		/// templateStream when it is set.
		/// </summary>
		internal Stream Transform(Stream xmlStream)
		{
			Stream xslStream = null;

			// A template stream takes precedence; the file path is looked at only when no stream
			// was supplied.
			if (templateStream != null)
			{
				//Detect if the stream is an XFD file
				if (isXFDStream(templateStream))
				{
					xslStream = new MemoryStream();
					Galvavio.Ultrascale.Transform.ConvertXFDtoXSL(templateStream, LanguageID, languageStream, xslStream);
				}
			}
			else
			{
				//Detect if this is an XFD file
				if (isXFDFile(templateFilePath))
				{
					xslStream = new MemoryStream();
					Galvavio.Ultrascale.Transform.ConvertXFDtoXSL(templateFilePath, LanguageID, xslStream);
				}
			}


			IXslTransform transform = null;

			switch (this.XSLTEngine)
			{
				case Engine.XsltEngine.DotNet20:
					transform = new DotNetTransform();
					break;

				case Engine.XsltEngine.MSXML:

					// The adapter assembly is cached in a static field and loaded once per
					// process. The lock makes concurrent first calls wait for a single load
					// instead of each loading it.
					lock (this.GetType())
					{
						if (msxmlAdapterAssembly == null)
						{
							string assemblyName = "Galvavio.Ultrascale.Transform.MSXML";
							try
							{
								// The name carries a public key so that Assembly.Load binds to the
								// adapter signed with that key, not to any assembly that merely
								// shares the simple name.
								AssemblyName msxmlAssemblyName = new AssemblyName();
								msxmlAssemblyName.Name = assemblyName;
								msxmlAssemblyName.SetPublicKey(ToByteArray("0024000004800000940000000602000000240000525341310004000001000100592a81db1e3cb4c9f0aa8d6e915ec9245b8f46a630bb43f335016216562c833cf6511da96ee3aa7468bcae70f2d5885d98d1b5f4fd03fd03f7b8bf4df48008caa0bef285058284a6443867ae3800d051d890ecd735e9bbfc700ff232087ffe6c9efca78b0605264a1bb39d7ac758268981ed1b477cda6ea21999d63bda9172d6"));
								msxmlAdapterAssembly = Assembly.Load(msxmlAssemblyName);
							}
							catch (Exception e)
							{
								// A failed load leaves the cached field null, so the next
								// Transform tries again. The original error is kept as the inner
								// exception.
								throw new Exception(string.Format("Cannot run a transformation using the MSXML engine because {0}.dll could not be loaded.", assemblyName), e);
							}
						}
					}

					// The adapter type is created by name on every call, so each transformation
					// gets its own transform instance.
					transform = (IXslTransform)msxmlAdapterAssembly.CreateInstance("Galvavio.Ultrascale.MSXMLTransform");

					break;

				case Engine.XsltEngine.Saxon:

					lock (this.GetType())
					{
						if (saxonAdapterAssembly == null)
						{
							string assemblyName = "Galvavio.Ultrascale.Transform.Saxon";
							try
							{
								AssemblyName saxonAssemblyName = new AssemblyName();
								saxonAssemblyName.Name = assemblyName;
								saxonAssemblyName.SetPublicKey(ToByteArray("0024000004800000940000000602000000240000525341310004000001000100592a81db1e3cb4c9f0aa8d6e915ec9245b8f46a630bb43f335016216562c833cf6511da96ee3aa7468bcae70f2d5885d98d1b5f4fd03fd03f7b8bf4df48008caa0bef285058284a6443867ae3800d051d890ecd735e9bbfc700ff232087ffe6c9efca78b0605264a1bb39d7ac758268981ed1b477cda6ea21999d63bda9172d6"));
								saxonAdapterAssembly = Assembly.Load(saxonAssemblyName);
							}
							catch (Exception e)
							{
								throw new Exception(string.Format("Cannot run a transformation using the Saxon engine because {0}.dll could not be loaded.", assemblyName), e);
							}
						}
					}

					transform = (IXslTransform)saxonAdapterAssembly.CreateInstance("Galvavio.Ultrascale.SaxonTransform");

					break;

			}
			// The caller may already have read or written the XML stream; rewinding makes the
			// engine read it from the start.
			xmlStream.Seek(0, SeekOrigin.Begin);

			if (xslStream != null)
			{
				// The converted stylesheet was just written into this stream, so it is rewound
				// before the engine reads it.
				xslStream.Seek(0, SeekOrigin.Begin);
				return transform.Run(xmlStream, xslStream, this.XsltParameters);
			}
			else if (templateStream != null)
			{
				// The format check read from this stream, so it is rewound again before the engine
				// reads the template.
				templateStream.Seek(0, SeekOrigin.Begin);
				return transform.Run(xmlStream, templateStream, this.XsltParameters);
			}

			// No stream and not XFD: the engine gets the path rather than a stream.
			return transform.Run(xmlStream, this.templateFilePath, this.XsltParameters);
		}


		private bool isXFDFile(string filePath)
		{
			// The file is opened only to check its format and is closed again by the using block.
			// FileStream throws if the path is missing or unreadable, before any engine is chosen.
			using (Stream s = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			{
				return isXFDStream(s);
			}

		}

		private bool isXFDStream(Stream s)
		{
			// Format detection always starts at byte 0, whatever position the caller left the
			// stream at.
			s.Seek(0, SeekOrigin.Begin);
			return Engine.detectInputFormat(s) == Engine.InputFormat.XFD;
		}


		// Utility function to convert a Hex string to an array of Bytes.
		private static byte[] ToByteArray(String HexString)
		{
			// Reads two hex digits per byte, e.g. "0A1F" gives {0x0A, 0x1F}. The input must have
			// an even length; an odd trailing digit makes Substring throw.
			int NumberChars = HexString.Length;
			byte[] bytes = new byte[NumberChars / 2];
			for (int i = 0; i < NumberChars; i += 2)
			{
				bytes[i / 2] = Convert.ToByte(HexString.Substring(i, 2), 16);
			}
			return bytes;
		}


		/// <summary>
		/// Shared by all instances and never reset once loaded.
		/// </summary>
		private static Assembly msxmlAdapterAssembly;
		private static Assembly saxonAdapterAssembly;
	}
}
