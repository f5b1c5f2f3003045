/*
 * Tests how Setting reads a settings document, from a file path or from an already loaded
 * XmlDocument, into TempFolderName, AutoDelete and one dataReaderList entry per SettingData
 * element. A SettingData nested in a Group element also counts. The shared SettingXml fixture
 * holds a full first profile and a sparse second one. One test checks every parsed value of the
 * first, and another checks the fallbacks the second triggers. A third test reads a bare document
 * to get the defaults used when TempFolder and the attributes are absent.
 */
using System.Drawing;
using System.IO;
using System.Xml;
using PPTCompareDLL.Settings;
using Xunit;

namespace PPTCompareDLL.Tests
{
    public class SettingTests
    {
        /// <summary>
        /// The second SettingData sits under Group yet is still read, with IsDefault "true" and
        /// MatchRate "abc" chosen to hit the not-"1" and unparsable cases. There is no Change font
        /// StyleData and no Add or Delete image StyleData, so those properties stay null.
        /// </summary>
        private const string SettingXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Setting>
  <TempFolder AutoDelete=""1"">C:\work</TempFolder>
  <SettingData Name=""Standard"" IsDefault=""1"" MatchRate=""70"">
    <Description>normal</Description>
    <SpaceStr half=""-"" wide=""ー"" />
    <Column IsNewColumnLeft=""0"" />
    <FontStyle>
      <StyleData Type=""Add""><FontName>Arial</FontName><FontSize>12.5</FontSize><IsBold>1</IsBold><IsItalic>0</IsItalic><IsUnderline>1</IsUnderline><FontColor isUse=""1"">FF8000</FontColor><Text>追加</Text></StyleData>
      <StyleData Type=""Delete""><FontName>Meiryo</FontName><FontColor isUse=""0"">0000FF</FontColor><Text>削除</Text></StyleData>
    </FontStyle>
    <ImageStyle>
      <StyleData Type=""Change""><ImageLineName>Dash</ImageLineName><Size>4.5</Size><Color>00FF00</Color></StyleData>
    </ImageStyle>
  </SettingData>
  <Group><SettingData Name=""Second"" IsDefault=""true"" MatchRate=""abc""><Column /></SettingData></Group>
</Setting>";

        [Fact]
        public void ReadSettingXml_FromFile_ReadsFolderProfilesAndStyles()
        {
            // GetTempFileName creates an empty file that the fixture overwrites. The file is
            // deleted right after the read, before any assert can fail.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, SettingXml);
            var setting = new Setting();
            setting.ReadSettingXml(path);
            File.Delete(path);

            Assert.Equal(@"C:\work", setting.TempFolderName);
            Assert.True(setting.AutoDelete);
            // Two profiles are read: the top-level SettingData and the one inside Group.
            Assert.Equal(2, setting.dataReaderList.Count);

            var first = setting.dataReaderList[0];
            Assert.Equal("Standard", first.StyleName);
            Assert.Equal("normal", first.Description);
            Assert.True(first.IsDefault);
            Assert.Equal(70, first.MatchRate);
            Assert.Equal("-", first.SpaceStr_half);
            Assert.Equal("ー", first.SpaceStr_wide);
            Assert.False(first.IsNewColumnLeft);

            Assert.Equal("Arial", first.AddFont.FontName);
            Assert.Equal(12.5, first.AddFont.FontSize);
            Assert.True(first.AddFont.IsBold);
            Assert.False(first.AddFont.IsItalic);
            Assert.True(first.AddFont.IsUnderline);
            Assert.True(first.AddFont.IsUseFontColor);
            // The six hex digits FF8000 split into red FF=255, green 80=128 and blue 00=0.
            Assert.Equal(Color.FromArgb(255, 128, 0), first.AddFont.FontColor);
            Assert.Equal("追加", first.AddFont.Text);
            // isUse="0" turns the color off even though a color value is written.
            Assert.False(first.DeleteFont.IsUseFontColor);
            // With no Change StyleData under FontStyle, the property is left null rather than
            // filled with defaults.
            Assert.Null(first.ChangeFont);

            Assert.Null(first.AddImage);
            Assert.Equal("Dash", first.ChangeImage.ImageLineName);
            // Size maps to ImageLineSize, and a Color element with no isUse attribute still reads
            // as IsUseLineColor true.
            Assert.Equal(4.5, first.ChangeImage.ImageLineSize);
            Assert.True(first.ChangeImage.IsUseLineColor);
            Assert.Equal(Color.FromArgb(0, 255, 0), first.ChangeImage.LineColor);
        }

        [Fact]
        public void DataReader_AppliesTheReadingRulesOfTheComments()
        {
            var doc = new XmlDocument();
            doc.LoadXml(SettingXml);
            var setting = new Setting();
            // The XmlDocument overload gives the same result without touching the disk.
            setting.ReadSettingXml(doc);

            var second = setting.dataReaderList[1];
            // Only "1" makes a default; an unparsable rate reads as 0.
            Assert.False(second.IsDefault);
            Assert.Equal(0, second.MatchRate);
            // A Column element without the attribute keeps the new column left; no SpaceStr keeps the defaults.
            Assert.True(second.IsNewColumnLeft);
            Assert.Equal("_", second.SpaceStr_half);
            Assert.Equal("＿", second.SpaceStr_wide);
            Assert.Null(second.AddFont);
            Assert.Null(second.DeleteImage);
        }

        [Fact]
        public void ReadSettingXml_WithoutTempFolder_KeepsDefaults()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Setting><SettingData /></Setting>");
            var setting = new Setting();
            setting.ReadSettingXml(doc);

            // Without a TempFolder element the folder name stays empty and AutoDelete false. An
            // empty SettingData still yields a profile, with an empty StyleName and MatchRate 50
            // when the attribute is missing, unlike the 0 an unparsable value gives.
            Assert.Equal("", setting.TempFolderName);
            Assert.False(setting.AutoDelete);
            Assert.Equal(50, setting.dataReaderList[0].MatchRate);
            Assert.Equal("", setting.dataReaderList[0].StyleName);
        }
    }
}
