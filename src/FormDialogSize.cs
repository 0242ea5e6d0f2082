/*
 * Lets the user choose an output width, height and background colour, with the caller exchanging
 * values through the properties. The caller should set ソースサイズ before the user edits. While its
 * size is zero, the aspect lock does nothing. While the lock is checked, editing one box
 * recomputes the other from the source ratio.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace mpoView
{
	/// <summary>
	/// 保存する画像のサイズと背景色を選ぶダイアログ
	/// </summary>
	public class FormDialogSize : Form
	{
		private Size sourceSize;
		/// <summary>
		/// Set whenever code writes a box, so the other box's ValueChanged handler ignores that
		/// write instead of recomputing back and forth.
		/// </summary>
		private Boolean isUpdating = false;

		public FormDialogSize(Int32[] parallax, Boolean isBGカラー選択)
		{
			InitializeComponent();
			// The colour button works only when the caller asks for colour choice.
			buttonBGカラー.Enabled = isBGカラー選択;
		}

		public Size ソースサイズ
		{
			set
			{
				sourceSize = value;
			}
			get
			{
				return sourceSize;
			}
		}
		public Size 変更後サイズ
		{
			set
			{
				isUpdating = true;
				// Both boxes accept 1 to 65535; a value outside that range throws.
				numericUpDown幅.Value = value.Width;
				numericUpDown高さ.Value = value.Height;
				isUpdating = false;
			}
			get
			{
				return new Size((Int32)numericUpDown幅.Value, (Int32)numericUpDown高さ.Value);
			}
		}
		public Boolean IsAspectLocked
		{
			set
			{
				checkBoxアスペクト固定.Checked = value;
			}
			get
			{
				return checkBoxアスペクト固定.Checked;
			}
		}
		public Color BGカラー
		{
			set
			{
				buttonBGカラー.BackColor = value;
			}
			get
			{
				return buttonBGカラー.BackColor;
			}
		}

		// 縦横比を固定している間は、変えなかった方をソースサイズの比から求める
		private void numericUpDown幅_ValueChanged(object sender, EventArgs e)
		{
			if (isUpdating || !IsAspectLocked || sourceSize.Width == 0) return;
			isUpdating = true;
			// Source 640x480 with width 320 gives 320*480/640 = 240. Integer division truncates,
			// and Math.Max keeps tiny results at least 1.
			numericUpDown高さ.Value = Math.Max(1, (Int32)numericUpDown幅.Value * sourceSize.Height / sourceSize.Width);
			isUpdating = false;
		}

		private void numericUpDown高さ_ValueChanged(object sender, EventArgs e)
		{
			if (isUpdating || !IsAspectLocked || sourceSize.Height == 0) return;
			isUpdating = true;
			numericUpDown幅.Value = Math.Max(1, (Int32)numericUpDown高さ.Value * sourceSize.Width / sourceSize.Height);
			isUpdating = false;
		}

		private void buttonBGカラー_Click(object sender, EventArgs e)
		{
			// The button's BackColor itself holds the chosen colour, so Cancel leaves it
			// unchanged.
			colorDialog.Color = BGカラー;
			if (colorDialog.ShowDialog(this) == DialogResult.OK) BGカラー = colorDialog.Color;
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label幅;
		private System.Windows.Forms.Label label高さ;
		private System.Windows.Forms.NumericUpDown numericUpDown幅;
		private System.Windows.Forms.NumericUpDown numericUpDown高さ;
		private System.Windows.Forms.CheckBox checkBoxアスペクト固定;
		private System.Windows.Forms.Label labelBGカラー;
		private System.Windows.Forms.Button buttonBGカラー;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ColorDialog colorDialog;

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
			this.label幅 = new System.Windows.Forms.Label();
			this.label高さ = new System.Windows.Forms.Label();
			this.numericUpDown幅 = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown高さ = new System.Windows.Forms.NumericUpDown();
			this.checkBoxアスペクト固定 = new System.Windows.Forms.CheckBox();
			this.labelBGカラー = new System.Windows.Forms.Label();
			this.buttonBGカラー = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown幅)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown高さ)).BeginInit();
			this.SuspendLayout();
			// 
			// label幅
			// 
			this.label幅.AutoSize = true;
			this.label幅.Location = new System.Drawing.Point(12, 15);
			this.label幅.Name = "label幅";
			this.label幅.Text = "幅";
			// 
			// label高さ
			// 
			this.label高さ.AutoSize = true;
			this.label高さ.Location = new System.Drawing.Point(12, 42);
			this.label高さ.Name = "label高さ";
			this.label高さ.Text = "高さ";
			// 
			// numericUpDown幅
			// 
			this.numericUpDown幅.Location = new System.Drawing.Point(80, 12);
			this.numericUpDown幅.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.numericUpDown幅.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown幅.Name = "numericUpDown幅";
			this.numericUpDown幅.Size = new System.Drawing.Size(100, 19);
			this.numericUpDown幅.TabIndex = 0;
			this.numericUpDown幅.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown幅.ValueChanged += new System.EventHandler(this.numericUpDown幅_ValueChanged);
			// 
			// numericUpDown高さ
			// 
			this.numericUpDown高さ.Location = new System.Drawing.Point(80, 39);
			this.numericUpDown高さ.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.numericUpDown高さ.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown高さ.Name = "numericUpDown高さ";
			this.numericUpDown高さ.Size = new System.Drawing.Size(100, 19);
			this.numericUpDown高さ.TabIndex = 1;
			this.numericUpDown高さ.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDown高さ.ValueChanged += new System.EventHandler(this.numericUpDown高さ_ValueChanged);
			// 
			// checkBoxアスペクト固定
			// 
			this.checkBoxアスペクト固定.AutoSize = true;
			this.checkBoxアスペクト固定.Location = new System.Drawing.Point(80, 66);
			this.checkBoxアスペクト固定.Name = "checkBoxアスペクト固定";
			this.checkBoxアスペクト固定.TabIndex = 2;
			this.checkBoxアスペクト固定.Text = "縦横比を固定";
			// 
			// labelBGカラー
			// 
			this.labelBGカラー.AutoSize = true;
			this.labelBGカラー.Location = new System.Drawing.Point(12, 97);
			this.labelBGカラー.Name = "labelBGカラー";
			this.labelBGカラー.Text = "背景色";
			// 
			// buttonBGカラー
			// 
			this.buttonBGカラー.Location = new System.Drawing.Point(80, 92);
			this.buttonBGカラー.Name = "buttonBGカラー";
			this.buttonBGカラー.Size = new System.Drawing.Size(100, 23);
			this.buttonBGカラー.TabIndex = 3;
			this.buttonBGカラー.UseVisualStyleBackColor = false;
			this.buttonBGカラー.Click += new System.EventHandler(this.buttonBGカラー_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(24, 128);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(105, 128);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Cancel";
			// 
			// FormDialogSize
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(200, 163);
			this.Controls.Add(this.label幅);
			this.Controls.Add(this.label高さ);
			this.Controls.Add(this.numericUpDown幅);
			this.Controls.Add(this.numericUpDown高さ);
			this.Controls.Add(this.checkBoxアスペクト固定);
			this.Controls.Add(this.labelBGカラー);
			this.Controls.Add(this.buttonBGカラー);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDialogSize";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Image Size";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown幅)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown高さ)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
