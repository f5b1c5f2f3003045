using System.IO;
using System.Linq;
using System.Xml.Linq;
using PPTCompareDLL.Compare;
using PPTCompareDLL.Enum;
using PPTCompareDLL.Package;
using PPTCompareDLL.PowerPoint;
using PPTCompareDLL.Settings;
using Xunit;

namespace PPTCompareDLL.Tests
{
    /// <summary>
    /// Comparisons run as the add-in runs them (examples/Compare) over the PowerPoint stand-in.
    /// </summary>
    public class ComparisonTests
    {
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private const int Col1Width = 1152303, SlideWidth = 9144000;

        private static XDocument[] Slides(string deck)
        {
            return Util.GetAllSlidesPath(deck).Select(s => Decks.Part(deck, s)).ToArray();
        }

        private static string[] Texts(XElement element)
        {
            return element.Descendants(A + "t").Select(t => t.Value).ToArray();
        }

        /// <summary>
        /// The comparison table's header labels, and the text of its summary cell.
        /// </summary>
        private static string[] Table(XDocument slide)
        {
            var rows = slide.Descendants(A + "tbl").First().Elements(A + "tr").ToArray();
            return Texts(rows[0]).Concat(new[] { string.Concat(Texts(rows[1].Elements(A + "tc").Last())) }).ToArray();
        }

        private static XElement Run(XDocument slide, string text)
        {
            return slide.Descendants(A + "r").First(r => (string)r.Element(A + "t") == text);
        }

        /// <summary>
        /// The left edge of the shape that holds the run.
        /// </summary>
        private static long X(XDocument slide, string text)
        {
            return (long)Run(slide, text).Ancestors(P + "sp").First().Descendants(A + "off").First().Attribute("x");
        }

        [Fact]
        public void ByPosition_MarksTextChangesWithTheProfileAndPlacesFlags()
        {
            using (var decks = new Decks())
            {
                string result = global::Compare.Program.Run(decks.Copy("text_old.pptx"), decks.Copy("text_new.pptx"), false, decks.Settings());
                var slides = Slides(result);

                Assert.Equal(2, slides.Length);
                Assert.Equal(new[] { "スライド", "新文書", "旧文書", "差分", "変更" }, Table(slides[0]));
                Assert.Equal(new[] { "スライド", "新文書", "旧文書", "差分", "" }, Table(slides[1]));
                Assert.Equal(new[] { "新：", "1", "旧：", "1" }, Texts(slides[0].Descendants(A + "tc").ElementAt(4)));

                // "brown" became "red": the added characters take the Add style, the deleted ones the Delete style.
                var added = Run(slides[0], "ed").Element(A + "rPr");
                Assert.Equal("ff0000", (string)added.Descendants(A + "srgbClr").Single().Attribute("val"));
                Assert.Equal("sng", (string)added.Attribute("u"));
                Assert.Equal("0000ff", (string)Run(slides[0], "own").Descendants(A + "srgbClr").Single().Attribute("val"));
                Assert.NotNull(Run(slides[0], "added_line"));

                // The old shapes sit in the right column, the new ones in the left.
                Assert.InRange(X(slides[0], "The quick r"), Col1Width, Col1Width + SlideWidth);
                Assert.InRange(X(slides[0], "The quick "), Col1Width + SlideWidth, Col1Width + 2 * SlideWidth);

                // The moved and resized box is flagged on its slide.
                Assert.Contains(slides[0].Descendants(P + "cNvPr"), e => (string)e.Attribute("descr") == "差分フラグ");
            }
        }

        [Fact]
        public void NewColumnRight_SwapsLabelsNumbersAndColumns()
        {
            using (var decks = new Decks())
            {
                string result = global::Compare.Program.Run(decks.Copy("text_old.pptx"), decks.Copy("text_new.pptx"), false, decks.Settings(isNewColumnLeft: false));
                var slide = Slides(result)[0];

                Assert.Equal(new[] { "スライド", "旧文書", "新文書", "差分", "変更" }, Table(slide));
                Assert.InRange(X(slide, "The quick r"), Col1Width + SlideWidth, Col1Width + 2 * SlideWidth);
                Assert.InRange(X(slide, "The quick "), Col1Width, Col1Width + SlideWidth);
            }
        }

        [Fact]
        public void BySimilarity_PairsSlidesAndMarksAddedAndDeletedOnes()
        {
            using (var decks = new Decks())
            {
                // old: Alpha, Beta, Gamma; new: Gamma, Alpha, Zzz. Pairs keep the order, so the moved
                // Gamma shows as added and deleted.
                string result = global::Compare.Program.Run(decks.Copy("slides_old.pptx"), decks.Copy("slides_new.pptx"), true, decks.Settings());
                var slides = Slides(result);

                Assert.Equal(new[] { "スライド追加", "", "スライド削除", "スライド削除", "スライド追加" }, slides.Select(s => Table(s).Last()));
                Assert.Equal(new[] { "新：", "2", "旧：", "1" }, Texts(slides[1].Descendants(A + "tc").ElementAt(4)));
                Assert.Equal(new[] { "旧：", "2" }, Texts(slides[2].Descendants(A + "tc").ElementAt(4)));
                Assert.Contains("Beta_slide_text", string.Concat(Texts(slides[2].Root)));
            }
        }

