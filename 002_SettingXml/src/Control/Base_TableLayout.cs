/*
 * Shows and stores which side of the comparison result holds the new document, using a pair of
 * radio buttons. ReadColumnData selects exactly one button from the loaded setting. IsOk always
 * passes. SaveSettingXml writes the choice back as a Column element.
 */
using System.Windows.Forms;
using PPTCompareDLL.Settings;
using static PPTCompareDLL.Settings.Setting;
using System.Xml;

namespace SettingXml.Control
{
	public class Base_TableLayout : UserControl, IXmlControl
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox group_Table;
		private Label label26;
		private RadioButton radio_LeftOld;
		private RadioButton radio_LeftNew;
		private PictureBox pictureBox2;
		private PictureBox pictureBox1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Base_TableLayout));
			this.group_Table = new System.Windows.Forms.GroupBox();
			this.label26 = new System.Windows.Forms.Label();
			this.radio_LeftOld = new System.Windows.Forms.RadioButton();
			this.radio_LeftNew = new System.Windows.Forms.RadioButton();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.group_Table.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// group_Table
			// 
			this.group_Table.Controls.Add(this.label26);
			this.group_Table.Controls.Add(this.radio_LeftOld);
			this.group_Table.Controls.Add(this.radio_LeftNew);
			this.group_Table.Controls.Add(this.pictureBox2);
			this.group_Table.Controls.Add(this.pictureBox1);
			this.group_Table.Location = new System.Drawing.Point(3, 2);
			this.group_Table.Name = "group_Table";
			this.group_Table.Size = new System.Drawing.Size(379, 122);
			this.group_Table.TabIndex = 23;
			this.group_Table.TabStop = false;
			this.group_Table.Text = "比較結果のレイアウト";
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Location = new System.Drawing.Point(6, 24);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(116, 24);
			this.label26.TabIndex = 3;
			this.label26.Text = "比較結果の列の並びを\r\n指定します。";
			// 
			// radio_LeftOld
			// 
			this.radio_LeftOld.AutoSize = true;
			this.radio_LeftOld.Location = new System.Drawing.Point(136, 67);
			this.radio_LeftOld.Name = "radio_LeftOld";
			this.radio_LeftOld.Size = new System.Drawing.Size(165, 16);
			this.radio_LeftOld.TabIndex = 2;
			this.radio_LeftOld.TabStop = true;
			this.radio_LeftOld.Text = "左から旧文書、新文書の並び";
			this.radio_LeftOld.UseVisualStyleBackColor = true;
			// 
			// radio_LeftNew
			// 
			this.radio_LeftNew.AutoSize = true;
			this.radio_LeftNew.Location = new System.Drawing.Point(136, 13);
			this.radio_LeftNew.Name = "radio_LeftNew";
			this.radio_LeftNew.Size = new System.Drawing.Size(165, 16);
			this.radio_LeftNew.TabIndex = 1;
			this.radio_LeftNew.TabStop = true;
			this.radio_LeftNew.Text = "左から新文書、旧文書の並び";
			this.radio_LeftNew.UseVisualStyleBackColor = true;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(152, 89);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(215, 26);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox2.TabIndex = 1;
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(152, 35);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(215, 26);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// Base_TableLayout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group_Table);
			this.Name = "Base_TableLayout";
			this.Size = new System.Drawing.Size(385, 127);
			this.group_Table.ResumeLayout(false);
			this.group_Table.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Base_TableLayout()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 設定データの読み込み
		/// </summary>
		/// <param name="settingData"></param>
		public void ReadColumnData(Setting.DataReader settingData)
		{
			// Both buttons are set explicitly, so after a load exactly one is selected whatever
			// was checked before.
			if (settingData.IsNewColumnLeft)
			{
				this.radio_LeftNew.Checked = true;
				this.radio_LeftOld.Checked = false;
			}
			else
			{
				this.radio_LeftNew.Checked = false;
				this.radio_LeftOld.Checked = true;
			}
		}

		/// <summary>
		/// 値の正当性をチェック
		/// </summary>
		/// <param name="message"></param>
		/// <returns>有効：true</returns>
		public bool IsOk(out string message)
		{
			message = "";

			return true;
		}

		/// <summary>
		/// 設定値の保存
		/// </summary>
		/// <param name="settingDataElem"></param>
		public void SaveSettingXml(XmlElement settingDataElem)
		{
			// A new Column child is appended on every call, so saving twice into the same element
			// leaves two Column elements. If neither button is checked, as before any read, "0" is
			// written.
			XmlElement elem = settingDataElem.AppendChild(settingDataElem.OwnerDocument.CreateElement("Column")) as XmlElement;
			if (this.radio_LeftNew.Checked)
				elem.SetAttribute("IsNewColumnLeft", "1");
			else
				elem.SetAttribute("IsNewColumnLeft", "0");
		}
	}
}
