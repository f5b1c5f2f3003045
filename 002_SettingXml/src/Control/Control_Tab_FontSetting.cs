/*
 * The text tab: one FontDataTool for each kind of difference, added, deleted and changed text.
 * SaveSettingXml writes one StyleData element with its Type for each into the FontStyle element.
 */
using System.Windows.Forms;
using System.Xml;
using PPTCompareDLL.Settings;
using static PPTCompareDLL.Settings.Setting;

namespace SettingXml.Control
{
	/// <summary>
	/// Works as an IXmlControl and passes each step on to its three FontDataTool children in the
	/// order Add, Delete, Change.
	/// </summary>
	public class Control_Tab_FontSetting : UserControl, IXmlControl
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox group_Add;
		private FontDataTool fontDataTool_Add;
		private GroupBox group_Delete;
		private FontDataTool fontDataTool_Delete;
		private GroupBox group_Change;
		private FontDataTool fontDataTool_Change;

		public Control_Tab_FontSetting()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 設定データの読み込み
		/// </summary>
		/// <param name="settingData"></param>
		public void ReadFontStyle(Setting.DataReader settingData)
		{
			this.fontDataTool_Add.ReadSettingData_FontDataTool(settingData.AddFont);
			this.fontDataTool_Delete.ReadSettingData_FontDataTool(settingData.DeleteFont);
			this.fontDataTool_Change.ReadSettingData_FontDataTool(settingData.ChangeFont);
		}

		/// <summary>
		/// 値の正当性をチェック
		/// </summary>
		/// <param name="message">エラーの場合のメッセージ</param>
		/// <returns>チェック結果の成否　true：成功　false：失敗</returns>
		public bool IsOk(out string message)
		{
			message = "";
			// Stops at the first tool that fails. Each call overwrites message, so the caller gets
			// the text from the failing tool only.
			if (!this.fontDataTool_Add.IsOk(out message))
				return false;

			if (!this.fontDataTool_Delete.IsOk(out message))
				return false;

			if (!this.fontDataTool_Change.IsOk(out message))
				return false;

			return true;
		}

		/// <summary>
		/// 入力値データを追加
		/// </summary>
		/// <param name="styleElem">Setting.xmlのFontStyle要素</param>
		public void SaveSettingXml(XmlElement styleElem)
		{
			// The StyleData elements come out in this order, each appended after any children
			// already in the FontStyle element.
			this.SaveStyleData(styleElem, "Add", this.fontDataTool_Add);
			this.SaveStyleData(styleElem, "Delete", this.fontDataTool_Delete);
			this.SaveStyleData(styleElem, "Change", this.fontDataTool_Change);
		}

		/// <summary>
		/// 種類ごとのStyleData要素を追加して保存
		/// </summary>
		private void SaveStyleData(XmlElement styleElem, string type, IXmlControl tool)
		{
			// CreateElement returns an XmlElement, so the as cast does not give null.
			XmlElement styleData = styleElem.AppendChild(styleElem.OwnerDocument.CreateElement("StyleData")) as XmlElement;
			styleData.SetAttribute("Type", type);
			// Each tool writes into its own StyleData element. Any child that implements
			// IXmlControl can be passed.
			tool.SaveSettingXml(styleData);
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
		/// Designer code; the three groups are stacked at y = 2, 106 and 210, each 100 high with a
		/// 4 pixel gap.
		/// </summary>
		private void InitializeComponent()
		{
			this.group_Add = new System.Windows.Forms.GroupBox();
			this.fontDataTool_Add = new SettingXml.Control.FontDataTool();
			this.group_Delete = new System.Windows.Forms.GroupBox();
			this.fontDataTool_Delete = new SettingXml.Control.FontDataTool();
			this.group_Change = new System.Windows.Forms.GroupBox();
			this.fontDataTool_Change = new SettingXml.Control.FontDataTool();
			this.group_Add.SuspendLayout();
			this.group_Delete.SuspendLayout();
			this.group_Change.SuspendLayout();
			this.SuspendLayout();
			// 
			// group_Add
			// 
			this.group_Add.Controls.Add(this.fontDataTool_Add);
			this.group_Add.Location = new System.Drawing.Point(3, 2);
			this.group_Add.Name = "group_Add";
			this.group_Add.Size = new System.Drawing.Size(379, 100);
			this.group_Add.TabIndex = 0;
			this.group_Add.TabStop = false;
			this.group_Add.Text = "追加";
			// 
			// fontDataTool_Add
			// 
			this.fontDataTool_Add.Location = new System.Drawing.Point(10, 15);
			this.fontDataTool_Add.Name = "fontDataTool_Add";
			this.fontDataTool_Add.TabIndex = 0;
			// 
			// group_Delete
			// 
			this.group_Delete.Controls.Add(this.fontDataTool_Delete);
			this.group_Delete.Location = new System.Drawing.Point(3, 106);
			this.group_Delete.Name = "group_Delete";
			this.group_Delete.Size = new System.Drawing.Size(379, 100);
			this.group_Delete.TabIndex = 1;
			this.group_Delete.TabStop = false;
			this.group_Delete.Text = "削除";
			// 
			// fontDataTool_Delete
			// 
			this.fontDataTool_Delete.Location = new System.Drawing.Point(10, 15);
			this.fontDataTool_Delete.Name = "fontDataTool_Delete";
			this.fontDataTool_Delete.TabIndex = 0;
			// 
			// group_Change
			// 
			this.group_Change.Controls.Add(this.fontDataTool_Change);
			this.group_Change.Location = new System.Drawing.Point(3, 210);
			this.group_Change.Name = "group_Change";
			this.group_Change.Size = new System.Drawing.Size(379, 100);
			this.group_Change.TabIndex = 2;
			this.group_Change.TabStop = false;
			this.group_Change.Text = "変更";
			// 
			// fontDataTool_Change
			// 
			this.fontDataTool_Change.Location = new System.Drawing.Point(10, 15);
			this.fontDataTool_Change.Name = "fontDataTool_Change";
			this.fontDataTool_Change.TabIndex = 0;
			// 
			// Control_Tab_FontSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group_Add);
			this.Controls.Add(this.group_Delete);
			this.Controls.Add(this.group_Change);
			this.Name = "Control_Tab_FontSetting";
			this.Size = new System.Drawing.Size(390, 320);
			this.group_Add.ResumeLayout(false);
			this.group_Delete.ResumeLayout(false);
			this.group_Change.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