        [Fact]
        public void ByPosition_BlankSlidesOutlinedRunsAndStyleColours()
        {
            using (var decks = new Decks())
            {
                string result = global::Compare.Program.Run(decks.Copy("blank_old.pptx"), decks.Copy("blank_new.pptx"), false, decks.Settings());
                var slides = Slides(result);

                Assert.Equal("変更", Table(slides[0]).Last());
                Assert.Equal("", Table(slides[1]).Last());
                // The profile's font goes into the run properties, not into the run's outline.
                Assert.NotEmpty(slides[0].Descendants(A + "latin"));
                Assert.All(slides[0].Descendants(A + "latin"), l => Assert.Equal(A + "rPr", l.Parent.Name));
                // The style's fill changed from an RGB colour to a theme colour: both boxes take the change frame.
                var boxes = slides[0].Descendants(P + "sp").Where(sp => Texts(sp).Contains("Styled box")).ToList();
                Assert.Equal(2, boxes.Count);
                Assert.All(boxes, b => Assert.Equal("008000", (string)b.Element(P + "spPr").Element(A + "ln").Descendants(A + "srgbClr").Single().Attribute("val")));
            }
        }

        [Fact]
        public void BySimilarity_KeepsTheLongestInOrderChainOfOldSlides()
        {
            using (var decks = new Decks())
            {
                // New order of the old slides: 1, 3, 6, 4, 5, 2. Old 1, 3, 4, 5 stay paired; 6 and 2 move.
                string result = global::Compare.Program.Run(decks.Copy("order_old.pptx"), decks.Copy("order_new.pptx"), true, decks.Settings());
                Assert.Equal(new[] { "", "スライド削除", "", "スライド追加", "", "", "スライド削除", "スライド追加" }, Slides(result).Select(s => Table(s).Last()));
            }
        }

        /// <summary>
        /// The add-in's other form: the matching list that CreateCompareTable returns is handed to
        /// ExtractingDifference.
        /// </summary>
        private static string RunWithMatchingList(Decks decks, string oldDeck, string newDeck, bool isSlideChanged, bool isNewColumnLeft)
        {
            PackageUtility.ClearPackageReadCache();
            Util.Init();
            var setting = new Setting();
            setting.ReadSettingXml(decks.Settings(isNewColumnLeft));
            PPTAccess access = Decks.Access();
            string copy = setting.TempFolderName + @"\" + Path.GetFileName(Util.GetAnotherNewTemporaryPath(setting.TempFolderName, NewOrOld.New));
            Util.CopyToWorkFolder(access, decks.Copy(newDeck), copy, false);
            var matching = new CompareTable(copy, decks.Copy(oldDeck), access, setting.dataReaderList[0], isSlideChanged).CreateCompareTable();
            new DifferenceExtraction(copy, setting.dataReaderList[0], matching).ExtractingDifference(matching);
            PPTXmlAccessor.WriteXmlDocumentToPackage(copy);
            return copy;
        }

        [Fact]
        public void MatchingListForm_LabelsSlidesAsTheOtherFormAndComparesKindsOnOneSideOnly()
        {
            using (var decks = new Decks())
            {
                string result = RunWithMatchingList(decks, "slides_old.pptx", "slides_new.pptx", true, false);
                Assert.Equal(new[] { "スライド追加", "", "スライド削除", "スライド削除", "スライド追加" }, Slides(result).Select(s => Table(s).Last()));

                // Slide 3 of the chart decks has a chart in the new deck only.
                result = RunWithMatchingList(decks, "charts_old.pptx", "charts_new.pptx", false, true);
                Assert.Equal(new[] { "変更", "変更", "追加" }, Slides(result).Take(3).Select(s => Table(s).Last()));
            }
        }

        [Theory]
        [InlineData("broken.pptx", "ファイルが保護されているか、壊れているため比較できません。")]
        [InlineData("empty.pptx", "スライドがないプレゼンテーションは比較できません。")]
        public void BrokenOrEmptyDeck_IsACompareException(string oldDeck, string message)
        {
            using (var decks = new Decks())
            {
                var ex = Assert.Throws<CompareException>(() => global::Compare.Program.Run(decks.Copy(oldDeck), decks.Copy("text_new.pptx"), false, decks.Settings()));
                Assert.Equal(message, ex.Message);
            }
        }
    }
}
