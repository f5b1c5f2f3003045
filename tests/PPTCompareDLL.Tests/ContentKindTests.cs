using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PPTCompareDLL.Compare;
using PPTCompareDLL.Diff;
using Xunit;

namespace PPTCompareDLL.Tests
{
    /// <summary>
    /// Pictures, tables, charts, SmartArt, groups and the difference flags, compared through the
    /// example as the add-in joins the library (Compare.Program.Run over the stand-in).
    /// </summary>
    public class ContentKindTests
    {
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace Rel = "http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly XNamespace C = "http://schemas.openxmlformats.org/drawingml/2006/chart";
        private const string Add = "FF0000", Delete = "0000FF", Change = "008000";

        private static string Run(Decks decks, string oldDeck, string newDeck, bool isNewColumnLeft = true)
        {
            return global::Compare.Program.Run(decks.Copy(oldDeck, "old_" + oldDeck), decks.Copy(newDeck, "new_" + newDeck), false, decks.Settings(isNewColumnLeft)).Replace('\\', '/');
        }

        private static XElement Slide(string deck, int n) => Decks.Part(deck, "/ppt/slides/slide" + n + ".xml").Root;

        /// <summary>
        /// The shapes after the comparison table, new column first, and the summary cell's text.
        /// </summary>
        private static List<XElement> Shapes(XElement slide) => slide.Element(P + "cSld").Element(P + "spTree").Elements().Skip(3).ToList();
        private static string Summary(XElement slide) => string.Concat(slide.Descendants(A + "tr").ElementAt(1).Elements(A + "tc").Last().Descendants(A + "t").Select(t => (string)t));
        private static string Name(XElement shape) => (string)shape.Descendants(P + "cNvPr").First().Attribute("name");

        /// <summary>
        /// The outline of a shape as "colour dash", or "" without one.
        /// </summary>
        private static string Frame(XElement element)
        {
            var ln = element.Descendants(A + "ln").FirstOrDefault() ?? element.Descendants(A + "lnT").FirstOrDefault();
            return ln == null ? "" : ((string)ln.Descendants(A + "srgbClr").First().Attribute("val")).ToUpper() + " " + (string)ln.Descendants(A + "prstDash").First().Attribute("val");
        }

        /// <summary>
        /// The colour each run's text is written in, text → colour ("" for none).
        /// </summary>
        private static Dictionary<string, string> RunColours(XElement element) => element.Descendants(A + "r").GroupBy(r => (string)r.Element(A + "t")).ToDictionary(g => g.Key,
            g => ((string)g.First().Element(A + "rPr")?.Descendants(A + "srgbClr").FirstOrDefault()?.Attribute("val") ?? "").ToUpper());

        /// <summary>
        /// A part the slide relates to with the id given.
        /// </summary>
        private static XElement Related(string deck, int slide, string id)
        {
            var rel = Decks.Part(deck, "/ppt/slides/_rels/slide" + slide + ".xml.rels").Root.Elements(Rel + "Relationship").First(r => (string)r.Attribute("Id") == id);
            return Decks.Part(deck, "/ppt/" + ((string)rel.Attribute("Target")).Substring(3)).Root;
        }

        /// <summary>
        /// The chart part of each chart on a slide.
        /// </summary>
        private static List<XElement> Charts(string deck, int slide) => Shapes(Slide(deck, slide)).Where(s => Name(s).StartsWith("Chart"))
            .Select(s => Related(deck, slide, (string)s.Descendants().First(e => e.Name.LocalName == "chart").Attribute(R + "id"))).ToList();

        [Theory]
        [InlineData("pics"), InlineData("tables"), InlineData("charts"), InlineData("smartart"), InlineData("group")]
        public void SameDecksShowNoDifference(string kind)
        {
            using (var decks = new Decks())
            {
                string result = Run(decks, kind + "_old.pptx", kind + "_old.pptx");
                for (int n = 1; Decks.Part(result, "/ppt/slides/slide" + n + ".xml") != null; n++)
                {
                    Assert.Equal("", Summary(Slide(result, n)));
                    Assert.All(Shapes(Slide(result, n)), s => Assert.Equal("", Frame(s.Element(P + "spPr") ?? s)));
                }
            }
        }

