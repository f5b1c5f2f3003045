/*
 * Edits one line style used to mark changed pictures: the line kind, its width in points and an
 * optional colour. The line kinds are the names the comparison library turns into dash values. As
 * in FontDataTool, the colour check box is inverted: checked means no colour is used.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PPTCompareDLL.Settings;
using static PPTCompareDLL.Settings.Setting;

namespace SettingXml.Control
{
	/// <summary>
	/// Used in two steps: ReadSettingData_ImageDataTool fills the controls from an ImageSetting,
	/// then SaveSettingXml appends ImageLineName, Size and Color children to the element it is
	/// given, adding new ones on each call.
	/// </summary>
	public class ImageDataTool : UserControl, IXmlControl
	{
		/// <summary>
		/// 線の種類
		/// </summary>
		private static readonly string[] _arrLine = { "実線", "点線（丸）", "点線（角）", "破線", "一点鎖線", "長破線", "長鎖線", "長二点鎖線" };

		private System.ComponentModel.IContainer components = null;
		private Label lineName_label;
		private ComboBox lineType_comboBox;
		private Label size_label;
		private NumericUpDown lineSize_UpDown;
		private Label pt_label;
		private Label lineColor_label;
		private CheckBox isLineColor_check;
		private Panel lineColor_panel;
		private Button lineColorCange_button;

		public ImageDataTool()
		{
			InitializeComponent();

			foreach (string line in _arrLine)
				this.lineType_comboBox.Items.Add(line);
		}

		/// <summary>
		/// ファイルから設定を読み込み
		/// </summary>
		/// <param name="data"></param>
		public void ReadSettingData_ImageDataTool(Setting.ImageSetting data)
		{
			// Throws ArgumentOutOfRangeException for a width outside Minimum and Maximum, which
			// the designer leaves at their defaults of 0 and 100; the box steps by 0.25.
			this.lineSize_UpDown.Value = (decimal)data.ImageLineSize;
			// Inverted: IsUseLineColor true leaves the box unchecked. A change of Checked raises
			// CheckedChanged, which shows or hides the colour controls.
			this.isLineColor_check.Checked = !data.IsUseLineColor;
			// The colour is loaded even when it is not used, so unchecking the box later brings it
			// back.
			this.lineColor_panel.BackColor = data.LineColor;

			// 一覧にない名前は実線
			this.lineType_comboBox.SelectedIndex = Math.Max(0, Array.IndexOf(_arrLine, data.ImageLineName));
		}

		#region コントロールイベント
		/// <summary>
		/// 線の色を指定しない場合は色を無効に変更
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void isLineColor_check_CheckedChanged(object sender, EventArgs e)
		{
			// This only hides the colour: the panel's BackColor keeps it, and SaveSettingXml still
			// writes it, with isUse set to 0.
			this.lineColor_panel.Visible = !this.isLineColor_check.Checked;
			this.lineColorCange_button.Enabled = !this.isLineColor_check.Checked;
		}

		/// <summary>
		/// 線の色を選択
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lineColorCange_button_Click(object sender, EventArgs e)
		{
			ColorDialog cd = new ColorDialog();

			if (cd.ShowDialog() == DialogResult.OK)
			{
				this.lineColor_panel.BackColor = cd.Color;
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
			// No entry can be invalid, because the list holds only _arrLine names and the numeric
			// box limits the width, so this always passes with an empty message.
			message = "";

			return true;
		}

		/// <summary>
		/// Setting.xmlのStyleに入力値を追加
		/// </summary>
		/// <param name="styleDataElem">Setting.xmlのStyle要素</param>
		public void SaveSettingXml(XmlElement styleDataElem)
		{
			// 線の種類の保存
			XmlNode lineName = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("ImageLineName"));
			lineName.InnerText = this.lineType_comboBox.Text;

			// 線の太さの保存
			XmlNode lineSize = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("Size"));
			// For example, a width loaded as 1.255 is written as 1.26. decimal.ToString uses the
			// current culture's decimal separator.
			lineSize.InnerText = Math.Round(this.lineSize_UpDown.Value, 2, MidpointRounding.AwayFromZero).ToString();

			// 線の色の保存
			XmlElement lineColor = styleDataElem.AppendChild(styleDataElem.OwnerDocument.CreateElement("Color")) as XmlElement;
			if (this.isLineColor_check.Checked)
				lineColor.SetAttribute("isUse", "0");
			else
				lineColor.SetAttribute("isUse", "1");
			// An opaque colour's ARGB value is negative, so base 16 gives eight digits, such as
			// ffff0000 for red; Substring(2) drops the alpha pair and stores ff0000.
			string tmp = Convert.ToString(this.lineColor_panel.BackColor.ToArgb(), 16);
			lineColor.InnerText = tmp.Substring(2);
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
			this.lineName_label = new System.Windows.Forms.Label();
			this.lineType_comboBox = new System.Windows.Forms.ComboBox();
			this.size_label = new System.Windows.Forms.Label();
			this.lineSize_UpDown = new System.Windows.Forms.NumericUpDown();
			this.pt_label = new System.Windows.Forms.Label();
			this.lineColor_label = new System.Windows.Forms.Label();
			this.isLineColor_check = new System.Windows.Forms.CheckBox();
			this.lineColor_panel = new System.Windows.Forms.Panel();
			this.lineColorCange_button = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.lineSize_UpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// lineName_label
			// 
			this.lineName_label.AutoSize = true;
			this.lineName_label.Location = new System.Drawing.Point(3, 7);
			this.lineName_label.Name = "lineName_label";
			this.lineName_label.Size = new System.Drawing.Size(53, 12);
			this.lineName_label.TabIndex = 10;
			this.lineName_label.Text = "線の種類";
			// 
			// lineType_comboBox
			// 
			this.lineType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lineType_comboBox.FormattingEnabled = true;
			this.lineType_comboBox.Location = new System.Drawing.Point(59, 2);
			this.lineType_comboBox.Name = "lineType_comboBox";
			this.lineType_comboBox.Size = new System.Drawing.Size(138, 20);
			this.lineType_comboBox.TabIndex = 1;
			// 
			// size_label
			// 
			this.size_label.AutoSize = true;
			this.size_label.Location = new System.Drawing.Point(224, 7);
			this.size_label.Name = "size_label";
			this.size_label.Size = new System.Drawing.Size(53, 12);
			this.size_label.TabIndex = 11;
			this.size_label.Text = "線の太さ";
			// 
			// lineSize_UpDown
			// 
			this.lineSize_UpDown.DecimalPlaces = 2;
			this.lineSize_UpDown.Increment = new decimal(new int[] {
			25,
			0,
			0,
			131072});
			this.lineSize_UpDown.Location = new System.Drawing.Point(292, 5);
			this.lineSize_UpDown.Name = "lineSize_UpDown";
			this.lineSize_UpDown.Size = new System.Drawing.Size(45, 19);
			this.lineSize_UpDown.TabIndex = 2;
			this.lineSize_UpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// pt_label
			// 
			this.pt_label.AutoSize = true;
			this.pt_label.Location = new System.Drawing.Point(343, 7);
			this.pt_label.Name = "pt_label";
			this.pt_label.Size = new System.Drawing.Size(15, 12);
			this.pt_label.TabIndex = 12;
			this.pt_label.Text = "pt";
			// 
			// lineColor_label
			// 
			this.lineColor_label.AutoSize = true;
			this.lineColor_label.Location = new System.Drawing.Point(3, 35);
			this.lineColor_label.Name = "lineColor_label";
			this.lineColor_label.Size = new System.Drawing.Size(41, 12);
			this.lineColor_label.TabIndex = 13;
			this.lineColor_label.Text = "線の色";
			// 
			// isLineColor_check
			// 
			this.isLineColor_check.AutoSize = true;
			this.isLineColor_check.Location = new System.Drawing.Point(59, 34);
			this.isLineColor_check.Name = "isLineColor_check";
			this.isLineColor_check.Size = new System.Drawing.Size(77, 16);
			this.isLineColor_check.TabIndex = 3;
			this.isLineColor_check.Text = "指定しない";
			this.isLineColor_check.UseVisualStyleBackColor = true;
			this.isLineColor_check.CheckedChanged += new System.EventHandler(this.isLineColor_check_CheckedChanged);
			// 
			// lineColor_panel
			// 
			this.lineColor_panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lineColor_panel.Location = new System.Drawing.Point(142, 30);
			this.lineColor_panel.Name = "lineColor_panel";
			this.lineColor_panel.Size = new System.Drawing.Size(25, 23);
			this.lineColor_panel.TabIndex = 14;
			// 
			// lineColorCange_button
			// 
			this.lineColorCange_button.Location = new System.Drawing.Point(173, 30);
			this.lineColorCange_button.Name = "lineColorCange_button";
			this.lineColorCange_button.Size = new System.Drawing.Size(63, 23);
			this.lineColorCange_button.TabIndex = 4;
			this.lineColorCange_button.Text = "変更";
			this.lineColorCange_button.UseVisualStyleBackColor = true;
			this.lineColorCange_button.Click += new System.EventHandler(this.lineColorCange_button_Click);
			// 
			// ImageDataTool
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lineName_label);
			this.Controls.Add(this.lineType_comboBox);
			this.Controls.Add(this.size_label);
			this.Controls.Add(this.lineSize_UpDown);
			this.Controls.Add(this.pt_label);
			this.Controls.Add(this.lineColor_label);
			this.Controls.Add(this.isLineColor_check);
			this.Controls.Add(this.lineColor_panel);
			this.Controls.Add(this.lineColorCange_button);
			this.Name = "ImageDataTool";
			this.Size = new System.Drawing.Size(360, 80);
			((System.ComponentModel.ISupportInitialize)(this.lineSize_UpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
