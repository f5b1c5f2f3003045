using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using PPTCompareDLL.Compare;
using PPTCompareDLL.Enum;
using PPTCompareDLL.Package;
using PPTCompareDLL.PowerPoint;
using Xunit;

namespace PPTCompareDLL.Tests
{
    public class PowerPointAccessTests
    {
        [Fact]
        public void OpenDeleteCommentsSetPropertiesAndSave()
        {
            using (var decks = new Decks())
            {
                string path = decks.Copy("basic.pptx");
                var access = Decks.Access();
                dynamic presentation = access.Open(path);
                Assert.Equal(2, ((System.Collections.IEnumerable)presentation.Slides).Cast<object>().Count());

                // Setting the same property twice checks that the second value overwrites the
                // first; before any set, an absent property reads as "".
                access.DeleteAllComents(presentation);
                Assert.Equal("", access.GetDocProperties("CompareId"));
                access.SetDocProperties("CompareId", "first");
                access.SetDocProperties("CompareId", "second");
                Assert.Equal("second", access.GetDocProperties("CompareId"));
                access.Save();
                // Close takes its presentation by ref and clears it; Decks.Close copies the
                // reflected argument back, so the null check below sees that.
                Decks.Close(access, ref presentation);
                Assert.Null(presentation);

                // After the save, the comments part is still in the package but holds no child
                // elements.
                Assert.Empty(Decks.Part(path, "/ppt/comments/comment1.xml").Root.Elements());
                // Reopening shows that the property was written into the saved file and not only
                // held by the open presentation.
                var reopened = access.Open(path);
                Assert.Equal("second", access.GetDocProperties("CompareId"));
                Decks.Close(access, ref reopened);
            }
        }

        /// <summary>
        /// Legacy and foreign formats (.ppt, .odp, .pot) come out as their OOXML counterpart.
        /// Macro-enabled names keep their extension.
        /// </summary>
        [Theory]
        [InlineData("deck.pptx", "deck.pptx", "presentationml.presentation.main+xml")]
        [InlineData("deck.ppt", "deck.pptx", "presentationml.presentation.main+xml")]
        [InlineData("deck.odp", "deck.pptx", "presentationml.presentation.main+xml")]
        [InlineData("deck.pot", "deck.potx", "presentationml.template.main+xml")]
        [InlineData("deck.pptm", "deck.pptm", "ms-powerpoint.presentation.macroEnabled.main+xml")]
        [InlineData("deck.potm", "deck.potm", "ms-powerpoint.template.macroEnabled.main+xml")]
        public void SaveAs2007_FollowsTheExtensionRules(string asked, string written, string contentType)
        {
            using (var decks = new Decks())
            {
                var access = Decks.Access();
                dynamic presentation = access.Open(decks.Copy("basic.pptx"));
                access.SaveAs2007(Path.Combine(decks.Folder, asked));
                Decks.Close(access, ref presentation);

                string path = Path.Combine(decks.Folder, written);
                // The main part's content type shows which format was written; only its suffix is
                // compared.
                Assert.EndsWith(contentType, Decks.ContentType(path, "/ppt/presentation.xml"));
                Assert.Equal(2, Util.GetAllSlidesPath(path).Count);
            }
        }

        [Fact]
        public void OpenAndRepair_RetriesWithRepair()
        {
            using (var decks = new Decks())
            {
                string path = decks.Copy("basic.pptx");
                // Deleting the slide2 part while the presentation still refers to it leaves an
                // inconsistent package. A plain Open throws, and OpenAndRepair recovers the one
                // remaining slide.
                using (var package = System.IO.Packaging.Package.Open(path))
                    package.DeletePart(new Uri("/ppt/slides/slide2.xml", UriKind.Relative));
                var access = Decks.Access();

                Assert.ThrowsAny<COMException>(() => access.Open(path));
                dynamic presentation = access.OpenAndRepair(path);
                Assert.Single(((System.Collections.IEnumerable)presentation.Slides).Cast<object>());
                Decks.Close(access, ref presentation);
                // A package that is broken outright fails even with repair.
                Assert.ThrowsAny<COMException>(() => access.OpenAndRepair(decks.Copy("broken.pptx")));
            }
        }

