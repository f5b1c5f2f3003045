using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using PPTCompareDLL.PowerPoint;

// The library keeps static caches and lists: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PPTCompareDLL.Tests
{
    /// <summary>
    /// The decks of tests/decks (made by make_decks.py), copied into a fresh folder per test.
    /// </summary>
    public sealed class Decks : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "pptcompare-" + Guid.NewGuid().ToString("N"));

        public Decks()
        {
            Directory.CreateDirectory(Folder);
        }

        public string Copy(string deck, string name = null)
        {
            string path = Path.Combine(Folder, name ?? deck);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "decks", deck), path, true);
            return path;
        }

        /// <summary>
        /// The library as the add-in joins it: PPTAccess over the PowerPoint stand-in. The
        /// interop types are the library's embedded ones, so they are reached late-bound. A test
        /// that looks at the application afterwards hands in its own.
        /// </summary>
        public static dynamic Access(object powerPoint = null)
        {
            return typeof(PPTAccess).GetConstructors()[0].Invoke(new[] { powerPoint ?? PowerPointStandIn.Application.Start() });
        }

        /// <summary>
        /// A settings file with one default profile of all six styles (the image styles differ in
        /// line kind and colour), its working folder in this folder.
        /// </summary>
        public string Settings(bool isNewColumnLeft = true)
        {
            string font = "<StyleData Type=\"{0}\"><FontName>IPAGothic</FontName><FontSize>0</FontSize><IsBold>{1}</IsBold><IsItalic>0</IsItalic><IsUnderline>{2}</IsUnderline><FontColor isUse=\"1\">{3}</FontColor><Text>{4}</Text></StyleData>";
            string line = "<StyleData Type=\"{0}\"><ImageLineName>{1}</ImageLineName><Size>3</Size><Color isUse=\"1\">{2}</Color></StyleData>";
            string path = Path.Combine(Folder, "Setting.xml");
            File.WriteAllText(path, "<Setting><TempFolder AutoDelete=\"0\">" + Path.Combine(Folder, "work") + "</TempFolder>"
                + "<SettingData Name=\"テスト\" IsDefault=\"1\" MatchRate=\"50\"><SpaceStr half=\"_\" wide=\"＿\" /><Column IsNewColumnLeft=\"" + (isNewColumnLeft ? 1 : 0) + "\" />"
                + "<FontStyle>" + string.Format(font, "Add", 1, 1, "FF0000", "追加") + string.Format(font, "Delete", 0, 0, "0000FF", "削除") + string.Format(font, "Change", 1, 0, "008000", "変更") + "</FontStyle>"
                + "<ImageStyle>" + string.Format(line, "Add", "実線", "FF0000") + string.Format(line, "Delete", "実線", "0000FF") + string.Format(line, "Change", "破線", "008000") + "</ImageStyle></SettingData></Setting>");
            return path;
        }

        /// <summary>
        /// PPTAccess.Close(ref presentation), which takes the library's embedded Presentation type.
        /// </summary>
        public static void Close(dynamic access, ref dynamic presentation)
        {
            var args = new object[] { presentation };
            typeof(PPTAccess).GetMethod("Close").Invoke(access, args);
            presentation = args[0];
        }

        /// <summary>
        /// A part of a saved package, or null where it is missing.
        /// </summary>
        public static XDocument Part(string path, string partName)
        {
            using (var package = System.IO.Packaging.Package.Open(path, FileMode.Open, FileAccess.Read))
            {
                var uri = new Uri(partName, UriKind.Relative);
                if (!package.PartExists(uri))
                    return null;
                using (var stream = package.GetPart(uri).GetStream())
                    return XDocument.Load(stream);
            }
        }

        public static string ContentType(string path, string partName)
        {
            using (var package = System.IO.Packaging.Package.Open(path, FileMode.Open, FileAccess.Read))
                return package.GetPart(new Uri(partName, UriKind.Relative)).ContentType;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
