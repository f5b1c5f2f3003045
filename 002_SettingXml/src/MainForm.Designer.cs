namespace SettingXml {
    partial class MainForm {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && ( components != null )) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources
                = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.menu_Save = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_import = new System.Windows.Forms.ToolStripButton();
            this.menu_export = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_WorkingFolder = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_Help = new System.Windows.Forms.ToolStripButton();
            this.deleteSettingMenu = new System.Windows.Forms.Button();
            this.addSettingMenu = new System.Windows.Forms.Button();
            this.selectComboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.control_Tab_Base1 = new SettingXml.Control.Control_Tab_Base();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.control_Tab_FontSetting1 = new SettingXml.Control.Control_Tab_FontSetting();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.control_Tab_ImageSetting1 = new SettingXml.Control.Control_Tab_ImageSetting();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbDefaultName = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Save,
            this.toolStripSeparator3,
            this.menu_import,
            this.menu_export,
            this.toolStripSeparator4,
            this.menu_WorkingFolder,
            this.toolStripSeparator5,
            this.menu_Help});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(406, 73);
            this.toolStrip1.TabIndex = 12;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // menu_Save
            // 
            this.menu_Save.AutoSize = false;
            this.menu_Save.Image = ((System.Drawing.Image)(resources.GetObject("menu_Save.Image")));
            this.menu_Save.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menu_Save.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menu_Save.Name = "menu_Save";
            this.menu_Save.Size = new System.Drawing.Size(70, 70);
            this.menu_Save.Text = "保存";
            this.menu_Save.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menu_Save.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menu_Save.ToolTipText = "現在の設定を保存します。";
            this.menu_Save.Click += new System.EventHandler(this.menu_Save_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 73);
            // 
            // menu_import
            // 
            this.menu_import.AutoSize = false;
            this.menu_import.Image = ((System.Drawing.Image)(resources.GetObject("menu_import.Image")));
            this.menu_import.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menu_import.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menu_import.Name = "menu_import";
            this.menu_import.Size = new System.Drawing.Size(70, 70);
            this.menu_import.Text = "インポート";
            this.menu_import.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menu_import.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menu_import.ToolTipText = "設定を読み込みます。\r\n他の人が作成した設定を取り込む場合に使用します。";
            this.menu_import.Click += new System.EventHandler(this.menu_import_Click);
            // 
            // menu_export
            // 
            this.menu_export.AutoSize = false;
            this.menu_export.Image = ((System.Drawing.Image)(resources.GetObject("menu_export.Image")));
            this.menu_export.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menu_export.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menu_export.Name = "menu_export";
            this.menu_export.Size = new System.Drawing.Size(80, 70);
            this.menu_export.Text = "エクスポート";
            this.menu_export.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menu_export.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menu_export.ToolTipText = "現在の設定を出力します。\r\n他の人に設定を配布する場合に使用します。";
            this.menu_export.Click += new System.EventHandler(this.menu_export_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 73);
            // 
            // menu_WorkingFolder
            // 
            this.menu_WorkingFolder.AutoSize = false;
            this.menu_WorkingFolder.Image = ((System.Drawing.Image)(resources.GetObject("menu_WorkingFolder.Image")));
            this.menu_WorkingFolder.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menu_WorkingFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menu_WorkingFolder.Name = "menu_WorkingFolder";
            this.menu_WorkingFolder.Size = new System.Drawing.Size(80, 70);
            this.menu_WorkingFolder.Text = "作業フォルダ";
            this.menu_WorkingFolder.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menu_WorkingFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menu_WorkingFolder.ToolTipText = "本ソフトが一時的に使用する作業フォルダを指定します。\r\n書き込みができるフォルダを指定してください。\r\nこのフォルダに比較結果ファイルが保存されます。";
            this.menu_WorkingFolder.Click += new System.EventHandler(this.menu_WorkingFolder_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 73);
            // 
            // menu_Help
            // 
            this.menu_Help.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.menu_Help.AutoSize = false;
            this.menu_Help.Image = ((System.Drawing.Image)(resources.GetObject("menu_Help.Image")));
            this.menu_Help.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.menu_Help.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menu_Help.Name = "menu_Help";
            this.menu_Help.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.menu_Help.Size = new System.Drawing.Size(70, 70);
            this.menu_Help.Text = "ヘルプ";
            this.menu_Help.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.menu_Help.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.menu_Help.ToolTipText = "マニュアルを表示します。";
            this.menu_Help.Click += new System.EventHandler(this.menu_Help_Click);
            // 
            // deleteSettingMenu
            // 
            this.deleteSettingMenu.Enabled = false;
            this.deleteSettingMenu.Location = new System.Drawing.Point(320, 81);
            this.deleteSettingMenu.Name = "deleteSettingMenu";
            this.deleteSettingMenu.Size = new System.Drawing.Size(42, 23);
            this.deleteSettingMenu.TabIndex = 3;
            this.deleteSettingMenu.Text = "削除";
            this.deleteSettingMenu.UseVisualStyleBackColor = true;
            this.deleteSettingMenu.Click += new System.EventHandler(this.deleteSettingMenu_Click);
            // 
            // addSettingMenu
            // 
            this.addSettingMenu.Location = new System.Drawing.Point(272, 81);
            this.addSettingMenu.Name = "addSettingMenu";
            this.addSettingMenu.Size = new System.Drawing.Size(42, 23);
            this.addSettingMenu.TabIndex = 2;
            this.addSettingMenu.Text = "追加";
            this.addSettingMenu.UseVisualStyleBackColor = true;
            this.addSettingMenu.Click += new System.EventHandler(this.addSettingMenu_Click);
            // 
            // selectComboBox
            // 
            this.selectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectComboBox.FormattingEnabled = true;
            this.selectComboBox.Location = new System.Drawing.Point(118, 83);
            this.selectComboBox.Name = "selectComboBox";
            this.selectComboBox.Size = new System.Drawing.Size(138, 20);
            this.selectComboBox.TabIndex = 1;
            this.selectComboBox.SelectedIndexChanged += new System.EventHandler(this.selectComboBox_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(45, 86);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(63, 12);
            this.label6.TabIndex = 16;
            this.label6.Text = "設定の選択";
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPage3);
            this.tabControl.Location = new System.Drawing.Point(0, 112);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(406, 348);
            this.tabControl.TabIndex = 4;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.control_Tab_Base1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(398, 322);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "基本設定";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // control_Tab_Base1
            // 
            this.control_Tab_Base1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.control_Tab_Base1.Location = new System.Drawing.Point(3, 3);
            this.control_Tab_Base1.Name = "control_Tab_Base1";
            this.control_Tab_Base1.Size = new System.Drawing.Size(392, 316);
            this.control_Tab_Base1.TabIndex = 5;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.control_Tab_FontSetting1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(398, 322);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "文字の差分";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // control_Tab_FontSetting1
            // 
            this.control_Tab_FontSetting1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.control_Tab_FontSetting1.Location = new System.Drawing.Point(3, 3);
            this.control_Tab_FontSetting1.Name = "control_Tab_FontSetting1";
            this.control_Tab_FontSetting1.Size = new System.Drawing.Size(392, 316);
            this.control_Tab_FontSetting1.TabIndex = 6;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.control_Tab_ImageSetting1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(398, 322);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "画像の差分";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // control_Tab_ImageSetting1
            // 
            this.control_Tab_ImageSetting1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.control_Tab_ImageSetting1.Location = new System.Drawing.Point(3, 3);
            this.control_Tab_ImageSetting1.Name = "control_Tab_ImageSetting1";
            this.control_Tab_ImageSetting1.Size = new System.Drawing.Size(392, 316);
            this.control_Tab_ImageSetting1.TabIndex = 7;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbDefaultName,
            this.lbVersion});
            this.statusStrip1.Location = new System.Drawing.Point(0, 461);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(406, 23);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 18;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lbDefaultName
            // 
            this.lbDefaultName.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.lbDefaultName.Name = "lbDefaultName";
            this.lbDefaultName.Size = new System.Drawing.Size(311, 18);
            this.lbDefaultName.Spring = true;
            this.lbDefaultName.Text = "デフォルトの設定：デフォルト";
            this.lbDefaultName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbVersion
            // 
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lbVersion.Size = new System.Drawing.Size(80, 18);
            this.lbVersion.Text = "バージョン：";
            this.lbVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 484);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.deleteSettingMenu);
            this.Controls.Add(this.addSettingMenu);
            this.Controls.Add(this.selectComboBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "設定ツール - 新旧文書 PowerPoint版";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton menu_Save;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton menu_import;
        private System.Windows.Forms.ToolStripButton menu_export;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton menu_WorkingFolder;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton menu_Help;
        private System.Windows.Forms.Button deleteSettingMenu;
        private System.Windows.Forms.Button addSettingMenu;
        private System.Windows.Forms.ComboBox selectComboBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private Control.Control_Tab_Base control_Tab_Base1;
        private Control.Control_Tab_FontSetting control_Tab_FontSetting1;
        private Control.Control_Tab_ImageSetting control_Tab_ImageSetting1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lbDefaultName;
        private System.Windows.Forms.ToolStripStatusLabel lbVersion;
    }
}
