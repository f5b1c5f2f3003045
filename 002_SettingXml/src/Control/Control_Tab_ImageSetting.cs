/*
 * The image tab: one ImageDataTool for each kind of difference, added, deleted and changed
 * pictures. SaveSettingXml writes one StyleData element with its Type for each into the ImageStyle
 * element.
 */
using System.Windows.Forms;
using System.Xml;
using PPTCompareDLL.Settings;
using static PPTCompareDLL.Settings.Setting;

namespace SettingXml.Control
{
	/// <summary>
	/// Works as an IXmlControl and sends reading, checking and saving on to its three ImageDataTool
	/// children, in the order Add, Delete, Change.
	/// </summary>
	public class Control_Tab_ImageSetting : UserControl, IXmlControl
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox group_Add;
		private ImageDataTool imageDataTool_Add;
		private GroupBox group_Delete;
		private ImageDataTool imageDataTool_Delete;
		private GroupBox group_Change;
		private ImageDataTool imageDataTool_Change;

		public Control_Tab_ImageSetting()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 設定データの読み込み
		/// </summary>
		/// <param name="settingData"></param>
		public void ReadImageStyle(Setting.DataReader settingData)
		{
			this.imageDataTool_Add.ReadSettingData_ImageDataTool(settingData.AddImage);
			this.imageDataTool_Delete.ReadSettingData_ImageDataTool(settingData.DeleteImage);
			this.imageDataTool_Change.ReadSettingData_ImageDataTool(settingData.ChangeImage);
		}

		/// <summary>
		/// 値の正当性をチェック
		/// </summary>
		/// <param name="message">エラーの場合のメッセージ</param>
		/// <returns>チェック結果の成否　true：成功　false：失敗</returns>
		public bool IsOk(out string message)
		{
			message = "";
			// Returns at the first tool that fails. Each call overwrites message, so only the
			// failing tool's text comes back.
			if (!this.imageDataTool_Add.IsOk(out message))
				return false;

			if (!this.imageDataTool_Delete.IsOk(out message))
				return false;

			if (!this.imageDataTool_Change.IsOk(out message))
				return false;

			return true;
		}

		/// <summary>
		/// 入力値データを追加
		/// </summary>
		/// <param name="styleElem">Setting.xmlのImageStyle要素</param>
		public void SaveSettingXml(XmlElement styleElem)
		{
			// Fixes the order of the StyleData elements inside the ImageStyle element: Add, then
			// Delete, then Change, each after any existing children.
			this.SaveStyleData(styleElem, "Add", this.imageDataTool_Add);
			this.SaveStyleData(styleElem, "Delete", this.imageDataTool_Delete);
			this.SaveStyleData(styleElem, "Change", this.imageDataTool_Change);
		}

		/// <summary>
		/// 種類ごとのStyleData要素を追加して保存
		/// </summary>
		private void SaveStyleData(XmlElement styleElem, string type, IXmlControl tool)
		{
			// The cast can't yield null, because CreateElement already returns an XmlElement.
			XmlElement styleData = styleElem.AppendChild(styleElem.OwnerDocument.CreateElement("StyleData")) as XmlElement;
			styleData.SetAttribute("Type", type);
			// The tool writes its values into the StyleData element just made and tagged with its
			// Type.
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
		/// Designer code; the groups sit at y = 2, 106 and 210, each 100 pixels tall, so one sits
		/// below the other.
		/// </summary>
		private void InitializeComponent()
		{
			this.group_Add = new System.Windows.Forms.GroupBox();
			this.imageDataTool_Add = new SettingXml.Control.ImageDataTool();
			this.group_Delete = new System.Windows.Forms.GroupBox();
			this.imageDataTool_Delete = new SettingXml.Control.ImageDataTool();
			this.group_Change = new System.Windows.Forms.GroupBox();
			this.imageDataTool_Change = new SettingXml.Control.ImageDataTool();
			this.group_Add.SuspendLayout();
			this.group_Delete.SuspendLayout();
			this.group_Change.SuspendLayout();
			this.SuspendLayout();
			// 
			// group_Add
			// 
			this.group_Add.Controls.Add(this.imageDataTool_Add);
			this.group_Add.Location = new System.Drawing.Point(3, 2);
			this.group_Add.Name = "group_Add";
			this.group_Add.Size = new System.Drawing.Size(379, 100);
			this.group_Add.TabIndex = 0;
			this.group_Add.TabStop = false;
			this.group_Add.Text = "追加";
			// 
			// imageDataTool_Add
			// 
			this.imageDataTool_Add.Location = new System.Drawing.Point(10, 15);
			this.imageDataTool_Add.Name = "imageDataTool_Add";
			this.imageDataTool_Add.TabIndex = 0;
			// 
			// group_Delete
			// 
			this.group_Delete.Controls.Add(this.imageDataTool_Delete);
			this.group_Delete.Location = new System.Drawing.Point(3, 106);
			this.group_Delete.Name = "group_Delete";
			this.group_Delete.Size = new System.Drawing.Size(379, 100);
			this.group_Delete.TabIndex = 1;
			this.group_Delete.TabStop = false;
			this.group_Delete.Text = "削除";
			// 
			// imageDataTool_Delete
			// 
			this.imageDataTool_Delete.Location = new System.Drawing.Point(10, 15);
			this.imageDataTool_Delete.Name = "imageDataTool_Delete";
			this.imageDataTool_Delete.TabIndex = 0;
			// 
			// group_Change
			// 
			this.group_Change.Controls.Add(this.imageDataTool_Change);
			this.group_Change.Location = new System.Drawing.Point(3, 210);
			this.group_Change.Name = "group_Change";
			this.group_Change.Size = new System.Drawing.Size(379, 100);
			this.group_Change.TabIndex = 2;
			this.group_Change.TabStop = false;
			this.group_Change.Text = "変更";
			// 
			// imageDataTool_Change
			// 
			this.imageDataTool_Change.Location = new System.Drawing.Point(10, 15);
			this.imageDataTool_Change.Name = "imageDataTool_Change";
			this.imageDataTool_Change.TabIndex = 0;
			// 
			// Control_Tab_ImageSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group_Add);
			this.Controls.Add(this.group_Delete);
			this.Controls.Add(this.group_Change);
			this.Name = "Control_Tab_ImageSetting";
			this.Size = new System.Drawing.Size(390, 320);
			this.group_Add.ResumeLayout(false);
			this.group_Delete.ResumeLayout(false);
			this.group_Change.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
