/*
 * Shows and stores the profile's own data: its name, its description and whether it is the
 * default. The default box raises DefaultHandler only when the user ticks or clears it, not when
 * the value is set from code. SpaceStr has no control here; the values read are written back
 * unchanged.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PPTCompareDLL.Settings;
using SettingXml.Properties;
using static PPTCompareDLL.Settings.Setting;

namespace SettingXml.Control
{
	/// <summary>
	/// デフォルトの変更を通知する
	/// </summary>
	public delegate void DefaultChangedEventHandler(object sender, bool isDefault, string name);

	/// <summary>
	/// Works as an IXmlControl. The host calls ReadBaseData, then IsOk, then SaveSettingXml, and
	/// listens to DefaultHandler to react when the user picks a new default.
	/// </summary>
	public class Base_SettingName : UserControl, IXmlControl
	{
		/// <summary>
		/// 読み込んだ区切り文字（画面では編集しない）
		/// </summary>
		private string _spaceStrHalf = "_";
		/// <summary>
		/// These defaults are written out only if ReadBaseData never ran. Otherwise the values read
		/// replace them.
		/// </summary>
		private string _spaceStrWide = "＿";

		/// <summary>
		/// コードから値をセットしている間はイベントを出さない
		/// </summary>
		private bool _isSetting;

		private System.ComponentModel.IContainer components = null;
		private GroupBox group_Name;
		private Label name_label;
		private TextBox name_textBox;
		private Label description_label;
		private TextBox description_textBox;
		private CheckBox isDefault_check;

		/// <summary>
		/// Raised with the box's new state and the name currently typed, which may still be empty.
		/// </summary>
		public event DefaultChangedEventHandler DefaultHandler;

		public Base_SettingName()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 設定名
		/// </summary>
		public string StyleName
		{
			get { return this.name_textBox.Text; }
		}

		/// <summary>
		/// デフォルトの設定かどうか
		/// </summary>
		public bool IsDefault
		{
			get { return this.isDefault_check.Checked; }
			set
			{
				// CheckedChanged fires during the assignment below, so the flag must be up before
				// it and down after it. Setting the same value raises no event.
				this._isSetting = true;
				this.isDefault_check.Checked = value;
				this._isSetting = false;
			}
		}

		/// <summary>
		/// 「デフォルトにする」の有効無効
		/// </summary>
		public bool IsEnabledDefault
		{
			get { return this.isDefault_check.Enabled; }
			set { this.isDefault_check.Enabled = value; }
		}

		/// <summary>
		/// 設定データの読み込み
		/// </summary>
		/// <param name="settingData"></param>
		public void ReadBaseData(Setting.DataReader settingData)
		{
			this.name_textBox.Text = settingData.StyleName;
			this.description_textBox.Text = settingData.Description;
			// Goes through the IsDefault setter, so loading a profile does not raise
			// DefaultHandler.
			this.IsDefault = settingData.IsDefault;
			// Kept only so SaveSettingXml can write the pair back unchanged.
			this._spaceStrHalf = settingData.SpaceStr_half;
			this._spaceStrWide = settingData.SpaceStr_wide;
		}

		/// <summary>
		/// 値の正当性をチェック
		/// </summary>
		/// <param name="message">エラーの場合のメッセージ</param>
		/// <returns>有効：true</returns>
		public bool IsOk(out string message)
		{
			message = "";

			// IsNullOrEmpty accepts a name made only of spaces.
			if (String.IsNullOrEmpty(this.name_textBox.Text))
			{
				message = Resources.ErrorIsEmptySettingName;
				// Moves focus to the name box so the user lands on the field to fix.
				this.name_textBox.Select();
				return false;
			}

			return true;
		}

		/// <summary>
		/// 設定値の保存
		/// </summary>
		/// <param name="settingDataElem">Setting.xmlのSettingData要素</param>
		public void SaveSettingXml(XmlElement settingDataElem)
		{
			// Written as typed. An empty name is kept out only when IsOk ran first.
			settingDataElem.SetAttribute("Name", this.name_textBox.Text);
			// IsDefault is written as "1" or "0", not as true or false.
			if (this.isDefault_check.Checked)
				settingDataElem.SetAttribute("IsDefault", "1");
			else
				settingDataElem.SetAttribute("IsDefault", "0");

			// 説明の保存
			XmlNode description = settingDataElem.AppendChild(settingDataElem.OwnerDocument.CreateElement("Description"));
			// InnerText escapes characters such as < and &, and keeps the line breaks of the
			// multi-line box as text.
			description.InnerText = this.description_textBox.Text;

			// 区切り文字の保存（読み込んだ値のまま）
			XmlElement spaceStr = settingDataElem.AppendChild(settingDataElem.OwnerDocument.CreateElement("SpaceStr")) as XmlElement;
			spaceStr.SetAttribute("half", this._spaceStrHalf);
			spaceStr.SetAttribute("wide", this._spaceStrWide);
		}

		/// <summary>
		/// 「デフォルトにする」が変更されたら通知する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void isDefault_check_CheckedChanged(object sender, EventArgs e)
		{
			// Set by the IsDefault setter, so changes made from code stop here.
			if (this._isSetting)
				return;

			// The null check covers the case where nothing has subscribed yet.
			if (DefaultHandler != null)
				DefaultHandler(this, this.isDefault_check.Checked, this.name_textBox.Text);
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

		/// <summary>
		/// Designer code; CheckedChanged is wired to the handler here, which is how user clicks
		/// reach DefaultHandler.
		/// </summary>
		private void InitializeComponent()
		{
			this.group_Name = new System.Windows.Forms.GroupBox();
			this.name_label = new System.Windows.Forms.Label();
			this.name_textBox = new System.Windows.Forms.TextBox();
			this.description_label = new System.Windows.Forms.Label();
			this.description_textBox = new System.Windows.Forms.TextBox();
			this.isDefault_check = new System.Windows.Forms.CheckBox();
			this.group_Name.SuspendLayout();
			this.SuspendLayout();
			// 
			// group_Name
			// 
			this.group_Name.Controls.Add(this.name_label);
			this.group_Name.Controls.Add(this.name_textBox);
			this.group_Name.Controls.Add(this.isDefault_check);
			this.group_Name.Controls.Add(this.description_label);
			this.group_Name.Controls.Add(this.description_textBox);
			this.group_Name.Location = new System.Drawing.Point(5, 2);
			this.group_Name.Name = "group_Name";
			this.group_Name.Size = new System.Drawing.Size(379, 92);
			this.group_Name.TabIndex = 0;
			this.group_Name.TabStop = false;
			this.group_Name.Text = "設定名";
			// 
			// name_label
			// 
			this.name_label.AutoSize = true;
			this.name_label.Location = new System.Drawing.Point(6, 21);
			this.name_label.Name = "name_label";
			this.name_label.Size = new System.Drawing.Size(41, 12);
			this.name_label.TabIndex = 3;
			this.name_label.Text = "設定名";
			// 
			// name_textBox
			// 
			this.name_textBox.Location = new System.Drawing.Point(59, 18);
			this.name_textBox.Name = "name_textBox";
			this.name_textBox.Size = new System.Drawing.Size(180, 19);
			this.name_textBox.TabIndex = 1;
			// 
			// isDefault_check
			// 
			this.isDefault_check.AutoSize = true;
			this.isDefault_check.Location = new System.Drawing.Point(251, 20);
			this.isDefault_check.Name = "isDefault_check";
			this.isDefault_check.Size = new System.Drawing.Size(108, 16);
			this.isDefault_check.TabIndex = 2;
			this.isDefault_check.Text = "デフォルトにする";
			this.isDefault_check.UseVisualStyleBackColor = true;
			this.isDefault_check.CheckedChanged += new System.EventHandler(this.isDefault_check_CheckedChanged);
			// 
			// description_label
			// 
			this.description_label.AutoSize = true;
			this.description_label.Location = new System.Drawing.Point(6, 46);
			this.description_label.Name = "description_label";
			this.description_label.Size = new System.Drawing.Size(29, 12);
			this.description_label.TabIndex = 4;
			this.description_label.Text = "説明";
			// 
			// description_textBox
			// 
			this.description_textBox.Location = new System.Drawing.Point(59, 43);
			this.description_textBox.Multiline = true;
			this.description_textBox.Name = "description_textBox";
			this.description_textBox.Size = new System.Drawing.Size(310, 42);
			this.description_textBox.TabIndex = 3;
			// 
			// Base_SettingName
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group_Name);
			this.Name = "Base_SettingName";
			this.Size = new System.Drawing.Size(388, 97);
			this.group_Name.ResumeLayout(false);
			this.group_Name.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
