/*
 * Asks the user to restart the program with elevated rights. Clicking the button relaunches the
 * current executable with the "runas" verb and the stored argument plus " multiopen". The dialog
 * closes with OK only if the launch started.
 */
using ObnoTor;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using VegaControl;

namespace Polaris
{
	public class ElevationDialog : VForm
	{
		private string _Arg;
		private IContainer components;
		private VLabel vLabelReason;
		private Button buttonElevate;

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern System.IntPtr SendMessage(System.Runtime.InteropServices.HandleRef hWnd, uint Msg, System.IntPtr wParam, System.IntPtr lParam);

		public ElevationDialog(string ArgAfterElevate)
		{
			InitializeComponent();
			_Arg = ArgAfterElevate;
			SetButtonShield(buttonElevate, true);
		}

		public ElevationDialog(string ArgAfterElevate, string Reason)
		{
			InitializeComponent();
			_Arg = ArgAfterElevate;
			vLabelReason.Text = Reason;
			SetButtonShield(buttonElevate, true);
		}

		/// <summary>
		/// Acts only on Windows NT version 6 or later, sending the button a message whose lParam is
		/// 1 or 0 depending on showShield. On older systems it does nothing.
		/// </summary>
		public static void SetButtonShield(Button btn, bool showShield)
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6)
			{
				SendMessage(new HandleRef(btn, btn.Handle), 0x1600 + 12, System.IntPtr.Zero, showShield ? new IntPtr(1) : IntPtr.Zero);
			}
		}

		private void buttonElevate_Click(object sender, EventArgs e)
		{

			var processInfo = new ProcessStartInfo(Application.ExecutablePath, _Arg + " multiopen");
			// Any error dialog from the launch is parented to this form.
			processInfo.ErrorDialogParentHandle = Handle;
			// The Verb is only applied when shell execution is used.
			processInfo.UseShellExecute = true;
			processInfo.Verb = "runas";

			try
			{
				Process.Start(processInfo);
			}
			catch (Win32Exception)
			{
				// A Win32Exception, such as the user declining the elevation prompt, leaves the
				// dialog open with no result set.
				return;
			}
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.vLabelReason = new VegaControl.VLabel();
			this.buttonElevate = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// vLabelReason
			// 
			this.vLabelReason.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vLabelReason.Location = new System.Drawing.Point(12, 9);
			this.vLabelReason.Name = "vLabelReason";
			this.vLabelReason.Size = new System.Drawing.Size(310, 81);
			this.vLabelReason.TabIndex = 1;
			this.vLabelReason.Text = "Polaris doit se relancer pour effectuer une opération de maintenance";
			this.vToolTip.SetToolTip(this.vLabelReason, "");
			// 
			// buttonElevate
			// 
			this.buttonElevate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonElevate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonElevate.Location = new System.Drawing.Point(110, 93);
			this.buttonElevate.Name = "buttonElevate";
			this.buttonElevate.Size = new System.Drawing.Size(121, 23);
			this.buttonElevate.TabIndex = 2;
			this.buttonElevate.Text = "Redémarrer";
			this.vToolTip.SetToolTip(this.buttonElevate, "");
			this.buttonElevate.UseVisualStyleBackColor = true;
			this.buttonElevate.Click += new System.EventHandler(this.buttonElevate_Click);
			// 
			// ElevationDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(334, 128);
			this.ControlBox = false;
			this.Controls.Add(this.buttonElevate);
			this.Controls.Add(this.vLabelReason);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(350, 167);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(350, 167);
			this.Name = "ElevationDialog";
			this.Text = "Polaris doit se relancer";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);
		}

	}
}
