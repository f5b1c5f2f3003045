using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SettingXml.Tests
{
	public class JobTests : Harness
	{
		[Fact]
		public void S1_Start_MakesTheFileFromTheTemplate_AndShowsTheDefault()
		{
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
	}
}
