/*
 * Dialog that asks for the name of a new setting and builds its XML element. OK is enabled only
 * while the box holds text. Names registered through SetCurrentSettingName are checked when the
 * dialog closes with OK. GetSettingElement returns a template element carrying the entered name.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using SettingXml.Properties;

namespace SettingXml.Forms
{
	public class AddSettingForm : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Button btn_Cancel;
		private Button btn_OK;
		private TextBox text_SettingName;
		private Label label1;

		/// <summary>
		/// Names already in use. The HashSet ignores repeated additions and compares
		/// case-sensitively.
		/// </summary>
		private HashSet<string> setCurName_ = new HashSet<string>();

		public AddSettingForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 追加する設定名
		/// </summary>
		public string SettingName
		{
			get { return this.text_SettingName.Text; }
			set { this.text_SettingName.Text = value; }
		}

		/// <summary>
		/// フォームのロード処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddSettingForm_Load(object sender, EventArgs e)
		{
			// The box starts with the designer's placeholder text, so OK is enabled on first show
			// unless the caller set SettingName to empty.
			this.btn_OK.Enabled = this.text_SettingName.Text.Length > 0;
		}

		private void text_SettingName_TextChanged(object sender, EventArgs e)
		{
			this.btn_OK.Enabled = this.text_SettingName.Text.Length > 0;
		}

		/// <summary>
		/// 表示されている設定値を取得
		/// </summary>
		/// <returns></returns>
		public XmlElement GetSettingElement()
		{
			// A fresh document is loaded from the template on every call. The returned element
			// belongs to that document, so it must be imported before it is added to another
			// XmlDocument.
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Resources.Setting);

			// 追加する設定名を追加
			doc.DocumentElement.SetAttribute("Name", this.text_SettingName.Text);
			return doc.DocumentElement;
		}

		/// <summary>
		/// 現在の設定名を保持しておいてほかの設定追加で同じ名前になったらエラーを出すようにしている。
		/// エラーは、すでにファイルに反映済みのものとの整合チェックをしていません。
		/// </summary>
		/// <param name="name"></param>
		public void SetCurrentSettingName(string name)
		{
			setCurName_.Add(name);
		}

		/// <summary>
		/// 設定追加フォームが閉まる際のセッティング
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddSettingForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				// Only an exact match counts. Any answer but Yes cancels the close so the name can
				// be edited; Yes closes with the duplicate name.
				if (setCurName_.Contains(this.text_SettingName.Text))
				{
					if (MessageBox.Show(Resources.InfoSameSettingNameExist, Resources.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
						!= DialogResult.Yes)
					{
						e.Cancel = true;
						return;
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		private void InitializeComponent()
		{
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.btn_OK = new System.Windows.Forms.Button();
			this.text_SettingName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(197, 49);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(65, 23);
			this.btn_Cancel.TabIndex = 3;
			this.btn_Cancel.Text = "キャンセル";
			this.btn_Cancel.UseVisualStyleBackColor = true;
			// 
			// btn_OK
			// 
			this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_OK.Location = new System.Drawing.Point(126, 49);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(65, 23);
			this.btn_OK.TabIndex = 2;
			this.btn_OK.Text = "OK";
			this.btn_OK.UseVisualStyleBackColor = true;
			// 
			// text_SettingName
			// 
			this.text_SettingName.Location = new System.Drawing.Point(9, 24);
			this.text_SettingName.Name = "text_SettingName";
			this.text_SettingName.Size = new System.Drawing.Size(253, 19);
			this.text_SettingName.TabIndex = 1;
			this.text_SettingName.Text = "追加する設定名";
			this.text_SettingName.TextChanged += new System.EventHandler(this.text_SettingName_TextChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(155, 12);
			this.label1.TabIndex = 4;
			this.label1.Text = "設定の名前を入力してください。";
			// 
			// AddSettingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(267, 80);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.text_SettingName);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "AddSettingForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "設定の追加";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddSettingForm_FormClosing);
			this.Load += new System.EventHandler(this.AddSettingForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
