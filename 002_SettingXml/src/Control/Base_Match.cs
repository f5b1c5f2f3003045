/*
 * Shows and stores the match rate, the percentage from 0 to 100 at which two texts count as the
 * same. SaveSettingXml writes it as the MatchRate attribute of SettingData.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PPTCompareDLL.Settings;
using static PPTCompareDLL.Settings.Setting;

namespace SettingXml.Control
{
	/// <summary>
	/// Works as an IXmlControl. The host fills it with ReadMatchRate, checks it with IsOk and
	/// writes it with SaveSettingXml.
	/// </summary>
	public class Base_Match : UserControl, IXmlControl
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox group_Match;
		private Label match_label;
		private NumericUpDown match_UpDown;
		private Label percent_label;

		public Base_Match()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 設定データの読み込み
		/// </summary>
		/// <param name="settingData"></param>
		public void ReadMatchRate(Setting.DataReader settingData)
		{
			// 0～100の範囲に収める
			this.match_UpDown.Value = Math.Max(0, Math.Min(100, settingData.MatchRate));
		}

		/// <summary>
		/// 値の正当性をチェック
		/// </summary>
		/// <param name="message"></param>
		/// <returns>有効：true</returns>
		public bool IsOk(out string message)
		{
			message = "";

			// No check is needed, because the up-down box can hold only values in its 0 to 100
			// range. For the same reason ReadMatchRate clamps first, since setting Value outside
			// that range throws.
			return true;
		}

		/// <summary>
		/// 設定値の保存
		/// </summary>
		/// <param name="settingDataElem">Setting.xmlのSettingData要素</param>
		public void SaveSettingXml(XmlElement settingDataElem)
		{
			// The decimal Value is cast to int, dropping any fraction. With no decimal places set
			// it is whole, so 85 is written as "85".
			settingDataElem.SetAttribute("MatchRate", ((int)this.match_UpDown.Value).ToString());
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
		/// Minimum and Maximum are not set here, so the up-down box keeps the NumericUpDown
		/// defaults of 0 and 100.
		/// </summary>
		private void InitializeComponent()
		{
			this.group_Match = new System.Windows.Forms.GroupBox();
			this.match_label = new System.Windows.Forms.Label();
			this.match_UpDown = new System.Windows.Forms.NumericUpDown();
			this.percent_label = new System.Windows.Forms.Label();
			this.group_Match.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.match_UpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// group_Match
			// 
			this.group_Match.Controls.Add(this.match_label);
			this.group_Match.Controls.Add(this.match_UpDown);
			this.group_Match.Controls.Add(this.percent_label);
			this.group_Match.Location = new System.Drawing.Point(3, 2);
			this.group_Match.Name = "group_Match";
			this.group_Match.Size = new System.Drawing.Size(379, 85);
			this.group_Match.TabIndex = 0;
			this.group_Match.TabStop = false;
			this.group_Match.Text = "一致率";
			// 
			// match_label
			// 
			this.match_label.AutoSize = true;
			this.match_label.Location = new System.Drawing.Point(6, 24);
			this.match_label.Name = "match_label";
			this.match_label.Size = new System.Drawing.Size(200, 24);
			this.match_label.TabIndex = 3;
			this.match_label.Text = "この割合以上一致する文章を\r\n同じ文章の変更として比較します。";
			// 
			// match_UpDown
			// 
			this.match_UpDown.Location = new System.Drawing.Point(250, 27);
			this.match_UpDown.Name = "match_UpDown";
			this.match_UpDown.Size = new System.Drawing.Size(50, 19);
			this.match_UpDown.TabIndex = 1;
			this.match_UpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// percent_label
			// 
			this.percent_label.AutoSize = true;
			this.percent_label.Location = new System.Drawing.Point(306, 30);
			this.percent_label.Name = "percent_label";
			this.percent_label.Size = new System.Drawing.Size(11, 12);
			this.percent_label.TabIndex = 2;
			this.percent_label.Text = "%";
			// 
			// Base_Match
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group_Match);
			this.Name = "Base_Match";
			this.Size = new System.Drawing.Size(385, 90);
			this.group_Match.ResumeLayout(false);
			this.group_Match.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.match_UpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