        [Fact]
        public void CopyToWorkFolder_CopiesPptxAndConvertsPpt()
        {
            using (var decks = new Decks())
            {
                // The application is kept here, not created inside Decks.Access, so the last step
                // can ask it for its active presentation.
                dynamic powerPoint = PowerPointStandIn.Application.Start();
                PPTAccess access = Decks.Access(powerPoint);
                string work = Path.Combine(decks.Folder, "work");
                string copy = Util.GetAnotherNewTemporaryPath(work, NewOrOld.New);
                Util.CopyToWorkFolder(access, decks.Copy("basic.pptx"), copy, false);
                // A .pptx source is copied byte for byte, with no conversion.
                Assert.Equal(File.ReadAllBytes(Path.Combine(decks.Folder, "basic.pptx")), File.ReadAllBytes(copy));

                // A .ppt goes through PowerPoint; the stand-in reads it when it is really an OOXML package.
                string converted = Util.GetAnotherNewTemporaryPath(work, NewOrOld.New);
                // Only the .ppt name differs from the first copy; it routes the copy through
                // PowerPoint, and the result is checked by its slide count.
                Util.CopyToWorkFolder(access, decks.Copy("basic.pptx", "legacy.ppt"), converted, false);
                Assert.Equal(2, Util.GetAllSlidesPath(converted).Count);

                var ex = Assert.Throws<CompareException>(() => Util.CopyToWorkFolder(access, decks.Copy("broken.pptx", "broken.ppt"), Path.Combine(work, "x.pptx"), false));
                Assert.Equal("ファイルが保護されているか、壊れているため比較できません。", ex.Message);

                // A conversion that can't be saved still closes the presentation it opened.
                Assert.Throws<CompareException>(() => Util.CopyToWorkFolder(access, decks.Copy("basic.pptx", "legacy.ppt"), Path.Combine(decks.Folder, "missing", "x.pptx"), false));
                Assert.ThrowsAny<COMException>(() => powerPoint.ActivePresentation);
            }
        }

        [Fact]
        public void GetXmlDocFromPackage_KeepsEachPackagesParts()
        {
            using (var decks = new Decks())
            {
                // The cache would otherwise keep parts read by earlier tests. Reading the same
                // part name from two packages must give each package's own text.
                PackageUtility.ClearPackageReadCache();
                var old = PackageUtility.GetXmlDocFromPackage(decks.Copy("text_old.pptx"), "/ppt/slides/slide1.xml");
                var changed = PackageUtility.GetXmlDocFromPackage(decks.Copy("text_new.pptx"), "/ppt/slides/slide1.xml");
                Assert.Contains("brown", old.ToString());
                Assert.Contains("red", changed.ToString());
                PackageUtility.ClearPackageReadCache();
            }
        }

        [Fact]
        public void TemporaryPaths_TakeTheFirstFreeNameAndTheHighestNumber()
        {
            using (var decks = new Decks())
            {
                string work = Path.Combine(decks.Folder, "work");
                // The work folder is not created in this test, yet the file write below succeeds,
                // so the folder exists once this call returns.
                string first = Util.GetAnotherNewTemporaryPath(work, NewOrOld.New);
                Assert.Equal("比較結果file.pptx", Path.GetFileName(first));
                File.WriteAllText(first, "");
                // Once the unnumbered name is taken, the number 1 is appended; the old side has
                // its own fixed name.
                Assert.Equal("比較結果file1.pptx", Path.GetFileName(Util.GetAnotherNewTemporaryPath(work, NewOrOld.New)));
                Assert.Equal("oldFileTemp.pptx", Path.GetFileName(Util.GetAnotherNewTemporaryPath(work, NewOrOld.Old)));

                // Of the files 比較結果file7 - コピー and 比較結果file3, the 7 is the highest number. The
                // latest path takes it after a timestamp, so the trailing suffix does not stop a
                // name from counting.
                File.WriteAllText(Path.Combine(work, "比較結果file7 - コピー.pptx"), "");
                File.WriteAllText(Path.Combine(work, "比較結果file3.pptx"), "");
                Assert.Matches(@"^比較結果file_\d{4}-\d\d-\d\d \d\d-\d\d-\d\d_7\.pptx$", Path.GetFileName(Util.GetLatestTemporaryPath(work)));
                // A folder that does not exist gives ArgumentNullException rather than an empty
                // result.
                Assert.Throws<ArgumentNullException>(() => Util.GetLatestTemporaryPath(Path.Combine(decks.Folder, "none")));
            }
        }
    }
}
