/*
 * Edits the add-in's comparison profiles, kept in one settings XML file under the user's
 * application data folder, while keeping three views of them in step. _doc is the XML that gets
 * saved. _read is the parsed profile list whose dataReaderList feeds the three tab panels. The
 * combo box holds the profile names. Position i in the combo box, dataReaderList[i] and the
 * (i+1)th SettingData child (XPath counts from 1) refer to the same profile, and every add, delete
 * and replace keeps that order. Switching profiles, saving, exporting and closing first validate
 * the panels with IsOk, then call UpdateXml to write the shown profile back before anything else
 * reads it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace SettingXml {
    public partial class MainForm : System.Windows.Forms.Form {
        #region メンバ変数
        /// <summary>
        /// Working copy that save, export and close write out; its root holds a TempFolder element
        /// and one SettingData element per profile.
        /// </summary>
        private XmlDocument _doc;
        /// <summary>
        /// Baseline copy of the XML as last loaded or saved; closing compares its OuterXml with
        /// _doc to decide whether to ask about unsaved changes.
        /// </summary>
        private XmlDocument _prevDoc;
        /// <summary>
        /// Parsed settings whose dataReaderList runs parallel to the combo box items; the panels
        /// read from its entries and UpdateXml writes back into them.
        /// </summary>
        private PPTCompareDLL.Settings.Setting _read;
        /// <summary>
        /// Index of the profile the panels currently show; -1 tells UpdateXml not to write the
        /// panels back, which is used right after a delete while the panels still hold the removed
        /// profile.
        /// </summary>
        private int _curIndex;
        #endregion

        #region コンストラクタ
        public MainForm( ) {
            this.InitializeComponent();

            // Ticking or clearing the default box on the base tab routes to CheckDefault, which
            // moves the IsDefault marks in both _doc and _read.
            this.control_Tab_Base1.DefaultEventHandler += new Control.DefaultChangedEventHandler(control_Tab_Base1_DefaultEventHandler);
        }
        #endregion

        #region イベント処理
        // デフォルトがチェックされた際に呼び出される
        void control_Tab_Base1_DefaultEventHandler(object sender, bool isDefault, string name) {
            CheckDefault(isDefault);
        }

        // フォームがロードされたら呼び出される
        private void MainForm_Load(object sender, EventArgs e) {
            // 設定ファイルを開く
            LoadSettingFile();

            // ヘッダ部にバージョン情報をセット
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            // The status bar shows the executing assembly's four-part version.
            System.Version ver = asm.GetName().Version;
            lbVersion.Text = "バージョン：" + ver.ToString();
        }

        // 作業フォルダボタンが押されたら呼び出される
        private void menu_WorkingFolder_Click(object sender, EventArgs e) {
            Forms.WorkFolderForm dlg = new Forms.WorkFolderForm();
            // The dialog starts from the values in _read, and on OK both _read and the TempFolder
            // element in _doc are updated so the next save carries them.
            dlg.WorkFolderName = this._read.TempFolderName;
            dlg.IsAutoDelete = this._read.AutoDelete;

            DialogResult ret = dlg.ShowDialog();
            if ( ret == DialogResult.OK ) {
                // 作業フォルダのセット
                this._read.TempFolderName = dlg.WorkFolderName;
                this._read.AutoDelete = dlg.IsAutoDelete;

                // AutoDelete is stored as the attribute text "1" or "0", and the folder path as
                // the element text.
                XmlElement folder = this._doc.DocumentElement.SelectSingleNode("TempFolder") as XmlElement;
                if ( dlg.IsAutoDelete ) {
                    folder.SetAttribute("AutoDelete", "1");
                }
                else {
                    folder.SetAttribute("AutoDelete", "0");
                }

                folder.InnerText = dlg.WorkFolderName;
            }
        }

        // 現在の設定を出力するメニューが押された場合に呼び出される
        private void menu_export_Click(object sender, EventArgs e) {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "XMLファイル|*.xml";
            // The suggested name carries the current time to the hour, so exports made within the
            // same hour suggest the same name.
            fileDialog.FileName = string.Format("PowerPointSetting{0}", DateTime.Now.ToString("yyyyMMddHH"));
            // Validation runs before the dialog so invalid panel values are never exported;
            // UpdateXml then copies the shown profile into _doc.
            if ( !this.IsOk() ) {
                return;
            }

            UpdateXml();
            DialogResult ret = fileDialog.ShowDialog();
            if ( ret == DialogResult.OK ) {
                this._doc.Save(fileDialog.FileName);
            }
        }

        // ヘルプが押された時に呼び出される
        void menu_Help_Click(object sender, EventArgs e) {
            // The manual is looked up next to the executable; starting it by path hands it to the
            // shell's associated viewer (on Mono, xdg-open), and any failure to start is ignored without a message.
            string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "新旧文書PowerPoint設定ツール操作手順書.pdf");
            if ( !System.IO.File.Exists(path) ) {
                MessageBox.Show(
                    Properties.Resources.ErrorNoManualFile,
                    Properties.Resources.AppName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error
                );
                return;
            }

            try {
                System.Diagnostics.Process app = new System.Diagnostics.Process();
                app.StartInfo.FileName = path;
                if ( Environment.OSVersion.Platform == PlatformID.Unix ) {
                    app.StartInfo.FileName = "xdg-open";
                    app.StartInfo.Arguments = "\"" + path + "\"";
                }
                app.Start();
            }
            catch ( Exception ) {
            }
        }

        // フォームが閉じられようとしている時に呼び出される
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            // Invalid panel values keep the form open, so they are neither saved nor dropped
            // without notice.
            if ( !this.IsOk() ) {
                e.Cancel = true;
                return;
            }

            // UpdateXml must run before the comparison; otherwise edits still sitting in the
            // panels would not be in _doc and no prompt would appear.
            UpdateXml();
            if ( this._doc.OuterXml != this._prevDoc.OuterXml ) {
                DialogResult dr = MessageBox.Show(
                    Properties.Resources.InfoFormClose,
                    Properties.Resources.AppName,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question
                );
                // Yes saves to the application data file and then closes, No closes and discards
                // the changes, and Cancel keeps the form open.
                if ( dr == DialogResult.Yes ) {
                    // 保存
                    string fullPath = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Renleno\新旧文書 PowerPoint版"), "Setting.xml");
                    this._doc.Save(fullPath);
                }
                else if ( dr == DialogResult.No ) {
                    return;
                }
                else {
                    e.Cancel = true;
                    return;
                }
            }
        }

        // メニュ→保存が押された時に呼び出される
        private void menu_Save_Click(object sender, EventArgs e) {
            if ( !IsOk() ) {
                return;
            }
            UpdateXml();

            string fullPath = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Renleno\新旧文書 PowerPoint版"), "Setting.xml");
            this._doc.Save(fullPath);
            // Reloading the baseline from the written file means a later close finds no pending
            // changes.
            this._prevDoc.Load(fullPath);

            MessageBox.Show(Properties.Resources.InfoSaved, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // メニュ→インポートが押されたら呼び出される
        private void menu_import_Click(object sender, EventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XMLファイル|*.xml";

            DialogResult ret = dlg.ShowDialog();
            if ( ret != DialogResult.OK ) {
                return;
            }

            if ( MessageBox.Show(Properties.Resources.InfoImportMessage, Properties.Resources.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes ) {
                return;
            }

            try {
                // OpenXmlFile replaces _doc, _read and _prevDoc together, so earlier unsaved edits
                // are dropped and the imported file becomes the new baseline; it reaches the
                // application data file only on a later save.
                this.OpenXmlFile(dlg.FileName);
            }
            catch {
                MessageBox.Show(Properties.Resources.ErrorCannotLoadSettingXml, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failed OpenXmlFile has already cleared the combo box and _doc, so the saved
                // settings are opened again.
                this.LoadSettingFile();
            }
        }

        // 設定を追加が押されたら呼び出される
        private void addSettingMenu_Click(object sender, EventArgs e) {
            Forms.AddSettingForm dlg = new Forms.AddSettingForm();
            // Every existing profile name is handed to the dialog before it opens.
            foreach ( object o in this.selectComboBox.Items ) {
                dlg.SetCurrentSettingName(o.ToString());
            }

            if ( dlg.ShowDialog() != DialogResult.OK ) {
                return;
            }

            // setting.xmlをロード
            XmlDocument docSetting = new XmlDocument();
            // A new profile is copied from the first SettingData in the embedded template; its
            // Name is overwritten only when the dialog returned a non-empty name.
            docSetting.LoadXml(Properties.Resources.Setting);

            XmlElement newElement = docSetting.DocumentElement.SelectSingleNode("SettingData") as XmlElement;
            if ( !string.IsNullOrEmpty(dlg.SettingName) ) {
                newElement.SetAttribute("Name", dlg.SettingName);
            }

            // 追加内容を設定情報に登録
            PPTCompareDLL.Settings.Setting.DataReader dr = new PPTCompareDLL.Settings.Setting.DataReader();
            // The new reader is parsed from the same element that is copied into _doc, so both
            // start with identical content.
            dr.LoadSettingXml(newElement);

            //読み込んだ情報をインポート
            XmlNode import = this._doc.ImportNode(newElement, true);

            // ImportNode makes a deep copy owned by _doc, which AppendChild needs because the
            // template element belongs to another document. Appending at the end puts the node at
            // the same position as the reader added to the end of the list.
            this._doc.DocumentElement.AppendChild(import);  // メインの設定情報に追加

            // コンボボックスを再設定
            this.selectComboBox.Items.Add(dlg.SettingName);
            // The reader is added before the selection moves, because selecting the new last item
            // fires the selection handler, which saves the panels into the previous profile and
            // then loads dataReaderList at the last index.
            this._read.dataReaderList.Add(dr);

            // 設定を再表示
            this.selectComboBox.SelectedIndex = this.selectComboBox.Items.Count - 1;    //常に最後を選択しているものにする
            this.tabControl.SelectedIndex = 0;  //「基本設定」を開く
            // Delete and the default box are enabled only when two or more profiles exist, so the
            // last profile cannot be removed from the UI.
            this.deleteSettingMenu.Enabled = selectComboBox.Items.Count > 1; //１件以上の時は「削除」ボタンを有効化

            // 「デフォルトにする」を1件以上の時に表示許可する
            this.control_Tab_Base1.NameSetting.IsEnabledDefault = (selectComboBox.Items.Count > 1);
        }

        // 設定を削除するボタンが押されたら呼び出される
        private void deleteSettingMenu_Click(object sender, EventArgs e) {
            // The last remaining profile is never deleted.
            if ( selectComboBox.Items.Count <= 1 ) {
                return;
            }

            DialogResult ret = MessageBox.Show(Properties.Resources.InfoSettingDelete, Properties.Resources.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if ( ret != DialogResult.Yes ) {
                return;
            }

            // 現在の設定を削除する
            int nowIndex = selectComboBox.SelectedIndex + 1;
            // XPath positions count from 1, so combo index 2 (the third profile) selects
            // SettingData[3]; other root children such as TempFolder do not shift this count,
            // because the step matches only SettingData elements.
            string path = string.Format("SettingData[{0}]", nowIndex);
            XmlNode deleteNode = this._doc.DocumentElement.SelectSingleNode(path);
            deleteNode.ParentNode.RemoveChild(deleteNode);

            // デフォルトを探すかセットなおす
            bool isChangeDefault = false;
            // If the deleted profile was the default, the first remaining SettingData is marked
            // default and named in the status bar.
            XmlElement defNode = (this._doc.DocumentElement.SelectSingleNode("SettingData[@IsDefault='1']") as XmlElement);
            if ( defNode == null ) {
                // 中に１つもなかったら先頭を取得
                defNode = this._doc.DocumentElement.SelectSingleNode("SettingData") as XmlElement;
                defNode.SetAttribute("IsDefault", "1");

                isChangeDefault = true;
                this.control_Tab_Base1.NameSetting.IsDefault = true;
                lbDefaultName.Text = "デフォルトの設定：" + defNode.GetAttribute("Name");
            }

            // 現在の設定情報を削除する
            int deletedIndex = nowIndex - 1;
            // Removing the same index from the reader list and from the combo box keeps the views
            // aligned with the XML.
            this._read.dataReaderList.RemoveAt(deletedIndex);
            // With _curIndex at -1, the selection handler skips validation and UpdateXml skips the
            // write-back, so the panels, still showing the removed profile, never overwrite a
            // neighbour. It is set before the item is removed, since removing the selected item
            // may itself clear the selection and raise the handler.
            this._curIndex = -1;    // 削除がかかった時はupdatexmlをしない
            this.selectComboBox.Items.RemoveAt(deletedIndex);
            // The next profile moves into the freed index, and deleting the last one selects the
            // new last; for example, deleting index 2 of 3 leaves two items and selects index 1.
            if ( deletedIndex < this.selectComboBox.Items.Count ) {
                this.selectComboBox.SelectedIndex = (deletedIndex);
            }
            else {
                this.selectComboBox.SelectedIndex = this.selectComboBox.Items.Count - 1;
            }

            this.deleteSettingMenu.Enabled = ( selectComboBox.Items.Count > 1 ); //１件以上の時は「削除」ボタンを有効化
            // 「デフォルトにする」を1件以上の時に表示許可する
            this.control_Tab_Base1.NameSetting.IsEnabledDefault = ( selectComboBox.Items.Count > 1 );

            // The first reader takes the default mark too, and the checkbox follows it when the
            // first profile is the one now shown.
            if ( isChangeDefault ) {
                this._read.dataReaderList[0].IsDefault = true;
                this.control_Tab_Base1.NameSetting.IsDefault = ( this._curIndex == 0 );
                isChangeDefault = false;
            }
        }

        // タグが変更されたら確定する
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
            // A name typed on the base tab is copied into the combo item when the user switches
            // tabs, and the status bar follows it if this profile is the default.
            this.selectComboBox.Items[this._curIndex] = this.control_Tab_Base1.NameSetting.StyleName;
            if ( this.control_Tab_Base1.NameSetting.IsDefault ) {
                lbDefaultName.Text = "デフォルトの設定：" + this.control_Tab_Base1.NameSetting.StyleName;
            }
        }

        // 設定内容を変更したら呼び出される
        private void selectComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            // Returning on an unchanged index stops re-entry when the handler itself puts the
            // selection back after failed validation, and also when OpenXmlFile sets _curIndex
            // before SelectedIndex.
            if ( this._curIndex == this.selectComboBox.SelectedIndex ) {
                return;
            }

            if ( this._curIndex != -1 ) {
                // チェック
                if ( !IsOk() ) {
                    this.selectComboBox.SelectedIndex = this._curIndex;
                    return;
                }

                // The old item's text takes the name from the panel before UpdateXml saves that
                // old profile and loads the newly selected one.
                this.selectComboBox.Items[this._curIndex] = this.control_Tab_Base1.NameSetting.StyleName;

                if ( this.control_Tab_Base1.NameSetting.IsDefault ) {
                    this.lbDefaultName.Text = "デフォルトの設定：" + this.control_Tab_Base1.NameSetting.StyleName;
                }
            }

            this.UpdateXml();
            // _curIndex changes only after UpdateXml, which still needs the old index to know
            // where to write.
            this._curIndex = this.selectComboBox.SelectedIndex;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 各パネルチェック
        /// </summary>
        private bool IsOk( ) {
            // Panels are checked in tab order; the first failure shows its message, switches to
            // that tab and stops.
            string strErrorMsg;
            if ( !this.control_Tab_Base1.IsOk(out strErrorMsg) ) {
                MessageBox.Show(strErrorMsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.tabControl.SelectedIndex = 0;
                return false;
            }
            if ( !this.control_Tab_FontSetting1.IsOk(out strErrorMsg) ) {
                MessageBox.Show(strErrorMsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.tabControl.SelectedIndex = 1;
                return false;
            }
            if ( !this.control_Tab_ImageSetting1.IsOk(out strErrorMsg) ) {
                MessageBox.Show(strErrorMsg, Properties.Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.tabControl.SelectedIndex = 2;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 現在のコンボボックスで選択されているStyleNameで情報を再ロード
        /// </summary>
        private void UpdateXml( ) {
            // Builds a fresh SettingData element from the three panels, with FontStyle and
            // ImageStyle children, and loads it into the reader at the old index.
            XmlElement styleNode = null;
            if ( this._curIndex != -1 ) {
                styleNode = this._doc.CreateElement("SettingData");
                this.control_Tab_Base1.SaveSettingXml(styleNode);

                XmlElement fontStyle = this._doc.CreateElement("FontStyle");
                styleNode.AppendChild(fontStyle);
                this.control_Tab_FontSetting1.SaveSettingXml(fontStyle);

                XmlElement imageStyle = this._doc.CreateElement("ImageStyle");
                styleNode.AppendChild(imageStyle);
                this.control_Tab_ImageSetting1.SaveSettingXml(imageStyle);

                // Writing into the reader has to come before the panels are reloaded from the
                // selected entry below, because reloading overwrites what the panels hold; when
                // both indexes are equal, this just round-trips the same profile.
                this._read.dataReaderList[this._curIndex].LoadSettingXml(styleNode);
            }

            // 再読込
            this.control_Tab_Base1.ReadSettingData(this._read.dataReaderList[this.selectComboBox.SelectedIndex]);
            this.control_Tab_FontSetting1.ReadFontStyle(this._read.dataReaderList[this.selectComboBox.SelectedIndex]);
            this.control_Tab_ImageSetting1.ReadImageStyle(this._read.dataReaderList[this.selectComboBox.SelectedIndex]);

            if ( this._curIndex != -1 && styleNode != null ) {
                // The new element is inserted where the old one was and the old one removed, so
                // the profile keeps its position; for example, _curIndex 1 replaces
                // SettingData[2].
                XmlNode oldNode = this._doc.SelectSingleNode(string.Format(".//SettingData[{0}]", this._curIndex + 1));
                oldNode.ParentNode.InsertAfter(styleNode, oldNode); //新しいものを挿入
                oldNode.ParentNode.RemoveChild(oldNode);    //古いものを削除
            }
        }

        /// <summary>
        /// xmlとComboboxの状態を初期化
        /// </summary>
        private void LoadSettingFile( ) {
            // A missing file is first created from the template; a file that fails to open is
            // overwritten with the template and opened again, and a second failure propagates to
            // the caller.
            string settingXml = System.IO.Path.Combine(
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Renleno\新旧文書 PowerPoint版"),
                "Setting.xml"
            );

            if ( !System.IO.File.Exists(settingXml) ) {
                this.CreateDefaultXml(settingXml);
            }

            try {
                this.OpenXmlFile(settingXml);
            }
            catch {
                this.CreateDefaultXml(settingXml);
                this.OpenXmlFile(settingXml);
            }
        }

        private void CreateDefaultXml(string xmlFileName) {
            // The folder is created first so that Save can write the file.
            if ( !System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(xmlFileName)) ) {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(xmlFileName));
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Properties.Resources.Setting);

            XmlNode deployFolderElement = doc.DocumentElement.SelectSingleNode("TempFolder");
            if ( deployFolderElement != null ) {
                // The working folder defaults to a folder named from AddinAppName under the user's
                // Personal folder.
                deployFolderElement.InnerText = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Properties.Resources.AddinAppName);
            }

            // Only the first SettingData is named and marked default, and only the first
            // Description anywhere in the document gets the text.
            XmlElement xmlSetting = doc.DocumentElement.SelectSingleNode("SettingData") as XmlElement;
            if ( xmlSetting != null ) {
                xmlSetting.SetAttribute("Name", "デフォルト");
                xmlSetting.SetAttribute("IsDefault", "1");
            }

            XmlNode node = doc.SelectSingleNode(@".//Description");
            if ( node != null ) {
                node.InnerText = "デフォルトの設定となります。";
            }

            doc.Save(xmlFileName);
        }

        /// <summary>
        /// xmlを指定してXMLの表示, _readのロード, コンボボックスの初期化
        /// </summary>
        /// <param name="fileName"></param>
        private void OpenXmlFile(string fileName) {
            this.selectComboBox.Items.Clear();

            // 設定ツールのXML
            this._doc = new XmlDocument();
            // The same file is read three times: into _doc for editing, into _read for the panels,
            // and into _prevDoc as the unchanged baseline. A null resolver keeps Load from
            // fetching external resources such as a DTD named in the file.
            this._doc.XmlResolver = null;
            this._doc.Load(fileName);

            // Compare君がつかうXML
            this._read = new PPTCompareDLL.Settings.Setting();
            this._read.ReadSettingXml(fileName);

            this._prevDoc = new XmlDocument();
            this._prevDoc.XmlResolver = null;
            this._prevDoc.Load(fileName);

            // コンボボックスに設定を追加
            var settingDataList = this._read.dataReaderList;
            foreach ( var dr in settingDataList ) {
                this.selectComboBox.Items.Add(dr.StyleName);
            }
            // The combo box is filled in reader order, which matches the order of the SettingData
            // elements.
            this.deleteSettingMenu.Enabled = ( this.selectComboBox.Items.Count > 1 ); //１件以上の時は「削除」ボタンを有効化

            // 「デフォルトにする」を1件以上の時に表示許可する
            this.control_Tab_Base1.NameSetting.IsEnabledDefault = ( this.selectComboBox.Items.Count > 1 );

            //先頭を選択状態にさせる
            this._curIndex = 0;
            // _curIndex is set first so the selection handler returns at once; the panels are then
            // filled directly from entry 0, which assumes the file holds at least one profile.
            this.selectComboBox.SelectedIndex = 0;

            // 先頭の項目を表示する
            this.control_Tab_Base1.ReadSettingData(settingDataList[0]);
            this.control_Tab_FontSetting1.ReadFontStyle(settingDataList[0]);
            this.control_Tab_ImageSetting1.ReadImageStyle(settingDataList[0]);

            // デフォルトを探す
            XmlElement defNode = (this._doc.DocumentElement.SelectSingleNode("SettingData[@IsDefault='1']") as XmlElement);
            // When no profile is marked default, the first one is marked in _doc, in _read and on
            // the checkbox. _prevDoc is left unmarked, so a later close sees a difference and asks
            // to save.
            if ( defNode == null ) {
                // 中に１つもなかったら先頭を取得
                defNode = this._doc.DocumentElement.SelectSingleNode("SettingData") as XmlElement;
                defNode.SetAttribute("IsDefault", "1");

                this._read.dataReaderList[0].IsDefault = true;
                this.control_Tab_Base1.NameSetting.IsDefault = true;
            }

            lbDefaultName.Text = "デフォルトの設定：" + defNode.GetAttribute("Name");
        }

        /// <summary>
        /// デフォルト情報を取得し画面に反映させる
        /// </summary>
        /// <param name="isCheck"></param>
        private void CheckDefault(bool isCheck) {
            // All IsDefault marks in _doc and _read are cleared first so that exactly one profile
            // ends up marked; positions in the node list match reader indexes.
            XmlNodeList xlnode = this._doc.SelectNodes(".//SettingData");
            foreach ( XmlElement e in xlnode ) {
                e.SetAttribute("IsDefault", "0");
            }
            foreach ( var dlist in this._read.dataReaderList ) {
                dlist.IsDefault = false;
            }

            // Ticking the box makes the shown profile the default.
            if ( isCheck ) {
                XmlElement e = (xlnode[this._curIndex]) as XmlElement;
                e.SetAttribute("IsDefault", "1");
                this._read.dataReaderList[this._curIndex].IsDefault = true;
                lbDefaultName.Text = "デフォルトの設定：" + this._read.dataReaderList[this._curIndex].StyleName;
            }
            else {
                // Clearing the box hands the default to another profile: the second one when the
                // shown profile is first, otherwise the first. For example, clearing it on index 0
                // of three marks index 1. The box is enabled only when two or more profiles exist,
                // so index 1 is there.
                if ( this._curIndex == 0 ) {
                    XmlElement e = (xlnode[this._curIndex + 1]) as XmlElement;
                    e.SetAttribute("IsDefault", "1");
                    this._read.dataReaderList[this._curIndex + 1].IsDefault = true;
                    lbDefaultName.Text = "デフォルトの設定：" + this._read.dataReaderList[this._curIndex + 1].StyleName;
                }
                else {
                    XmlElement e = xlnode[0] as XmlElement;
                    e.SetAttribute("IsDefault", "1");
                    this._read.dataReaderList[0].IsDefault = true;
                    lbDefaultName.Text = "デフォルトの設定：" + this._read.dataReaderList[0].StyleName;
                }
            }
        }
        #endregion
    }
}
