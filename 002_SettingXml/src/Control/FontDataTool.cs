/*
 * Edits one text style used to mark differences: font family, size, bold, italic, underline, an
 * optional colour and the marker text. A static constructor builds the font list once, and every
 * instance fills its drop-down from it. ReadSettingData_FontDataTool loads a stored style into the
 * controls, IsOk rejects empty marker text, and SaveSettingXml appends one child element per value
 * to a Style element. The colour check box is inverted: checked means no colour is used. Reading,
 * saving and the panel visibility all follow that meaning.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using PPTCompareDLL.Settings;
using SettingXml.Properties;
using static PPTCompareDLL.Settings.Setting;

namespace SettingXml.Control
{
	public class FontDataTool : UserControl, IXmlControl
	{
		/// <summary>
		/// Windows搭載のフォント名
		/// </summary>
		private static string[] _arrFont;

		private System.ComponentModel.IContainer components = null;
		private Panel fontColor_panel;
		private Button fontColorCange_button;
		private TextBox showText_textBox;
		private Label text_label;
		private CheckBox isFontColor_check;
		private Label pt_label;
		private Label fontColor_label;
		private NumericUpDown fontSize_UpDown;
		private Label size_label;
		private ComboBox fontType_comboBox;
		private Label fontName_label;
		private CheckBox underLine_check;
		private CheckBox italic_check;
		private CheckBox bold_check;

		static FontDataTool()
		{
			// インストールフォント一覧を取得
			InstalledFontCollection fonts = new InstalledFontCollection();
			FontFamily[] ffs = fonts.Families;

			// 太字、斜体、下線がインストールされているフォント一覧を取得する
			List<string> arrFont = new List<string>();
			arrFont.Add("指定しない");
			for (int i = 0; i < ffs.Length; i++)
			{
				// A family is kept only if the combined bold, italic and underline style is
				// available. Families lacking that combination never appear in the list.
				if (ffs[i].IsStyleAvailable(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline))    // 太字、斜体、下線が入っているとき
					arrFont.Add(ffs[i].Name);
			}
			_arrFont = arrFont.ToArray();
		}

		public FontDataTool()
		{
			InitializeComponent();

			// Items are added in array order, so item i is _arrFont[i]; the read method relies on
			// this when it picks SelectedIndex.
			foreach (string font in _arrFont)
				this.fontType_comboBox.Items.Add(font);

		}

		/// <summary>
		/// ファイルから設定を読み込み
		/// </summary>
		/// <param name="data"></param>
		public void ReadSettingData_FontDataTool(Setting.FontSetting data)
		{
			// The stored size must lie between the up-down's Minimum and Maximum, or setting Value
			// throws.
			this.fontSize_UpDown.Value = (decimal)data.FontSize;
			this.bold_check.Checked = data.IsBold;
			this.italic_check.Checked = data.IsItalic;
			this.underLine_check.Checked = data.IsUnderline;
			this.showText_textBox.Text = data.Text;
			// The box means "no colour", so it holds the negation of IsUseFontColor. Its
			// CheckedChanged handler then hides or shows the colour panel and button.
			this.isFontColor_check.Checked = !data.IsUseFontColor;
			this.fontColor_panel.BackColor = data.FontColor;

			// Falls back to index 0, the not-specified entry, when the stored name is not in the
			// list. The match is exact and case-sensitive.
			this.fontType_comboBox.SelectedIndex = 0;
			for (int i = 0; i < _arrFont.Length; i++)
			{
				if (_arrFont[i] == data.FontName)
				{
					this.fontType_comboBox.SelectedIndex = i;
					break;
				}
			}
		}
		#region コントロールイベント
		/// <summary>
		/// 文字色を指定しない場合は色を無効に変更
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void isFontColor_check_CheckedChanged(object sender, EventArgs e)
		{
			this.fontColor_panel.Visible = !this.isFontColor_check.Checked;
			this.fontColorCange_button.Enabled = !this.isFontColor_check.Checked;
		}

		private void FontDataTool_Load(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// フォントの色を選択
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void fontColorCange_button_Click_1(object sender, EventArgs e)
		{
			// Cancelling the dialog leaves the panel colour, and so the saved colour, unchanged.
			ColorDialog cd = new ColorDialog();

			DialogResult result = cd.ShowDialog();

			if (result == DialogResult.OK)
			{
				this.fontColor_panel.BackColor = cd.Color;
			}
		}

		#endregion
		/// <summary>
		/// 入力値チェック
		/// </summary>
		/// <param name="message">エラーの場合のメッセージ</param>
		/// <returns>チェック結果</returns>
		public bool IsOk(out string message)
		{
			message = "";

			// フォント設定フォーム
			if (String.IsNullOrEmpty(this.showText_textBox.Text))
			{
				message = Resources.ErrorIsEmptyShowText;
				this.showText_textBox.Select();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Setting.xmlのStyleに入力値を追加
		/// </summary>
		/// <param name="styleDataElem">Setting.xmlのStyle要素</param>
		public void SaveSettingXml(XmlElement styleDataElem)
		{
			// フォントタイプの保存
			XmlNode fontName = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("FontName"));
			// The drop-down text is written, so when index 0 is selected the not-specified label
			// itself becomes the FontName value.
			fontName.InnerText = this.fontType_comboBox.Text;

			// フォントサイズの保存
			XmlNode fontSize = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("FontSize"));
			// Rounds to one decimal with halves away from zero, so a value of 10.25 is saved as
			// "10.3".
			fontSize.InnerText = Math.Round(this.fontSize_UpDown.Value, 1, MidpointRounding.AwayFromZero).ToString();

			// 太字フラグの保存
			XmlNode isBold = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("IsBold"));
			if (this.bold_check.Checked)
				isBold.InnerText = "1";
			else
				isBold.InnerText = "0";

			// 斜体フラグの保存
			XmlNode isItalic = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("IsItalic"));
			if (this.italic_check.Checked)
				isItalic.InnerText = "1";
			else
				isItalic.InnerText = "0";

			// 下線フラグの保存
			XmlNode isUnderline = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("IsUnderline"));
			if (this.underLine_check.Checked)
				isUnderline.InnerText = "1";
			else
				isUnderline.InnerText = "0";

			// 文字色の保存
			XmlElement fontColor = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("FontColor")) as XmlElement;
			// isUse is "0" when the no-colour box is checked. The panel colour is still written
			// either way.
			if (this.isFontColor_check.Checked)
				fontColor.SetAttribute("isUse", "0");
			else
				fontColor.SetAttribute("isUse", "1");
			// ToArgb packs AARRGGBB. For an opaque colour the hex string has eight digits, so
			// dropping the first two removes alpha: red 0xFFFF0000 gives "ffff0000", then
			// "ff0000".
			string tmp = Convert.ToString(this.fontColor_panel.BackColor.ToArgb(), 16);
			fontColor.InnerText = tmp.Substring(2);
			
			// 表示文字の保存
			XmlNode showText = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("Text"));
			showText.InnerText = this.showText_textBox.Text;
		}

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
			this.fontColor_panel = new System.Windows.Forms.Panel();
			this.fontColorCange_button = new System.Windows.Forms.Button();
			this.showText_textBox = new System.Windows.Forms.TextBox();
			this.text_label = new System.Windows.Forms.Label();
			this.isFontColor_check = new System.Windows.Forms.CheckBox();
			this.pt_label = new System.Windows.Forms.Label();
			this.fontColor_label = new System.Windows.Forms.Label();
			this.fontSize_UpDown = new System.Windows.Forms.NumericUpDown();
			this.size_label = new System.Windows.Forms.Label();
			this.fontType_comboBox = new System.Windows.Forms.ComboBox();
			this.fontName_label = new System.Windows.Forms.Label();
			this.underLine_check = new System.Windows.Forms.CheckBox();
			this.italic_check = new System.Windows.Forms.CheckBox();
			this.bold_check = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.fontSize_UpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// fontColor_panel
			// 
			this.fontColor_panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.fontColor_panel.Location = new System.Drawing.Point(264, 56);
			this.fontColor_panel.Name = "fontColor_panel";
			this.fontColor_panel.Size = new System.Drawing.Size(25, 23);
			this.fontColor_panel.TabIndex = 40;
			// 
			// fontColorCange_button
			// 
			this.fontColorCange_button.Location = new System.Drawing.Point(295, 56);
			this.fontColorCange_button.Name = "fontColorCange_button";
			this.fontColorCange_button.Size = new System.Drawing.Size(63, 23);
			this.fontColorCange_button.TabIndex = 8;
			this.fontColorCange_button.Text = "変更";
			this.fontColorCange_button.UseVisualStyleBackColor = true;
			this.fontColorCange_button.Click += new System.EventHandler(this.fontColorCange_button_Click_1);
			// 
			// showText_textBox
			// 
			this.showText_textBox.Location = new System.Drawing.Point(98, 58);
			this.showText_textBox.Name = "showText_textBox";
			this.showText_textBox.Size = new System.Drawing.Size(99, 19);
			this.showText_textBox.TabIndex = 5;
			// 
			// text_label
			// 
			this.text_label.AutoSize = true;
			this.text_label.Location = new System.Drawing.Point(3, 61);
			this.text_label.Name = "text_label";
			this.text_label.Size = new System.Drawing.Size(89, 12);
			this.text_label.TabIndex = 39;
			this.text_label.Text = "差分列表示文字";
			// 
			// isFontColor_check
			// 
			this.isFontColor_check.AutoSize = true;
			this.isFontColor_check.Location = new System.Drawing.Point(281, 34);
			this.isFontColor_check.Name = "isFontColor_check";
			this.isFontColor_check.Size = new System.Drawing.Size(77, 16);
			this.isFontColor_check.TabIndex = 7;
			this.isFontColor_check.Text = "指定しない";
			this.isFontColor_check.UseVisualStyleBackColor = true;
			this.isFontColor_check.CheckedChanged += new System.EventHandler(this.isFontColor_check_CheckedChanged);
			// 
			// pt_label
			// 
			this.pt_label.AutoSize = true;
			this.pt_label.Location = new System.Drawing.Point(343, 7);
			this.pt_label.Name = "pt_label";
			this.pt_label.Size = new System.Drawing.Size(15, 12);
			this.pt_label.TabIndex = 35;
			this.pt_label.Text = "pt";
			// 
			// fontColor_label
			// 
			this.fontColor_label.AutoSize = true;
			this.fontColor_label.Location = new System.Drawing.Point(224, 35);
			this.fontColor_label.Name = "fontColor_label";
			this.fontColor_label.Size = new System.Drawing.Size(41, 12);
			this.fontColor_label.TabIndex = 41;
			this.fontColor_label.Text = "文字色";
			// 
			// fontSize_UpDown
			// 
			this.fontSize_UpDown.DecimalPlaces = 1;
			this.fontSize_UpDown.ForeColor = System.Drawing.Color.Black;
			this.fontSize_UpDown.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			this.fontSize_UpDown.Location = new System.Drawing.Point(292, 5);
			this.fontSize_UpDown.Name = "fontSize_UpDown";
			this.fontSize_UpDown.Size = new System.Drawing.Size(45, 19);
			this.fontSize_UpDown.TabIndex = 6;
			this.fontSize_UpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// size_label
			// 
			this.size_label.AutoSize = true;
			this.size_label.Location = new System.Drawing.Point(224, 7);
			this.size_label.Name = "size_label";
			this.size_label.Size = new System.Drawing.Size(58, 12);
			this.size_label.TabIndex = 38;
			this.size_label.Text = "文字サイズ";
			// 
			// fontType_comboBox
			// 
			this.fontType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fontType_comboBox.FormattingEnabled = true;
			this.fontType_comboBox.Location = new System.Drawing.Point(59, 2);
			this.fontType_comboBox.Name = "fontType_comboBox";
			this.fontType_comboBox.Size = new System.Drawing.Size(138, 20);
			this.fontType_comboBox.TabIndex = 1;
			// 
			// fontName_label
			// 
			this.fontName_label.AutoSize = true;
			this.fontName_label.Location = new System.Drawing.Point(3, 7);
			this.fontName_label.Name = "fontName_label";
			this.fontName_label.Size = new System.Drawing.Size(50, 12);
			this.fontName_label.TabIndex = 37;
			this.fontName_label.Text = "フォント名";
			// 
			// underLine_check
			// 
			this.underLine_check.AutoSize = true;
			this.underLine_check.Location = new System.Drawing.Point(149, 34);
			this.underLine_check.Name = "underLine_check";
			this.underLine_check.Size = new System.Drawing.Size(48, 16);
			this.underLine_check.TabIndex = 4;
			this.underLine_check.Text = "下線";
			this.underLine_check.UseVisualStyleBackColor = true;
			// 
			// italic_check
			// 
			this.italic_check.AutoSize = true;
			this.italic_check.Location = new System.Drawing.Point(95, 34);
			this.italic_check.Name = "italic_check";
			this.italic_check.Size = new System.Drawing.Size(48, 16);
			this.italic_check.TabIndex = 3;
			this.italic_check.Text = "斜体";
			this.italic_check.UseVisualStyleBackColor = true;
			// 
			// bold_check
			// 
			this.bold_check.AutoSize = true;
			this.bold_check.Location = new System.Drawing.Point(41, 34);
			this.bold_check.Name = "bold_check";
			this.bold_check.Size = new System.Drawing.Size(48, 16);
			this.bold_check.TabIndex = 2;
			this.bold_check.Text = "太字";
			this.bold_check.UseVisualStyleBackColor = true;
			// 
			// FontDataTool
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.fontColor_panel);
			this.Controls.Add(this.fontColorCange_button);
			this.Controls.Add(this.showText_textBox);
			this.Controls.Add(this.text_label);
			this.Controls.Add(this.isFontColor_check);
			this.Controls.Add(this.pt_label);
			this.Controls.Add(this.fontColor_label);
			this.Controls.Add(this.fontSize_UpDown);
			this.Controls.Add(this.size_label);
			this.Controls.Add(this.fontType_comboBox);
			this.Controls.Add(this.fontName_label);
			this.Controls.Add(this.underLine_check);
			this.Controls.Add(this.italic_check);
			this.Controls.Add(this.bold_check);
			this.Name = "FontDataTool";
			this.Size = new System.Drawing.Size(360, 80);
			this.Load += new System.EventHandler(this.FontDataTool_Load);
			((System.ComponentModel.ISupportInitialize)(this.fontSize_UpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
