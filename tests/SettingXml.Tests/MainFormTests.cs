/*
 * Drives the settings editor window through the Harness base class, with each test starting from a
 * fresh temporary application data folder. A test opens MainForm, queues answers for the modal
 * dialogs its next steps will open, calls the form's private menu handlers by name and reads its
 * private fields. The saved Setting.xml is read back with the library's Setting reader, so saved
 * values are checked as the comparison library sees them. Seen collects each answered dialog's
 * text in order, and the tests use it to assert which messages appeared and how many.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SettingXml.Control;
using Xunit;

namespace SettingXml.Tests
{
	public class MainFormTests : Harness
	{
		/// <summary>
		/// Lists the names of profiles whose IsDefault attribute is "1" in the form's in-memory
		/// document; the tests expect one name at a time.
		/// </summary>
		string[] Defaults => Doc.SelectNodes("//SettingData[@IsDefault='1']/@Name").Cast<XmlNode>().Select(n => n.Value).ToArray();
		System.Windows.Forms.Control Tool(string panel, string name) => Ctl<System.Windows.Forms.Control>(panel, name);
		/// <summary>
		/// Queues OK for the message that saving shows, then runs the save handler.
		/// </summary>
		void Save() { Answer(Press(DialogResult.OK)); Do("menu_Save_Click"); }

		[Fact]
		public void Start_MakesTheFileFromTheTemplate_AndShowsTheDefault()
		{
			// A truncated, unparsable file is written first. Opening the form must replace it with
			// a single default profile that carries all six styles.
			Directory.CreateDirectory(Path.GetDirectoryName(SettingFile));
			File.WriteAllText(SettingFile, "<Setting><SettingData");
			Open();

			Assert.Equal(new object[] { "デフォルト" }, Combo.Items.Cast<object>());
			Assert.Equal("デフォルトの設定：デフォルト", Status);
			Assert.StartsWith("バージョン：1.0.0", Get<ToolStripStatusLabel>("lbVersion").Text);
			var profile = Saved().dataReaderList.Single();
			Assert.True(profile.IsDefault);
			Assert.All(new object[] { profile.AddFont, profile.DeleteFont, profile.ChangeFont, profile.AddImage, profile.DeleteImage, profile.ChangeImage }, Assert.NotNull);
		}

		[Fact]
		public void Switch_WritesTheShownProfileBack_AndShowsTheChosenOne()
		{
			Open();
			AddProfile("B");
			Ctl<TextBox>("control_Tab_Base1", "description_textBox").Text = "about B";
			// Switching the selection alone, with no save, writes the edited description into both
			// the XML document and the read Setting.
			Combo.SelectedIndex = 0;

			Assert.Equal("about B", Doc.SelectSingleNode("//SettingData[2]/Description").InnerText);
			Assert.Equal("about B", Read.dataReaderList[1].Description);
			Assert.Equal("デフォルト", Ctl<TextBox>("control_Tab_Base1", "name_textBox").Text);
		}

		[Fact]
		public void Add_NeedsAName_AndAsksBeforeReusingOne()
		{
			Open();
			bool okWhenEmpty = true;
			// The first answer empties the name box to record whether OK is enabled, then enters
			// the existing name. No answers the duplicate-name question, which is Seen[1], and
			// Cancel closes the dialog shown after it.
			Answer(f => {
					All(f).OfType<TextBox>().First().Text = "";
					okWhenEmpty = All(f).OfType<Button>().First(b => b.Text == "OK").Enabled;
					All(f).OfType<TextBox>().First().Text = "デフォルト";
					f.DialogResult = DialogResult.OK;
				},
				Press(DialogResult.No), Press(DialogResult.Cancel));
			Do("addSettingMenu_Click");
			Assert.False(okWhenEmpty);
			Assert.Contains(Res("InfoSameSettingNameExist"), Seen[1]);
			Assert.Single(Combo.Items);

			AddProfile("B");
			Assert.Equal(new object[] { "デフォルト", "B" }, Combo.Items.Cast<object>());
			// A new profile is appended as the second SettingData and becomes the selected one.
			Assert.Equal(1, Combo.SelectedIndex);
			Assert.Equal("B", Doc.SelectSingleNode("//SettingData[2]/@Name").Value);
		}

		[Fact]
		public void Delete_Asks_KeepsTheLastProfile_AndMovesADeletedDefaultToTheFirst()
		{
			Open();
			// With only one profile, delete does nothing and opens no dialog.
			Do("deleteSettingMenu_Click");
			Assert.Single(Combo.Items);
			Assert.Empty(Seen);

			AddProfile("B");
			AddProfile("C");
			Combo.SelectedIndex = 0;
			Answer(Press(DialogResult.No));
			// Answering No to the confirmation keeps all three profiles.
			Do("deleteSettingMenu_Click");
			Assert.Equal(3, Combo.Items.Count);
			Answer(Press(DialogResult.Yes));
			Do("deleteSettingMenu_Click");

			Assert.Equal(new object[] { "B", "C" }, Combo.Items.Cast<object>());
			// The deleted first profile held the default mark, so the mark moves to the new first
			// profile, B, in the document, in the read Setting and in the status bar.
			Assert.Equal(new[] { "B" }, Defaults);
			Assert.True(Read.dataReaderList[0].IsDefault);
			Assert.Equal("デフォルトの設定：B", Status);
			// Switching away and back checks that the moved mark survives the write-back on switch
			// and shows in the checkbox.
			Combo.SelectedIndex = 1;
			Combo.SelectedIndex = 0;
			Assert.Equal(new[] { "B" }, Defaults);
			Assert.True(Ctl<CheckBox>("control_Tab_Base1", "isDefault_check").Checked);
		}

		[Fact]
		public void BaseTab_DefaultBoxMovesTheMark_AndTheBaseValuesSave()
		{
			Open();
			AddProfile("B");
			var box = Ctl<CheckBox>("control_Tab_Base1", "isDefault_check");
			// Checking the box moves the mark from the previous default. Unchecking hands it back
			// to the first profile here.
			box.Checked = true;
			Assert.Equal(new[] { "B" }, Defaults);
			Assert.Equal("デフォルトの設定：B", Status);
			box.Checked = false;
			Assert.Equal(new[] { "デフォルト" }, Defaults);
			box.Checked = true;

			Ctl<TextBox>("control_Tab_Base1", "name_textBox").Text = "B2";
			Ctl<TextBox>("control_Tab_Base1", "description_textBox").Text = "about B2";
			Ctl<NumericUpDown>("control_Tab_Base1", "match_UpDown").Value = 80;
			// radio_LeftOld saves as IsNewColumnLeft false. The untouched space strings save as
			// "_" and "＿".
			Ctl<RadioButton>("control_Tab_Base1", "radio_LeftOld").Checked = true;
			Save();

			var saved = Saved().dataReaderList;
			Assert.Equal(new[] { false, true }, saved.Select(p => p.IsDefault));
			Assert.Equal("B2", saved[1].StyleName);
			Assert.Equal("about B2", saved[1].Description);
			Assert.Equal(80, saved[1].MatchRate);
			Assert.False(saved[1].IsNewColumnLeft);
			Assert.Equal("_", saved[1].SpaceStr_half);
			Assert.Equal("＿", saved[1].SpaceStr_wide);
		}

		[Fact]
		public void TextTab_SavesTheThreeStyles_AndRefusesAnEmptyMarker()
		{
			Open();
			var add = Tool("control_Tab_FontSetting1", "fontDataTool_Add");
			var change = Tool("control_Tab_FontSetting1", "fontDataTool_Change");
			// An empty marker text on the add style makes save show an error and leave the file
			// unchanged, so the saved add text is still the template's.
			In<TextBox>(add, "showText_textBox").Text = "";
			Save();
			Assert.Contains(Res("ErrorIsEmptyShowText"), Seen.Single());
			Assert.Equal("追加", Saved().dataReaderList[0].AddFont.Text);

			In<TextBox>(add, "showText_textBox").Text = "ADD";
			// The expected font name is taken from the combo's own text after selecting index 1.
			In<ComboBox>(change, "fontType_comboBox").SelectedIndex = 1;
			In<NumericUpDown>(change, "fontSize_UpDown").Value = 12.5m;
			In<CheckBox>(change, "bold_check").Checked = false;
			In<CheckBox>(change, "italic_check").Checked = true;
			In<CheckBox>(change, "underLine_check").Checked = true;
			In<CheckBox>(change, "isFontColor_check").Checked = true;
			Save();

			var p = Saved().dataReaderList[0];
			Assert.Equal("ADD", p.AddFont.Text);
			Assert.Equal(In<ComboBox>(change, "fontType_comboBox").Text, p.ChangeFont.FontName);
			Assert.Equal(12.5, p.ChangeFont.FontSize);
			Assert.Equal(new[] { false, true, true, false }, new[] { p.ChangeFont.IsBold, p.ChangeFont.IsItalic, p.ChangeFont.IsUnderline, p.ChangeFont.IsUseFontColor });
			Assert.Equal("削除", p.DeleteFont.Text);
		}

		[Fact]
		public void ImageTab_SavesTheThreeLineStyles()
		{
			Open();
			var add = Tool("control_Tab_ImageSetting1", "imageDataTool_Add");
			var del = Tool("control_Tab_ImageSetting1", "imageDataTool_Delete");
			// Index 5 of the line type list saves under the name asserted below.
			In<ComboBox>(del, "lineType_comboBox").SelectedIndex = 5;
			In<NumericUpDown>(del, "lineSize_UpDown").Value = 4.5m;
			In<CheckBox>(del, "isLineColor_check").Checked = true;
			In<Panel>(add, "lineColor_panel").BackColor = Color.FromArgb(255, 128, 0);
			Save();

			var p = Saved().dataReaderList[0];
			Assert.Equal("長破線", p.DeleteImage.ImageLineName);
			Assert.Equal(4.5, p.DeleteImage.ImageLineSize);
			Assert.False(p.DeleteImage.IsUseLineColor);
			// Setting the add style's color panel is enough for the saved add style to use a line
			// color.
			Assert.Equal(Color.FromArgb(255, 128, 0), p.AddImage.LineColor);
			Assert.True(p.AddImage.IsUseLineColor);
			// The change style is not touched, so it keeps the template's line type.
			Assert.Equal("点線（角）", p.ChangeImage.ImageLineName);
		}

		[Fact]
		public void Save_WritesTheFile_AndCloseThenAsksNothing()
		{
			Open();
			AddProfile("B");
			Save();
			// Seen now holds the name dialog and the saved message. Closing right after a save
			// asks nothing, so the count stays at two.
			Assert.Contains(Res("InfoSaved"), Seen.Last());
			Assert.Equal(new[] { "デフォルト", "B" }, Saved().dataReaderList.Select(p => p.StyleName));

			Form.Close();
			Assert.True(Form.IsDisposed || !Form.Visible);
			Assert.Equal(2, Seen.Count);
		}

		[Fact]
		public void Import_Asks_ReportsABrokenFile_AndLoadsAGoodOne()
		{
			string broken = Path.Combine(AppData, "broken.xml"), good = Path.Combine(AppData, "good.xml");
			Open();
			File.WriteAllText(broken, "<Setting><SettingData");
			File.WriteAllText(good, Doc.OuterXml.Replace("デフォルト", "Imported"));
			// The answers pick the broken file, confirm the import and acknowledge the load error,
			// after which the profiles are unchanged.
			Answer(PickFile(broken), Press(DialogResult.Yes), Press(DialogResult.OK));
			Do("menu_import_Click");
			Assert.Contains(Res("ErrorCannotLoadSettingXml"), Seen.Last());
			Assert.Equal(new object[] { "デフォルト" }, Combo.Items.Cast<object>());

			// Answering No to the import question leaves the current profiles in place.
			Answer(PickFile(good), Press(DialogResult.No));
			Do("menu_import_Click");
			Assert.Contains(Res("InfoImportMessage"), Seen.Last());
			Assert.Equal(new object[] { "デフォルト" }, Combo.Items.Cast<object>());

			// Once confirmed, the imported profile replaces the list, and its default mark shows
			// in the status bar.
			Answer(PickFile(good), Press(DialogResult.Yes));
			Do("menu_import_Click");
			Assert.Equal(new object[] { "Imported" }, Combo.Items.Cast<object>());
			Assert.Equal("デフォルトの設定：Imported", Status);
		}

		[Fact]
		public void Export_WritesTheCurrentSettingsToThePickedFile()
		{
			string path = Path.Combine(AppData, "export.xml");
			Open();
			AddProfile("B");
			Answer(PickFile(path));
			Do("menu_export_Click");

			var doc = new XmlDocument();
			doc.Load(path);
			// The exported file matches the in-memory document, including the added profile that
			// was never saved.
			Assert.Equal(Doc.OuterXml, doc.OuterXml);
			Assert.Equal(2, doc.SelectNodes("//SettingData").Count);
		}

		[Fact]
		public void WorkingFolder_IsKeptInTheTempFolderElement()
		{
			Open();
			Answer(f => {
				var dlg = (Forms.WorkFolderForm)f;
				// The dialog opens with auto-delete on, and the test sets its properties directly
				// rather than through its controls.
				Assert.True(dlg.IsAutoDelete);
				dlg.WorkFolderName = "/tmp/work";
				dlg.IsAutoDelete = false;
				f.DialogResult = DialogResult.OK;
			});
			Do("menu_WorkingFolder_Click");
			Save();

			var saved = Saved();
			Assert.Equal("/tmp/work", saved.TempFolderName);
			Assert.False(saved.AutoDelete);
			// AutoDelete is written to the document as the attribute value "0".
			Assert.Equal("0", ((XmlElement)Doc.SelectSingleNode("//TempFolder")).GetAttribute("AutoDelete"));
		}

		[Fact]
		public void Help_FindsTheManualNextToTheProgram_OrSaysItIsMissing()
		{
			string manual = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "新旧文書PowerPoint設定ツール操作手順書.pdf");
			// A recorder named xdg-open, first on PATH, stands for the desktop's opener on Mono.
			string bin = Path.Combine(Path.GetTempPath(), "settingxml-opener"), record = Path.Combine(bin, "args");
			Directory.CreateDirectory(bin);
			File.Delete(record);
			// The script writes its arguments to a temp file and then renames it, so the polling
			// below never reads a half-written record.
			File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$0.tmp\" && mv \"$0.tmp\" " + record + "\n");
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			// The ':' separator makes this PATH entry work on Unix-like systems, and the old PATH
			// is restored right after the handler runs.
			Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
			Open();
			try { Do("menu_Help_Click"); }
			finally { Environment.SetEnvironmentVariable("PATH", path); }
			// The opener runs as a separate process, so the test polls for up to about five
			// seconds for its record.
			for (int i = 0; i < 100 && !File.Exists(record); i++) System.Threading.Thread.Sleep(50);
			Assert.Equal(manual + "\n", File.ReadAllText(record));

			// With the manual moved away, Help shows a missing-file error, and the finally block
			// moves the file back even if an assert fails.
			File.Move(manual, manual + ".away");
			try
			{
				Answer(Press(DialogResult.OK));
				Do("menu_Help_Click");
				Assert.Contains(Res("ErrorNoManualFile"), Seen.Single());
			}
			finally { File.Move(manual + ".away", manual); }
		}

		[Fact]
		public void Close_AsksAboutChanges_CancelStays_NoDiscards_YesSaves()
		{
			Open();
			var description = Ctl<TextBox>("control_Tab_Base1", "description_textBox");
			description.Text = "changed";
			// Answering Cancel to the unsaved-changes question keeps the window open.
			Answer(Press(DialogResult.Cancel));
			Form.Close();
			Assert.Contains(Res("InfoFormClose"), Seen.Single());
			Assert.True(Form.Visible);

			Answer(Press(DialogResult.No));
			Form.Close();
			// Answering No closes the window without writing the change.
			Assert.NotEqual("changed", Saved().dataReaderList[0].Description);

			// The previous Close ended that form, so a new one is opened before answering Yes,
			// which saves on close.
			Open();
			Ctl<TextBox>("control_Tab_Base1", "description_textBox").Text = "changed";
			Answer(Press(DialogResult.Yes));
			Form.Close();
			Assert.Equal("changed", Saved().dataReaderList[0].Description);
		}
	}
}
