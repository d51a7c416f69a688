/*
 * Hosts a native viewer inside a WinForms user control, driven entirely through Imports calls on
 * the handle kept in ctrl. On Load the native control is created from the window handle, the
 * license key, a locale string and the UI options, and is then sized to match; each later Resize
 * passes the new size along. Application.Idle is hooked in InitializeComponent and forwarded to
 * the native control at most once every 250 ms. The load and toolbar methods need the handle, so
 * they only work after Load has run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Galvavio.Ultrascale.UI
{
	[ToolboxBitmap(typeof(XFViewerCtrl), "XFViewerControl.ico")]
	public class XFViewerCtrl : System.Windows.Forms.UserControl
	{
		private IntPtr ctrl;
		private UserInterfaceOptions uioptions;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public XFViewerCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Throws rather than deferring if Load has not created the native control yet. If a
		/// non-zero handle other than the current one comes back, it replaces ctrl and is sized to
		/// the current Width and Height.
		/// </summary>
		public void LoadFile(string fileName)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			IntPtr newCtrl = Imports.XFLoadFile(ctrl, fileName, uioptions, out errCode);
			if (newCtrl == IntPtr.Zero)
				throw new Exception("Cannot load file:" + errCode);
			if (newCtrl != ctrl)
			{
				ctrl = newCtrl;
				Imports.XFResizeCtrl(ctrl, Width, Height);
			}			
		}

		public void LoadXml(string xml, string baseUrl)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			string errCode;
			IntPtr newCtrl = Imports.XFLoadBuffer(ctrl, xml, baseUrl, uioptions, out errCode);
			if (newCtrl == IntPtr.Zero)
				throw new Exception("Cannot load file:" + errCode);
			if (newCtrl != ctrl)
			{
				ctrl = newCtrl;
				Imports.XFResizeCtrl(ctrl, Width, Height);
			}			
		}
        
		#region Toolbar methods

		/// <summary>
		/// Deletes an existing toolbar button.
		/// </summary>
		public bool ToolbarDeleteButton(int buttonIdx)
		{
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control is not initialized.");
			// errCode is discarded here, so callers see only the boolean result from the native
			// call.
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

		#endregion


		/// <summary>
		/// The options are read when the control is created and on each load call, so a change made
		/// after Load applies only to later loads.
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


		private void XFViewerCtrl_Load(object sender, EventArgs e)
		{
			if (DesignMode)
				return;			

			string errCode;			
			// Throws for any UILanguage other than English, French or German, which aborts Load
			// before the control exists.
			string localeStr = LanguageUtil.getLanguageString(Settings.UILanguage);
			ctrl = Imports.XFCreateViewerCtrl(Handle, Settings.LicenseKey, localeStr, uioptions, out errCode);
			if (ctrl == IntPtr.Zero)
				throw new Exception("Viewer control could not be initialized: " + errCode);			

			Imports.XFResizeCtrl(ctrl, Width, Height);
		}

		private void XFViewerCtrl_Resize(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			if (ctrl == IntPtr.Zero)
				return;

			Imports.XFResizeCtrl(ctrl, Width, Height);
		}

		/// <summary>
		/// Starts at construction time, so the first forward waits at least 250 ms after that.
		/// </summary>
		private DateTime lastIdle = DateTime.Now;
		private void XFViewerCtrl_OnIdle(object sender, System.EventArgs e)
		{
			if (DesignMode)
				return;

			if (ctrl != IntPtr.Zero)
			{
				TimeSpan ts = DateTime.Now.Subtract(lastIdle);
				// If idle events arrive 100 ms and 300 ms after the last forward, only the second
				// one reaches XFOnIdle.
				if (ts.TotalMilliseconds >= 250)
				{
					Imports.XFOnIdle(ctrl);
					lastIdle = DateTime.Now;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Application.Idle is a static event, so without this unsubscribe it would keep a
				// reference to the disposed control.
				System.Windows.Forms.Application.Idle -= new System.EventHandler(this.XFViewerCtrl_OnIdle);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			System.Windows.Forms.Application.Idle += new System.EventHandler(this.XFViewerCtrl_OnIdle);
			// 
			// XFViewerCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "XFViewerCtrl";
			this.Size = new System.Drawing.Size(606, 458);
			this.Load += new System.EventHandler(this.XFViewerCtrl_Load);
			this.Resize += new System.EventHandler(this.XFViewerCtrl_Resize);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
