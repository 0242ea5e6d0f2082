/*
 * Shows a fixed-size modal box with the application name taken from the resources and the running
 * product version. Its one OK button is both the accept and the cancel button, so Enter and Escape
 * both close it with OK.
 */
using System;
using System.Windows.Forms;

namespace mpoView
{
	/// <summary>
	/// プログラム名とバージョンを表示するダイアログ
	/// </summary>
	public class FormDialogAbout : Form
	{
		public FormDialogAbout()
		{
			InitializeComponent();
			labelアプリケーション名.Text = Properties.Resources.アプリケーション名;
			labelバージョン.Text = "Version " + Application.ProductVersion;
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelアプリケーション名;
		private System.Windows.Forms.Label labelバージョン;
		private System.Windows.Forms.Button buttonOK;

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
			this.labelアプリケーション名 = new System.Windows.Forms.Label();
			this.labelバージョン = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelアプリケーション名
			// 
			this.labelアプリケーション名.AutoSize = true;
			this.labelアプリケーション名.Location = new System.Drawing.Point(12, 12);
			this.labelアプリケーション名.Name = "labelアプリケーション名";
			// 
			// labelバージョン
			// 
			this.labelバージョン.AutoSize = true;
			this.labelバージョン.Location = new System.Drawing.Point(12, 36);
			this.labelバージョン.Name = "labelバージョン";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(117, 64);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			// 
			// FormDialogAbout
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(204, 99);
			this.Controls.Add(this.labelアプリケーション名);
			this.Controls.Add(this.labelバージョン);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDialogAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
