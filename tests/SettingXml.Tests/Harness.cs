using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PPTCompareDLL.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SettingXml.Tests
{
	/// <summary>Drives MainForm as the program joins it, in a temporary application data folder.</summary>
	public abstract class Harness : IDisposable
	{
		protected static readonly string AppData = Path.Combine(Path.GetTempPath(), "settingxml-tests");
		protected MainForm Form;
		protected readonly List<string> Seen = new List<string>();
		private readonly Queue<Action<Form>> _answers = new Queue<Action<Form>>();
		private readonly Timer _timer = new Timer { Interval = 50 };
		private int _idle;

		static Harness()
		{
			// Mono's ApplicationData folder follows XDG_CONFIG_HOME; Windows' follows APPDATA.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
			Environment.SetEnvironmentVariable("APPDATA", AppData);
			if (Directory.Exists(AppData)) Directory.Delete(AppData, true);
		}

		protected static string SettingFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Renleno", "新旧文書 PowerPoint版", "Setting.xml");

		protected Harness()
		{
			Assert.StartsWith(AppData, SettingFile);
			if (File.Exists(SettingFile)) File.Delete(SettingFile);
			_timer.Tick += (s, e) => {
				Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != Form && f.Visible && f.Modal);
				if (dlg == null) return;
				// A dialog that no test step expected is cancelled after a few seconds, so no test hangs.
				if (_answers.Count == 0 && ++_idle % 100 == 0) _answers.Enqueue(Press(DialogResult.Cancel));
				if (_answers.Count == 0) return;
				// Mono's message box draws its text itself and keeps it in a field.
				object text = dlg.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dlg);
				Seen.Add(text + "|" + string.Join("|", All(dlg).Select(c => c.Text).Where(t => t.Length > 0)));
				// Answered after the tick returns, since an answer may open the next dialog.
				Action<Form> answer = _answers.Dequeue();
				dlg.BeginInvoke(new Action(() => answer(dlg)));
			};
			_timer.Start();
		}

		protected void Open()
		{
			Form = new MainForm();
			Form.Show();
			Application.DoEvents();
		}

		/// <summary>Queues answers, in order, to the modal dialogs that the next steps open.</summary>
		protected void Answer(params Action<Form>[] answers) { foreach (var a in answers) _answers.Enqueue(a); }
		protected static Action<Form> Press(DialogResult r) => f => f.DialogResult = r;
		protected static Action<Form> Click(string text) => f => All(f).OfType<Button>().First(b => b.Text == text).PerformClick();
		protected static Action<Form> Type(string text, DialogResult r) => f => { All(f).OfType<TextBox>().First().Text = text; f.DialogResult = r; };

		protected static Action<Form> PickFile(string path) => f => {
			All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
			All(f).OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
		};
		protected static T In<T>(System.Windows.Forms.Control parent, string name) where T : System.Windows.Forms.Control => (T)All(parent).First(c => c.Name == name);

		protected static string Res(string name) => new System.Resources.ResourceManager("SettingXml.Properties.Resources", typeof(MainForm).Assembly).GetString(name);

		protected static IEnumerable<System.Windows.Forms.Control> All(System.Windows.Forms.Control c) => c.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => new[] { x }.Concat(All(x)));
		protected static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		protected T Get<T>(string name) => Get<T>(Form, name);
		protected void Do(string handler) => Form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { null, EventArgs.Empty });
		protected ComboBox Combo => Get<ComboBox>("selectComboBox");
		protected XmlDocument Doc => Get<XmlDocument>("_doc");
		protected Setting Read => Get<Setting>("_read");
		protected string Status => Get<ToolStripStatusLabel>("lbDefaultName").Text;
		/// <summary>The control named name inside the panel field panel of MainForm.</summary>
		protected T Ctl<T>(string panel, string name) where T : System.Windows.Forms.Control => In<T>(Get<System.Windows.Forms.Control>(panel), name);

		/// <summary>The saved file, read as the library reads it.</summary>
		protected static Setting Saved()
		{
			var s = new Setting();
			s.ReadSettingXml(SettingFile);
			return s;
		}

		protected void AddProfile(string name)
		{
			Answer(Type(name, DialogResult.OK));
			Do("addSettingMenu_Click");
		}

		public void Dispose()
		{
			if (Form != null && !Form.IsDisposed)
			{
				Answer(Press(DialogResult.No), Press(DialogResult.No));
				Form.Close();
				Form.Dispose();
			}
			_timer.Dispose();
		}
	}
}
