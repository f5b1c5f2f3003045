/*
 * Groups the base-settings panels for setting name, match rate and result column layout on one tab
 * and drives them as one unit. Reading, checking and saving each call the three children in the
 * same fixed order. The tab also re-raises the name panel's default-changed notification to its
 * own subscribers.
 */
using PPTCompareDLL.Settings;
using static PPTCompareDLL.Settings.Setting;
using System;
using System.Windows.Forms;
using System.Xml;

namespace SettingXml.Control
{
	public class Control_Tab_Base : UserControl, IXmlControl
	{
		/// <summary>
		/// Passes on the name panel's default-changed notification. It is null while nobody
		/// is subscribed.
		/// </summary>
		public event DefaultChangedEventHandler DefaultEventHandler;

		private System.ComponentModel.IContainer components = null;
		private Base_SettingName base_SettingName1;
		private Base_Match base_Match1;
		private Base_TableLayout base_TableLayout1;

		public Control_Tab_Base()
		{
			InitializeComponent();

			// Wired once here, so every default change reported by the name panel is passed on to
			// this tab's subscribers.
			this.base_SettingName1.DefaultHandler += new DefaultChangedEventHandler(base_SettingName1_DefaultHandler);
		}

		private void base_SettingName1_DefaultHandler(object sender, bool isDefault, string name)
		{
			if (DefaultEventHandler != null)
				DefaultEventHandler(sender, isDefault, name);
		}

		/// <summary>
		/// 設定データの読み込み
		/// </summary>
		/// <param name="settingData"></param>
		public void ReadSettingData(Setting.DataReader settingData)
		{
			// 基本情報
			this.base_SettingName1.ReadBaseData(settingData);

			// 一致率
			this.base_Match1.ReadMatchRate(settingData);

			// 比較結果のテーブルレイアウト
			this.base_TableLayout1.ReadColumnData(settingData);
		}

		/// <summary>
		/// 値の正当性をチェック
		/// </summary>
		/// <param name="message">エラーの場合のメッセージ</param>
		/// <returns>チェック結果の成否　true：成功　false：失敗</returns>
		public bool IsOk(out string message)
		{
			// Stops at the first child that fails and returns that child's message. For example, a
			// match-rate problem is not reported while the name is invalid.
			message = "";
			// 基本情報
			if (!this.base_SettingName1.IsOk(out message))
				return false;

			// 一致率
			if (!this.base_Match1.IsOk(out message))
				return false;

			// テーブルレイアウト
			if (!this.base_TableLayout1.IsOk(out message))
				return false;

			return true;
		}

		/// <summary>
		/// 入力値データを追加
		/// </summary>
		/// <param name="settingDataElem">Setting.xmlのSettingData要素</param>
		public void SaveSettingXml(XmlElement settingDataElem)
		{
			// 設定ファイル名
			this.base_SettingName1.SaveSettingXml(settingDataElem);

			// 一致率
			this.base_Match1.SaveSettingXml(settingDataElem);

			// テーブルレイアウト
			this.base_TableLayout1.SaveSettingXml(settingDataElem);

		}

		/// <summary>
		/// Exposes the child name panel itself, so callers can work with it outside this tab's
		/// read, check and save calls.
		/// </summary>
		public Base_SettingName NameSetting
		{
			get { return base_SettingName1; }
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
			this.base_TableLayout1 = new SettingXml.Control.Base_TableLayout();
			this.base_Match1 = new SettingXml.Control.Base_Match();
			this.base_SettingName1 = new SettingXml.Control.Base_SettingName();
			this.SuspendLayout();
			// 
			// base_TableLayout1
			// 
			this.base_TableLayout1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.base_TableLayout1.Location = new System.Drawing.Point(3, 188);
			this.base_TableLayout1.Name = "base_TableLayout1";
			this.base_TableLayout1.Size = new System.Drawing.Size(385, 127);
			this.base_TableLayout1.TabIndex = 3;
			// 
			// base_Match1
			// 
			this.base_Match1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.base_Match1.Location = new System.Drawing.Point(3, 98);
			this.base_Match1.Name = "base_Match1";
			this.base_Match1.Size = new System.Drawing.Size(385, 90);
			this.base_Match1.TabIndex = 2;
			// 
			// base_SettingName1
			// 
			this.base_SettingName1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.base_SettingName1.IsDefault = false;
			this.base_SettingName1.IsEnabledDefault = true;
			this.base_SettingName1.Location = new System.Drawing.Point(1, 3);
			this.base_SettingName1.Name = "base_SettingName1";
			this.base_SettingName1.Size = new System.Drawing.Size(388, 97);
			this.base_SettingName1.TabIndex = 1;
			// 
			// Control_Tab_Base
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.base_TableLayout1);
			this.Controls.Add(this.base_Match1);
			this.Controls.Add(this.base_SettingName1);
			this.Name = "Control_Tab_Base";
			this.Size = new System.Drawing.Size(390, 320);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