        [Fact]
        public void PicturesReplacedMovedResizedAddedDeleted()
        {
            using (var decks = new Decks())
            {
                string result = Run(decks, "pics_old.pptx", "pics_new.pptx");
                // The same picture is the same bytes: picture 2 is unchanged, picture 3 replaced.
                var frames = Shapes(Slide(result, 1)).Select(s => Name(s) + ":" + Frame(s)).ToList();
                Assert.Equal(new[] { "Picture 2:", "Picture 3:" + Add + " solid", "Picture 2:", "Picture 3:" + Delete + " solid" }, frames);
                // Moved and resized pictures: the change frame (dashed) on both sides, 3 pt wide.
                var moved = Shapes(Slide(result, 2)).Where(s => Name(s).StartsWith("Picture ") && s.Descendants(P + "cNvPr").First().Attribute("descr") == null).ToList();
                Assert.All(moved, s => Assert.Equal(Change + " dash", Frame(s)));
                Assert.Equal("38100", (string)moved[0].Descendants(A + "ln").First().Attribute("w"));
                Assert.Equal("追加", Summary(Slide(result, 3)));
                Assert.Equal("削除", Summary(Slide(result, 4)));
            }
        }

        [Fact]
        public void TablesChangedCellAddedDeletedRowMergedCells()
        {
            using (var decks = new Decks())
            {
                string result = Run(decks, "tables_old.pptx", "tables_new.pptx");
                // Cells are matched by row and column: 3 → 4 in place, the row added at the end.
                var tables = Shapes(Slide(result, 1));
                Assert.Equal(Add, RunColours(tables[0])["4"]);
                Assert.Equal(Delete, RunColours(tables[1])["3"]);
                Assert.Equal(Add, RunColours(tables[0])["kiwi"]);
                Assert.Equal(Delete, RunColours(tables[1])["pear"]);
                Assert.Equal(Change + " dash", Frame(tables[0].Descendants(A + "tcPr").First()));
                // The merged cell hides "Qty"; the row that is gone is written as deleted.
                var merged = Shapes(Slide(result, 2));
                Assert.Equal("", RunColours(merged[0])["Name"]);
                Assert.Equal(Delete, RunColours(merged[1])["Qty"]);
                Assert.Equal(Delete, RunColours(merged[1])["5"]);
                Assert.Equal("変更", Summary(Slide(result, 2)));

                // Slide 3: two old tables reach the rate; the closer one is paired, the other deleted.
                var three = Shapes(Slide(result, 3));
                Assert.Equal(Delete, RunColours(three[1])["kiwi"]);
                Assert.Equal(Delete, RunColours(three[2])["6"]);
            }
        }

        [Fact]
        public void ChartsChangedSeriesFramedUnchangedLeft()
        {
            using (var decks = new Decks())
            {
                string result = Run(decks, "charts_old.pptx", "charts_new.pptx");
                var charts = Charts(result, 1);
                Assert.Equal(4, charts.Count);
                // Chart 3 changed its series name and a value; chart 4 is the same on both sides.
                Assert.Contains("Revenue", charts[0].Value);
                Assert.Contains("Sales", charts[2].Value);
                Assert.Equal(new[] { Change + " dash", "", Change + " dash", "" }, charts.Select(Frame));

                // Slide 2: a series name between two sheet references changed. Only the chart
                // space's own shape properties take the frame; the series keep theirs.
                var referenced = Charts(result, 2);
                Assert.Equal(2, referenced.Count);
                Assert.All(referenced, c => Assert.Equal(Change + " dash", Frame(c.Elements(C + "spPr").Single())));
                Assert.All(referenced, c => Assert.All(c.Descendants(C + "ser"), s => Assert.NotNull(s.Element(C + "spPr"))));
            }
        }

