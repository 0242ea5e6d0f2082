using mpoView.Properties;
namespace mpoView
{
	partial class FormPhotoView
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows フォーム デザイナーで生成されたコード
		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPhotoView));
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel画像サイズ = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripSplitButtonスプリット = new System.Windows.Forms.ToolStripSplitButton();
      this.lineByLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sideBySideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.stereoScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.parallelledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.onlyLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.onlyRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSplitButton左右 = new System.Windows.Forms.ToolStripSplitButton();
      this.モード1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.モード2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panelPhotos = new System.Windows.Forms.Panel();
      this.mpoBox = new mpoView.MPObox();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.saveImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveAsToolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
      this.saveFileDialogPNG = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
      this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.toolStripButton開く = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton保存 = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButton前画像 = new System.Windows.Forms.ToolStripButton();
      this.toolStripTextBoxファイル数 = new System.Windows.Forms.ToolStripTextBox();
      this.toolStripButton次画像 = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonZoomDisable = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonParallaxLeft = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonParallaxRight = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonフルスクリーン = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonAbout = new System.Windows.Forms.ToolStripButton();
      this.openFileDialogMPO = new System.Windows.Forms.OpenFileDialog();
      this.statusStrip.SuspendLayout();
      this.panelPhotos.SuspendLayout();
      this.contextMenuStrip.SuspendLayout();
      this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
      this.toolStripContainer.ContentPanel.SuspendLayout();
      this.toolStripContainer.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // statusStrip
      // 
      this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel画像サイズ,
            this.toolStripSplitButtonスプリット,
            this.toolStripSplitButton左右});
      this.statusStrip.Location = new System.Drawing.Point(0, 0);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(527, 22);
      this.statusStrip.TabIndex = 0;
      this.statusStrip.Text = "statusStrip1";
      // 
      // toolStripStatusLabel画像サイズ
      // 
      this.toolStripStatusLabel画像サイズ.Margin = new System.Windows.Forms.Padding(0, 3, 10, 2);
      this.toolStripStatusLabel画像サイズ.Name = "toolStripStatusLabel画像サイズ";
      this.toolStripStatusLabel画像サイズ.Size = new System.Drawing.Size(60, 17);
      this.toolStripStatusLabel画像サイズ.Text = "画像サイズ";
      // 
      // toolStripSplitButtonスプリット
      // 
      this.toolStripSplitButtonスプリット.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripSplitButtonスプリット.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lineByLineToolStripMenuItem,
            this.sideBySideToolStripMenuItem,
            this.stereoScopeToolStripMenuItem,
            this.parallelledToolStripMenuItem,
            this.onlyLeftToolStripMenuItem,
            this.onlyRightToolStripMenuItem});
      this.toolStripSplitButtonスプリット.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonスプリット.Image")));
      this.toolStripSplitButtonスプリット.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripSplitButtonスプリット.Margin = new System.Windows.Forms.Padding(0, 2, 10, 0);
      this.toolStripSplitButtonスプリット.Name = "toolStripSplitButtonスプリット";
      this.toolStripSplitButtonスプリット.Size = new System.Drawing.Size(71, 20);
      this.toolStripSplitButtonスプリット.Text = "表示形態";
      this.toolStripSplitButtonスプリット.Click += new System.EventHandler(this.toolStripSplitButtonスプリット_Click);
      // 
      // lineByLineToolStripMenuItem
      // 
      this.lineByLineToolStripMenuItem.Name = "lineByLineToolStripMenuItem";
      this.lineByLineToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.lineByLineToolStripMenuItem.Text = "Line By Line";
      this.lineByLineToolStripMenuItem.Click += new System.EventHandler(this.lineByLineToolStripMenuItem_Click);
      // 
      // sideBySideToolStripMenuItem
      // 
      this.sideBySideToolStripMenuItem.Name = "sideBySideToolStripMenuItem";
      this.sideBySideToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.sideBySideToolStripMenuItem.Text = "Side By Side";
      this.sideBySideToolStripMenuItem.Click += new System.EventHandler(this.sideBySideToolStripMenuItem_Click);
      // 
      // stereoScopeToolStripMenuItem
      // 
      this.stereoScopeToolStripMenuItem.Name = "stereoScopeToolStripMenuItem";
      this.stereoScopeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.stereoScopeToolStripMenuItem.Text = "Stereo Scope";
      this.stereoScopeToolStripMenuItem.Click += new System.EventHandler(this.stereoScopeToolStripMenuItem_Click);
      // 
      // parallelledToolStripMenuItem
      // 
      this.parallelledToolStripMenuItem.Name = "parallelledToolStripMenuItem";
      this.parallelledToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.parallelledToolStripMenuItem.Text = "Parallelled";
      this.parallelledToolStripMenuItem.Click += new System.EventHandler(this.parallelledToolStripMenuItem_Click);
      // 
      // onlyLeftToolStripMenuItem
      // 
      this.onlyLeftToolStripMenuItem.Name = "onlyLeftToolStripMenuItem";
      this.onlyLeftToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.onlyLeftToolStripMenuItem.Text = "Only Left";
      this.onlyLeftToolStripMenuItem.Click += new System.EventHandler(this.onlyLeftToolStripMenuItem_Click);
      // 
      // onlyRightToolStripMenuItem
      // 
      this.onlyRightToolStripMenuItem.Name = "onlyRightToolStripMenuItem";
      this.onlyRightToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
      this.onlyRightToolStripMenuItem.Text = "Only Right";
      this.onlyRightToolStripMenuItem.Click += new System.EventHandler(this.onlyRightToolStripMenuItem_Click);
      // 
      // toolStripSplitButton左右
      // 
      this.toolStripSplitButton左右.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripSplitButton左右.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.モード1ToolStripMenuItem,
            this.モード2ToolStripMenuItem});
      this.toolStripSplitButton左右.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton左右.Image")));
      this.toolStripSplitButton左右.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripSplitButton左右.Name = "toolStripSplitButton左右";
      this.toolStripSplitButton左右.Size = new System.Drawing.Size(47, 20);
      this.toolStripSplitButton左右.Text = "左右";
      this.toolStripSplitButton左右.Click += new System.EventHandler(this.toolStripSplitButton左右_Click);
      // 
      // モード1ToolStripMenuItem
      // 
      this.モード1ToolStripMenuItem.Name = "モード1ToolStripMenuItem";
      this.モード1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
      this.モード1ToolStripMenuItem.Text = "L -> R";
      this.モード1ToolStripMenuItem.Click += new System.EventHandler(this.モード1ToolStripMenuItem_Click);
      // 
      // モード2ToolStripMenuItem
      // 
      this.モード2ToolStripMenuItem.Name = "モード2ToolStripMenuItem";
      this.モード2ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
      this.モード2ToolStripMenuItem.Text = "R -> L";
      this.モード2ToolStripMenuItem.Click += new System.EventHandler(this.モード2ToolStripMenuItem_Click);
      // 
      // panelPhotos
      // 
      this.panelPhotos.AutoScroll = true;
      this.panelPhotos.Controls.Add(this.mpoBox);
      this.panelPhotos.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelPhotos.Location = new System.Drawing.Point(0, 0);
      this.panelPhotos.Name = "panelPhotos";
      this.panelPhotos.Size = new System.Drawing.Size(527, 229);
      this.panelPhotos.TabIndex = 1;
      this.panelPhotos.Scroll += new System.Windows.Forms.ScrollEventHandler(this.panelPhotos_Scroll);
      // 
      // mpoBox
      // 
      this.mpoBox.AutoScroll = true;
      this.mpoBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.mpoBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mpoBox.IsDrawable = true;
      this.mpoBox.Location = new System.Drawing.Point(0, 0);
      this.mpoBox.LrMode = mpoView.MPObox.左右モード.正方向;
      this.mpoBox.MPOpath = null;
      this.mpoBox.Name = "mpoBox";
      this.mpoBox.Parallax = null;
      this.mpoBox.Size = new System.Drawing.Size(527, 229);
      this.mpoBox.SplitMode = mpoView.MPObox.スプリットモード.StereoScope;
      this.mpoBox.TabIndex = 2;
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveImageAsToolStripMenuItem,
            this.saveAsToolStripMenuItemSaveAs});
      this.contextMenuStrip.Name = "contextMenuStrip";
      this.contextMenuStrip.Size = new System.Drawing.Size(68, 48);
      this.contextMenuStrip.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
      // 
      // saveImageAsToolStripMenuItem
      // 
      this.saveImageAsToolStripMenuItem.Name = "saveImageAsToolStripMenuItem";
      this.saveImageAsToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
      // 
      // saveAsToolStripMenuItemSaveAs
      // 
      this.saveAsToolStripMenuItemSaveAs.Name = "saveAsToolStripMenuItemSaveAs";
      this.saveAsToolStripMenuItemSaveAs.Size = new System.Drawing.Size(67, 22);
      // 
      // saveFileDialogPNG
      // 
      this.saveFileDialogPNG.DefaultExt = "jpg";
      this.saveFileDialogPNG.Filter = "PNG Image|*.png|JPEG Image|*.jpg;*.jpeg|All Files|*.*";
      this.saveFileDialogPNG.Title = "Save Separated As";
      // 
      // saveFileDialogImage
      // 
      this.saveFileDialogImage.DefaultExt = "jpg";
      this.saveFileDialogImage.Filter = "JPEG Image|*.jpg;*.jpeg|PNG|*.png|BMP|*.bmp|TIFF|*.tif;*.tiff|All Files|*.*";
      this.saveFileDialogImage.Title = "Save Image As";
      // 
      // toolStripContainer
      // 
      // 
      // toolStripContainer.BottomToolStripPanel
      // 
      this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
      // 
      // toolStripContainer.ContentPanel
      // 
      this.toolStripContainer.ContentPanel.Controls.Add(this.panelPhotos);
      this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(527, 229);
      this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer.Name = "toolStripContainer";
      this.toolStripContainer.Size = new System.Drawing.Size(527, 276);
      this.toolStripContainer.TabIndex = 2;
      this.toolStripContainer.Text = "toolStripContainer1";
      // 
      // toolStripContainer.TopToolStripPanel
      // 
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
      // 
      // toolStrip
      // 
      this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton開く,
            this.toolStripButton保存,
            this.toolStripSeparator1,
            this.toolStripButton前画像,
            this.toolStripTextBoxファイル数,
            this.toolStripButton次画像,
            this.toolStripSeparator3,
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomOut,
            this.toolStripButtonZoomDisable,
            this.toolStripSeparator4,
            this.toolStripButtonParallaxLeft,
            this.toolStripButtonParallaxRight,
            this.toolStripSeparator2,
            this.toolStripButtonフルスクリーン,
            this.toolStripButtonHelp});
      this.toolStrip.Location = new System.Drawing.Point(3, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new System.Drawing.Size(423, 25);
      this.toolStrip.TabIndex = 0;
      // 
      // toolStripButton開く
      // 
      this.toolStripButton開く.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton開く.Image = global::mpoView.Properties.Resources.folder;
      this.toolStripButton開く.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton開く.Name = "toolStripButton開く";
      this.toolStripButton開く.Size = new System.Drawing.Size(23, 22);
      this.toolStripButton開く.Text = "Open File...";
      this.toolStripButton開く.Click += new System.EventHandler(this.toolStripButton開く_Click);
      // 
      // toolStripButton保存
      // 
      this.toolStripButton保存.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton保存.Image = global::mpoView.Properties.Resources.Save;
      this.toolStripButton保存.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton保存.Name = "toolStripButton保存";
      this.toolStripButton保存.Size = new System.Drawing.Size(23, 22);
      this.toolStripButton保存.Text = "Save As";
      this.toolStripButton保存.Click += new System.EventHandler(this.toolStripButton保存_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButton前画像
      // 
      this.toolStripButton前画像.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton前画像.Image = global::mpoView.Properties.Resources.Playback;
      this.toolStripButton前画像.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton前画像.Name = "toolStripButton前画像";
      this.toolStripButton前画像.Size = new System.Drawing.Size(23, 22);
      this.toolStripButton前画像.Text = "Prev";
      this.toolStripButton前画像.Click += new System.EventHandler(this.toolStripButton前画像_Click);
      // 
      // toolStripTextBoxファイル数
      // 
      this.toolStripTextBoxファイル数.AcceptsReturn = true;
      this.toolStripTextBoxファイル数.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.toolStripTextBoxファイル数.Name = "toolStripTextBoxファイル数";
      this.toolStripTextBoxファイル数.Size = new System.Drawing.Size(80, 25);
      this.toolStripTextBoxファイル数.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.toolStripTextBoxファイル数.Enter += new System.EventHandler(this.toolStripTextBoxファイル数_Enter);
      this.toolStripTextBoxファイル数.Leave += new System.EventHandler(this.toolStripTextBoxファイル数_Leave);
      this.toolStripTextBoxファイル数.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBoxファイル数_KeyDown);
      this.toolStripTextBoxファイル数.Validating += new System.ComponentModel.CancelEventHandler(this.toolStripTextBoxファイル数_Validating);
      this.toolStripTextBoxファイル数.Validated += new System.EventHandler(this.toolStripTextBoxファイル数_Validated);
      // 
      // toolStripButton次画像
      // 
      this.toolStripButton次画像.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton次画像.Image = global::mpoView.Properties.Resources.Play;
      this.toolStripButton次画像.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton次画像.Name = "toolStripButton次画像";
      this.toolStripButton次画像.Size = new System.Drawing.Size(23, 22);
      this.toolStripButton次画像.Text = "Next";
      this.toolStripButton次画像.Click += new System.EventHandler(this.toolStripButton次画像_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonZoomIn
      // 
      this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonZoomIn.Image = global::mpoView.Properties.Resources.ZoomIn;
      this.toolStripButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
      this.toolStripButtonZoomIn.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonZoomIn.Text = "Zoom In";
      this.toolStripButtonZoomIn.Click += new System.EventHandler(this.toolStripButtonZoomIn_Click);
      // 
      // toolStripButtonZoomOut
      // 
      this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonZoomOut.Image = global::mpoView.Properties.Resources.ZoomOut;
      this.toolStripButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
      this.toolStripButtonZoomOut.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonZoomOut.Text = "Zoom Out";
      this.toolStripButtonZoomOut.Click += new System.EventHandler(this.toolStripButtonZoomOut_Click);
      // 
      // toolStripButtonZoomDisable
      // 
      this.toolStripButtonZoomDisable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonZoomDisable.Image = global::mpoView.Properties.Resources.ZoomDisable;
      this.toolStripButtonZoomDisable.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonZoomDisable.Name = "toolStripButtonZoomDisable";
      this.toolStripButtonZoomDisable.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonZoomDisable.Text = "Full Scale";
      this.toolStripButtonZoomDisable.Click += new System.EventHandler(this.toolStripButtonZoomDisable_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonParallaxLeft
      // 
      this.toolStripButtonParallaxLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonParallaxLeft.Image = global::mpoView.Properties.Resources.LeftEye;
      this.toolStripButtonParallaxLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonParallaxLeft.Name = "toolStripButtonParallaxLeft";
      this.toolStripButtonParallaxLeft.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonParallaxLeft.Text = "Shift Parallax Left";
      this.toolStripButtonParallaxLeft.Click += new System.EventHandler(this.toolStripButtonParallaxLeft_Click);
      // 
      // toolStripButtonParallaxRight
      // 
      this.toolStripButtonParallaxRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonParallaxRight.Image = global::mpoView.Properties.Resources.RightEye;
      this.toolStripButtonParallaxRight.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonParallaxRight.Name = "toolStripButtonParallaxRight";
      this.toolStripButtonParallaxRight.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonParallaxRight.Text = "Shift Parallax Right";
      this.toolStripButtonParallaxRight.Click += new System.EventHandler(this.toolStripButtonParallaxRight_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // toolStripButtonフルスクリーン
      // 
      this.toolStripButtonフルスクリーン.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonフルスクリーン.Image = global::mpoView.Properties.Resources.Expand;
      this.toolStripButtonフルスクリーン.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonフルスクリーン.Name = "toolStripButtonフルスクリーン";
      this.toolStripButtonフルスクリーン.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonフルスクリーン.Text = "Toggle full and window";
      this.toolStripButtonフルスクリーン.Click += new System.EventHandler(this.toolStripButtonフルスクリーン_Click);
      // 
      // toolStripButtonHelp
      // 
      this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonHelp.Image = global::mpoView.Properties.Resources.help;
      this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButtonHelp.Name = "toolStripButtonHelp";
      this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
      this.toolStripButtonHelp.Text = "About...";
      this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
      // 
      // toolStripButtonAbout
      // 
      this.toolStripButtonAbout.Name = "toolStripButtonAbout";
      this.toolStripButtonAbout.Size = new System.Drawing.Size(23, 23);
      // 
      // openFileDialogMPO
      // 
      this.openFileDialogMPO.DefaultExt = "mpo";
      this.openFileDialogMPO.FileName = "openFileDialogMPO";
      this.openFileDialogMPO.Filter = "MPO File|*.mpo|Any Files|*.*";
      // 
      // FormPhotoView
      // 
      this.AllowDrop = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(527, 276);
      this.Controls.Add(this.toolStripContainer);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Name = "FormPhotoView";
      this.Text = "MuPPon";
      this.Activated += new System.EventHandler(this.FormPhotoView_Activated);
      this.Deactivate += new System.EventHandler(this.FormPhotoView_Deactivate);
      this.Load += new System.EventHandler(this.FormPhotoView_Load);
      this.LocationChanged += new System.EventHandler(this.FormPhotoView_LocationChanged);
      this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormPhotoView_DragDrop);
      this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormPhotoView_DragEnter);
      this.DragLeave += new System.EventHandler(this.FormPhotoView_DragLeave);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPhotoView_KeyDown);
      this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.FormPhotoView_PreviewKeyDown);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.panelPhotos.ResumeLayout(false);
      this.contextMenuStrip.ResumeLayout(false);
      this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.BottomToolStripPanel.PerformLayout();
      this.toolStripContainer.ContentPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.PerformLayout();
      this.toolStripContainer.ResumeLayout(false);
      this.toolStripContainer.PerformLayout();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);

		}
		#endregion
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.Panel panelPhotos;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel画像サイズ;
    private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonスプリット;
    private System.Windows.Forms.ToolStripMenuItem lineByLineToolStripMenuItem;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItemSaveAs;
    private System.Windows.Forms.SaveFileDialog saveFileDialogPNG;
    private System.Windows.Forms.ToolStripMenuItem saveImageAsToolStripMenuItem;
    private System.Windows.Forms.SaveFileDialog saveFileDialogImage;
    private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton左右;
    private System.Windows.Forms.ToolStripMenuItem モード1ToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem モード2ToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem stereoScopeToolStripMenuItem;
    private System.Windows.Forms.ToolStripContainer toolStripContainer;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton toolStripButton開く;
    private System.Windows.Forms.ToolStripButton toolStripButton保存;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton toolStripButton前画像;
    private System.Windows.Forms.ToolStripTextBox toolStripTextBoxファイル数;
    private System.Windows.Forms.ToolStripButton toolStripButton次画像;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton toolStripButtonフルスクリーン;
    private System.Windows.Forms.OpenFileDialog openFileDialogMPO;
    private mpoView.MPObox mpoBox;
    private System.Windows.Forms.ToolStripButton toolStripButtonAbout;
    private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton toolStripButtonZoomIn;
    private System.Windows.Forms.ToolStripButton toolStripButtonZoomOut;
    private System.Windows.Forms.ToolStripButton toolStripButtonZoomDisable;
    private System.Windows.Forms.ToolStripMenuItem onlyLeftToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem onlyRightToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem sideBySideToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem parallelledToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripButton toolStripButtonParallaxLeft;
    private System.Windows.Forms.ToolStripButton toolStripButtonParallaxRight;
    public static readonly string REGKEY = @"Software\Zalmeto Factory Co.\MuPPon";
    public static readonly string REGVAL = "NoAssociateExt";
	}
}
