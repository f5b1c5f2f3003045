// The PowerPoint add-in's part, played by one short console program: compares an old and a new deck
// with the library, over the PowerPoint stand-in, and prints the path of the comparison deck.
using System;
using System.IO;
using System.Linq;
using PPTCompareDLL.Compare;
using PPTCompareDLL.Diff;
using PPTCompareDLL.Enum;
using PPTCompareDLL.Package;
using PPTCompareDLL.PowerPoint;
using PPTCompareDLL.Settings;

namespace Compare
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var files = args.Where(a => !a.StartsWith("--")).ToList();
            if (files.Count < 2)
            {
                Console.Error.WriteLine("usage: Compare.exe OLD.pptx NEW.pptx [--slides-changed] [--settings=Setting.xml]");
                return 2;
            }
            string settings = args.Where(a => a.StartsWith("--settings=")).Select(a => a.Substring(11)).FirstOrDefault()
                ?? Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Renleno\新旧文書 PowerPoint版"), "Setting.xml");
            try
            {
                Console.WriteLine(Run(Path.GetFullPath(files[0]), Path.GetFullPath(files[1]), args.Contains("--slides-changed"), settings));
                return 0;
            }
            catch (CompareException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Compares the decks with the default profile (or the first) and returns the comparison deck.
        /// </summary>
        public static string Run(string oldDeck, string newDeck, bool isSlideChanged, string settingXml)
        {
            // The library's part caches are kept per process: each comparison starts clear.
            PackageUtility.ClearPackageReadCache();
            Util.Init();
            var setting = new Setting();
            setting.ReadSettingXml(settingXml);
            var profile = setting.dataReaderList.FirstOrDefault(d => d.IsDefault) ?? setting.dataReaderList[0];

            // The add-in hands its PowerPoint application to PPTAccess; the library's interop types
            // are embedded ones, so the stand-in is handed on late-bound.
            dynamic powerPoint = PowerPointStandIn.Application.Start();
            var access = (PPTAccess)typeof(PPTAccess).GetConstructors()[0].Invoke(new object[] { powerPoint });

            // CompareTable takes the folder as everything before the last backslash.
            string folder = setting.TempFolderName;
            string copy = folder + @"\" + Path.GetFileName(Util.GetAnotherNewTemporaryPath(folder, NewOrOld.New));
            Util.CopyToWorkFolder(access, newDeck, copy, false);

            var matching = new CompareTable(copy, oldDeck, access, profile, isSlideChanged).CreateCompareTable();
            new DifferenceExtraction(copy, profile, matching).ExtractingDifference();
            PPTXmlAccessor.WriteXmlDocumentToPackage(copy);

            // The difference flags: one numbered picture for each change, on its slide.
            object presentation = ((dynamic)access).Open(copy);
            var slides = ((System.Collections.IEnumerable)((dynamic)presentation).Slides).Cast<dynamic>().ToList();
            foreach (var onSlide in DiffFlagSetting.ImageChangedSlideList.GroupBy(p => p.SlideID))
            {
                var numbers = onSlide.Select(p => p.SourceName).Distinct().ToList();
                object slide = slides.First(s => s.SlideIndex == onSlide.Key);
                foreach (PicLocation flag in onSlide)
                {
                    string png = DiffSignUtil.CreateDiffFlagPng(flag.SlideID, flag.NewOrOld, numbers.IndexOf(flag.SourceName) + 1, flag.DiffType, setting);
                    typeof(DiffFlagSetting).GetMethod("AddShapeForDiff").Invoke(null, new[] { flag, slide, Path.GetFileName(png) });
                }
            }
            access.Save();
            typeof(PPTAccess).GetMethod("Close").Invoke(access, new[] { presentation });
            DiffSignUtil.ClearCache();
            DiffFlagSetting.ImageChangedSlideList.Clear();
            return copy;
        }
    }
}
