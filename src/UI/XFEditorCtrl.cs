using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galvavio.Ultrascale.UI
{
	/// <summary>
	/// Shares the viewer's icon; the bitmap resource is looked up relative to XFViewerCtrl.
	/// </summary>
	[ToolboxBitmap(typeof(XFViewerCtrl), "XFViewerControl.ico")]
	public class XFEditorCtrl : UserControl
	{
		private IntPtr ctrl;
		private string baseUrl;
		private UserInterfaceOptions uioptions;

		/// <summary>
		/// LoadFile and LoadXml calls made before the native control exists are parked here and
		/// replayed in the Load handler. Only the most recent value of each is kept.
		/// </summary>
		private string xmlFileToLoadOnInitialize;
		private string xmlToLoadOnInitialize;
		private string xmlToLoadOnInitializeBaseUrl;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public XFEditorCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void LoadFile(string fileName)
		{
			if (ctrl == IntPtr.Zero)
			{
				xmlFileToLoadOnInitialize = fileName;
				return;
			}

			string errCode;
			// The native side may return a different handle for the new document. The stored
			// handle is replaced and the new control is sized, since it has not been sized yet.
			IntPtr newCtrl = Imports.XFLoadFile(ctrl, fileName, uioptions, out errCode);
			if (newCtrl == IntPtr.Zero)
				throw new Exception("Cannot load file: " + errCode);
			if (newCtrl != ctrl)
			{
				ctrl = newCtrl;
				Imports.XFResizeCtrl(ctrl, Width, Height);
			}
		}

		public void LoadXml(string xml, string baseUrl)
		{
			if (ctrl == IntPtr.Zero)
			{
				xmlToLoadOnInitialize = xml;
				xmlToLoadOnInitializeBaseUrl = baseUrl;
				return;
			}

			string errCode;
			IntPtr newCtrl = Imports.XFLoadBuffer(ctrl, xml, baseUrl, uioptions, out errCode);
			if (newCtrl == IntPtr.Zero)
				throw new Exception("Cannot load buffer: " + errCode);
			if (newCtrl != ctrl)
			{
				ctrl = newCtrl;
				Imports.XFResizeCtrl(ctrl, Width, Height);
			}
		}

		/// <summary>
		/// Before the native control exists the insertion is dropped rather than deferred, and the
		/// native error code is not checked.
		/// </summary>
		public void InsertXml(string xml)
		{
			if (ctrl == IntPtr.Zero)
				return;
			string errCode;
			Imports.XFInsertXml(ctrl, xml, out errCode);
		}


		#region Toolbar methods

		/// <summary>
		/// Deletes an existing toolbar button.
		/// </summary>
		public bool ToolbarDeleteButton(int buttonIdx)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			return
				Imports.CtrlToolbarDeleteButton(ctrl, buttonIdx, out errCode);
		}


		/// <summary>
		/// Enables or disables an existing toolbar button.
		/// </summary>
		public bool ToolbarEnableButton(int buttonIdx, bool enable)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			return
				Imports.CtrlToolbarEnableButton(ctrl, buttonIdx, enable, out errCode);
		}

		/// <summary>
		/// Hides or shows an existing toolbar button.
		/// </summary>
		public bool ToolbarHideButton(int buttonIdx, bool hide)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			return
				Imports.CtrlToolbarHideButton(ctrl, buttonIdx, hide, out errCode);
		}

		/// <summary>
		/// Enables or disables the font name combo.
		/// </summary>
		public bool ToolbarEnableFontType(bool enable)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			return
				Imports.CtrlToolbarEnableFontType(ctrl, enable, out errCode);
		}

		/// <summary>
		/// Hides or shows the font name combo.
		/// </summary>
		public bool ToolbarHideFontType(bool hide)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			return
				Imports.CtrlToolbarHideFontType(ctrl, hide, out errCode);
		}

		/// <summary>
		/// Enables or disables the font size combo.
		/// </summary>
		public bool ToolbarEnableFontSize(bool enable)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			return
				Imports.CtrlToolbarEnableFontSize(ctrl, enable, out errCode);
		}

		/// <summary>
		/// Hides or shows the font size combo.
		/// </summary>
		public bool ToolbarHideFontSize(bool hide)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			return
				Imports.CtrlToolbarHideFontSize(ctrl, hide, out errCode);
		}

		#endregion



		private void XFEditorCtrl_Load(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			string errCode;
			// Throws for any UI language other than English, French or German, and the editor is
			// then never created.
			string localeStr = LanguageUtil.getLanguageString(Settings.UILanguage);
			ctrl = Imports.XFCreateFOEditorCtrl(Handle, Settings.LicenseKey, localeStr, uioptions, out errCode);
			if (ctrl == IntPtr.Zero)
				throw new Exception("Editor control could not be initialized: " + errCode);

			// A pending file wins over pending XML; if both were set, the XML is not loaded.
			if (xmlFileToLoadOnInitialize != null && xmlFileToLoadOnInitialize.Length > 0)
			{
				LoadFile(xmlFileToLoadOnInitialize);
				xmlFileToLoadOnInitialize = null;
			}
			else if (xmlToLoadOnInitialize != null && xmlToLoadOnInitialize.Length > 0)
			{
				LoadXml(xmlToLoadOnInitialize, xmlToLoadOnInitializeBaseUrl);
				xmlToLoadOnInitialize = xmlToLoadOnInitializeBaseUrl = null;
			}

			// Sized after any pending load, because a load may have replaced the handle.
			Imports.XFResizeCtrl(ctrl, Width, Height);
		}

		private void XFEditorCtrl_Resize(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			if (ctrl == IntPtr.Zero)
				return;

			Imports.XFResizeCtrl(ctrl, Width, Height);
		}

		/// <summary>
		/// Every character and key, including arrows and Tab, is kept for the control. This way the
		/// native editor receives them and Windows Forms does not use them for dialog navigation.
		/// </summary>
		protected override bool IsInputChar(char ch)
		{
			return true;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		private void XFEditorCtrl_Focus(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			if (ctrl != IntPtr.Zero)
				Imports.SetFocus(ctrl);
		}

		private DateTime lastIdle = DateTime.Now;
		/// <summary>
		/// Application.Idle can fire many times a second, so the native idle work is forwarded at
		/// most once every 250 ms. With idle events at 0, 100 and 300 ms after the last forward,
		/// only the one at 300 ms is forwarded. lastIdle starts at construction, so the first
		/// forward waits 250 ms.
		/// </summary>
		private void XFEditorCtrl_OnIdle(object sender, System.EventArgs e)
		{
			if (DesignMode)
				return;

			if (ctrl != IntPtr.Zero)
			{
				TimeSpan ts = DateTime.Now.Subtract(lastIdle);
				if (ts.TotalMilliseconds >= 250)
				{
					Imports.XFOnIdle(ctrl);
					lastIdle = DateTime.Now;
				}
			}
		}


		/// <summary>
		/// Gets or sets a hashtable with the autotext entries.
		/// </summary>
		public Hashtable AutoTextEntries
		{
			// Each entry is written as key=value followed by CRLF. Line breaks inside keys and
			// values become the two characters backslash and n. A value of "a", CRLF, "b" under
			// key sig is therefore sent as sig=a\nb followed by CRLF.
			set
			{
				//Construct a string that will keep in collection, line by line, autotext collection
				//Each line is for an autotext entry, having: The key, an '=' and the value
				//Used  "\r\n" to separate one entry from another
				string separator = "\r\n";

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// A null table throws NullReferenceException here. Keys and values must be strings
				// or the casts below throw. Keys should not contain '=', because the getter splits
				// each entry at the first '='.
				foreach (String str in value.Keys)
				{
					string key = str;
					string val = (string)value[str];
					// CRLF is replaced before a lone LF; the other order would leave a stray
					// carriage return in front of each escaped break.
					key = key.Replace("\r\n", "\\n");
					key = key.Replace("\n", "\\n");

					val = val.Replace("\r\n", "\\n");
					val = val.Replace("\n", "\\n");

					sb.Append(key);
					sb.Append("=");
					sb.Append(val);
					sb.Append(separator);
				}

				// Call method to save AutoText entries
				Imports.XFSetAutotextEntries(sb.ToString());

			}
			get
			{
				string collectionStr = string.Empty;
				// Call method to get AutoText entries saved
				Imports.XFGetAutotextEntries(out collectionStr);

				//we separate the autotext collection string in as many strings
				//as there are autotext entries in the collection, each string keeping
				//an autotext element with the key and value
				string[] entriesSplited = collectionStr.Split(new string[] { "\r\n" }, StringSplitOptions.None);

				//We keep the autotext collection in a hashtable, where 
				//each autotext element has the "key" - autotext identifier
				Hashtable hashtCollection = new Hashtable();

				//next, for each autotext element, we get the key and value
				//then we keep each autotext element in the hashtable
				foreach (string entry in entriesSplited)
				{
					// Every backslash-n becomes a newline again. A CRLF stored earlier therefore
					// comes back as a single LF, and a literal backslash-n in the text also comes
					// back as a newline.
					string decodedEntry = entry.Replace("\\n", "\n");
					int keyPosInEntry = decodedEntry.IndexOf("=", 0);
					// Lines without '=' are skipped, including the empty piece after the final
					// separator. The key ends at the first '=', so values may contain '='. A
					// repeated key keeps its last value.
					if (keyPosInEntry != -1)
					{
						string key = decodedEntry.Substring(0, keyPosInEntry);
						string val = decodedEntry.Substring(keyPosInEntry + 1, decodedEntry.Length - keyPosInEntry - 1);
						hashtCollection[key] = val;
					}
				}

				return hashtCollection;
			}
		}

		[Bindable(true)]
		public string Xml
		{
			get
			{
				// In the designer an empty string is returned so the property grid never reaches
				// native code.
				if (DesignMode)
					return "";
				string xml;
				Imports.XFSaveToBuffer(ctrl, out xml);
				return xml;
			}
			set
			{
				if (DesignMode)
					return;
				// A null value is ignored. The XML is loaded against the current BaseUrl, so set
				// BaseUrl before Xml.
				if (value != null)
					LoadXml(value, this.BaseUrl);
			}
		}

		public string BaseUrl
		{
			get
			{
				return this.baseUrl;
			}
			set
			{
				this.baseUrl = value;
			}
		}

		/// <summary>
		/// Passed to native code when the control is created and on every LoadFile and LoadXml
		/// call.
		/// </summary>
		public UserInterfaceOptions UIOptions
		{
			get
			{
				return this.uioptions;
			}
			set
			{
				this.uioptions = value;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				System.Windows.Forms.Application.Idle -= new System.EventHandler(this.XFEditorCtrl_OnIdle);
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			System.Windows.Forms.Application.Idle += new System.EventHandler(this.XFEditorCtrl_OnIdle);
			// 
			// XFEditorCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "XFEditorCtrl";
			this.Size = new System.Drawing.Size(606, 458);
			this.Load += new System.EventHandler(this.XFEditorCtrl_Load);
			this.Resize += new System.EventHandler(this.XFEditorCtrl_Resize);
			this.Enter += new System.EventHandler(this.XFEditorCtrl_Focus);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
