/*
 * Dialog for the working folder the add-in writes its comparison results to, and whether that
 * folder is emptied automatically. The folder can be typed or picked with the browse button.
 */
using System;
using System.Windows.Forms;

namespace SettingXml.Forms
{
	/// <summary>
	/// Holds no state of its own. The caller sets WorkFolderName and IsAutoDelete, shows the form,
	/// and reads them back when ShowDialog returns OK, which btn_OK and the Enter key give; Cancel
	/// and Esc give Cancel.
	/// </summary>
	public class WorkFolderForm : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Label label1;
		private TextBox text_WorkFolder;
		private Button btn_Browse;
		private CheckBox check_AutoDelete;
		private Button btn_OK;
		private Button btn_Cancel;

		public WorkFolderForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 作業フォルダ
		/// </summary>
		public string WorkFolderName
		{
			// Returns the text as typed, with no check: it may be empty or name a folder that does
			// not exist.
			get { return this.text_WorkFolder.Text; }
			set { this.text_WorkFolder.Text = value; }
		}

		/// <summary>
		/// 自動削除するかどうか
		/// </summary>
		public bool IsAutoDelete
		{
			get { return this.check_AutoDelete.Checked; }
			set { this.check_AutoDelete.Checked = value; }
		}

		/// <summary>
		/// フォルダの選択
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btn_Browse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			// The dialog opens at the typed path; cancelling it leaves the text unchanged.
			dlg.SelectedPath = this.text_WorkFolder.Text;

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.text_WorkFolder.Text = dlg.SelectedPath;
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
			this.label1 = new System.Windows.Forms.Label();
			this.text_WorkFolder = new System.Windows.Forms.TextBox();
			this.btn_Browse = new System.Windows.Forms.Button();
			this.check_AutoDelete = new System.Windows.Forms.CheckBox();
			this.btn_OK = new System.Windows.Forms.Button();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(155, 12);
			this.label1.TabIndex = 5;
			this.label1.Text = "作業フォルダを指定してください。";
			// 
			// text_WorkFolder
			// 
			this.text_WorkFolder.Location = new System.Drawing.Point(9, 24);
			this.text_WorkFolder.Name = "text_WorkFolder";
			this.text_WorkFolder.Size = new System.Drawing.Size(300, 19);
			this.text_WorkFolder.TabIndex = 1;
			// 
			// btn_Browse
			// 
			this.btn_Browse.Location = new System.Drawing.Point(315, 22);
			this.btn_Browse.Name = "btn_Browse";
			this.btn_Browse.Size = new System.Drawing.Size(50, 23);
			this.btn_Browse.TabIndex = 2;
			this.btn_Browse.Text = "参照";
			this.btn_Browse.UseVisualStyleBackColor = true;
			this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
			// 
			// check_AutoDelete
			// 
			this.check_AutoDelete.AutoSize = true;
			this.check_AutoDelete.Location = new System.Drawing.Point(9, 53);
			this.check_AutoDelete.Name = "check_AutoDelete";
			this.check_AutoDelete.Size = new System.Drawing.Size(220, 16);
			this.check_AutoDelete.TabIndex = 3;
			this.check_AutoDelete.Text = "作業フォルダのファイルを自動で削除する";
			this.check_AutoDelete.UseVisualStyleBackColor = true;
			// 
			// btn_OK
			// 
			this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btn_OK.Location = new System.Drawing.Point(229, 78);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(65, 23);
			this.btn_OK.TabIndex = 4;
			this.btn_OK.Text = "OK";
			this.btn_OK.UseVisualStyleBackColor = true;
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(300, 78);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(65, 23);
			this.btn_Cancel.TabIndex = 5;
			this.btn_Cancel.Text = "キャンセル";
			this.btn_Cancel.UseVisualStyleBackColor = true;
			// 
			// WorkFolderForm
			// 
			this.AcceptButton = this.btn_OK;
			this.CancelButton = this.btn_Cancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(372, 108);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.text_WorkFolder);
			this.Controls.Add(this.btn_Browse);
			this.Controls.Add(this.check_AutoDelete);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.btn_Cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "WorkFolderForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "作業フォルダ";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