        [Fact]
        public void OnlyInOneDeck_NewColumnRight_ChartAddedObjectDeleted()
        {
            using (var decks = new Decks())
            {
                string result = Run(decks, "charts_old.pptx", "charts_new.pptx", isNewColumnLeft: false);
                Assert.Equal(new[] { Add + " solid" }, Charts(result, 3).Select(Frame));
                Assert.Equal("追加", Summary(Slide(result, 3)));
                Assert.Equal("削除", Summary(Slide(result, 4)));
            }
        }

        [Fact]
        public void SmartArtNodeTextAddedNodeAndPicture()
        {
            using (var decks = new Decks())
            {
                string result = Run(decks, "smartart_old.pptx", "smartart_new.pptx");
                var data = Shapes(Slide(result, 1)).Take(2).Select(s => Related(result, 1, (string)s.Descendants().First(e => e.Name.LocalName == "relIds").Attribute(R + "dm"))).ToList();
                var newRuns = RunColours(data[0]);
                Assert.Equal("", newRuns["Plan"]);
                Assert.Equal(Add, newRuns["Act"]);
                Assert.Equal(Add, newRuns["Check"]);
                Assert.Equal(Delete, RunColours(data[1])["Do"]);
                // The pictures inside keep their parts: data1 and data2 relate each to its own.
                var images = new[] { "data1", "data2" }.Select(d => (string)Decks.Part(result, "/ppt/diagrams/_rels/" + d + ".xml.rels").Root.Element(Rel + "Relationship").Attribute("Target")).ToList();
                Assert.Equal(2, images.Distinct().Count());
                Assert.Equal("変更", Summary(Slide(result, 1)));
            }
        }

        [Fact]
        public void GroupedShapeLandsInItsColumnAndIsCompared()
        {
            using (var decks = new Decks())
            {
                string result = Run(decks, "group_old.pptx", "group_new.pptx");
                var groups = Shapes(Slide(result, 1)).Where(s => s.Name == P + "grpSp").ToList();
                Assert.Equal(2, groups.Count);
                Assert.Equal(Add, RunColours(groups[0])["the_"]);
                Assert.Equal("", RunColours(groups[0])["second member"]);
                Assert.Equal("", RunColours(groups[1])["inside group"]);
                Assert.Equal("変更", Summary(Slide(result, 1)));
            }
        }

        [Fact]
        public void FlagsNumberedPlacedAndCleared()
        {
            using (var decks = new Decks())
            {
                string result = Run(decks, "pics_old.pptx", "pics_new.pptx");
                // Slide 2: a moved and a resized picture, one flag on each side for each.
                var flags = Shapes(Slide(result, 2)).Where(s => (string)s.Element(P + "nvPicPr")?.Element(P + "cNvPr").Attribute("descr") == "差分フラグ").ToList();
                Assert.Equal(4, flags.Count);
                Assert.All(flags, f => Assert.Equal("254000", (string)f.Descendants(A + "ext").First().Attribute("cx")));
                var moved = Shapes(Slide(result, 2))[0].Descendants(A + "off").First();
                Assert.Contains(flags, f => f.Descendants(A + "off").First().ToString() == moved.ToString());
                Assert.DoesNotContain(Shapes(Slide(result, 3)), s => s.Descendants().Any(e => (string)e.Attribute("descr") == "差分フラグ"));
                Assert.False(Directory.Exists(DiffSignUtil.DiffFlagPath));
                Assert.Empty(DiffFlagSetting.ImageChangedSlideList);

                // The numbered pictures themselves, one per number on a slide.
                string png = DiffSignUtil.CreateDiffFlagPng(2, Enum.NewOrOld.New, 12, Enum.DiffResult.Move, null);
                Assert.Equal("2_12.png", Path.GetFileName(png));
                using (var bitmap = new System.Drawing.Bitmap(png))
                    Assert.Equal(32, bitmap.Width);
                DiffSignUtil.ClearCache();
                Assert.False(Directory.Exists(DiffSignUtil.DiffFlagPath));
            }
        }
    }
}
