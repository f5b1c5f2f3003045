/*
 * Helpers shared by the comparison code: they pick output paths in a work folder, run
 * namespace-aware XPath queries over both LINQ to XML and XmlDocument trees, list a presentation's
 * slide parts in show order, and copy an input file into the work folder. A .ppt input is
 * converted through PowerPoint on the way. GetAllSlidesPath reads parts through PPTXmlAccessor's
 * cache and remembers the last path in the static fileName_. Switching to another file clears that
 * cache, and Init forgets the path so the next non-empty path clears it too.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.XPath;
using System.IO;
using System.Globalization;
using PPTCompareDLL.Enum;
using Microsoft.Office.Interop.PowerPoint;
using System.Xml;
using PPTCompareDLL.Package;
using PPTCompareDLL.PowerPoint;
using PPTCompareDLL.Properties;

namespace PPTCompareDLL.Compare
{
    /// <summary>
    /// 差分表示処理のためのUtility
    /// </summary>
    public sealed class Util
    {

        /// <summary>
        /// Part paths inside the package: GetAllSlidesPath reads the slide ID list from the first
        /// and resolves its r:id values through the second.
        /// </summary>
        private static string presPartPath = "/ppt/presentation.xml";
        private static string presRelPartPath = "/ppt/_rels/presentation.xml.rels";
        /// <summary>
        /// XNamespace values for LINQ to XML lookups; xmlNs is the package relationships namespace,
        /// which the XElement query helpers bind to the empty prefix.
        /// </summary>
        private static XNamespace pNs = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static XNamespace rNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static XNamespace aNs = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static XNamespace vNs = "urn:schemas-microsoft-com:vml";
        private static XNamespace xmlNs = "http://schemas.openxmlformats.org/package/2006/relationships";
        /// <summary>
        /// Plain strings for the XmlDocument query helpers, which also register diagram, chart and
        /// drawing-diagram namespaces that the XElement helpers lack.
        /// </summary>
        private static string pNsStr = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static string aNsStr = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private static string dgmNsStr = "http://schemas.openxmlformats.org/drawingml/2006/diagram";
        private static string chartNsStr = "http://schemas.openxmlformats.org/drawingml/2006/chart";
        private static string dspNsStr = "http://schemas.microsoft.com/office/drawing/2008/diagram";
        private static string mcNsStr = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        /// <summary>
        /// GetAnotherNewTemporaryPath uses this base for new-side output and GetLatestTemporaryPath
        /// builds its timestamped name on it.
        /// </summary>
        private static readonly string temporaryFileName = "比較結果file";

        private static readonly string temporaryFileNameOld = "oldFileTemp";

        /// <summary>
        /// 前回処理したファイルの名前
        /// </summary>
        private static string fileName_ = "";

        /// <summary>
        /// Returns the first free name: base.pptx, then base1.pptx, base2.pptx and so on. For
        /// example, with oldFileTemp.pptx and oldFileTemp1.pptx present, an Old request gives
        /// oldFileTemp2.pptx. The folder is created if missing and marked not content indexed. The
        /// file itself is not created, so two calls before anything is written return the same
        /// path.
        /// </summary>
        public static string GetAnotherNewTemporaryPath(string directory, NewOrOld fileNewOrOld)
        {
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            DirectoryInfo info = new DirectoryInfo(directory);
            info.Attributes = info.Attributes | FileAttributes.NotContentIndexed;
            char[] invalidPathChars = Path.GetInvalidPathChars();
            foreach (char c in invalidPathChars)
            {
                if (directory.Contains(c.ToString()))
                    throw new ArgumentException("Argument with invalid path characters.");
            }

            var baseName = fileNewOrOld == NewOrOld.Old ? temporaryFileNameOld : temporaryFileName;
            var fileName = Path.Combine(directory, baseName + ".pptx");
            int num = 0;
            while (File.Exists(fileName))
            {
                num++;
                fileName = Path.Combine(directory, String.Format(baseName + "{0}.pptx",num));
            }

            return fileName;
        }

        /// <summary>
        /// For each file path in the folder, takes the first digit run that sits just before a dot,
        /// optionally after ' - コピー' suffixes, and keeps the largest parsed value. For example,
        /// 比較結果file2.pptx and 比較結果file5 - コピー.pptx give 5, and an empty folder gives 0. Runs too
        /// large for int fail TryParse and are ignored.
        /// </summary>
        public static string GetLatestTemporaryPath(string directory)
        {
            if (!Directory.Exists(directory))
                throw new ArgumentNullException(directory);
            char[] invalidPathChars = Path.GetInvalidPathChars();
            foreach (char c in invalidPathChars)
            {
                if (directory.Contains(c.ToString()))
                    throw new ArgumentException("Argument with invalid path characters.");
            }

            int maxNumber = 0;
            foreach (string existFilePath in Directory.GetFiles(directory))
            {
                Regex regex = new Regex(@"\d+(?=( - コピー.*)*\.)");
                var res = regex.Match(existFilePath).ToString();
                int value;
                if (int.TryParse(res, out value) && value > maxNumber)
                    maxNumber = value;
            }
            // The timestamp uses the invariant culture and hyphens in the time so the name holds
            // no colons, e.g. 比較結果file_<yyyy-MM-dd HH-mm-ss>_5.pptx; the name is not checked
            // against existing files.
            var fileName = String.Format(temporaryFileName + "_" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture) + "_{0}.pptx", maxNumber);
            return Path.Combine(directory, fileName);
        }

        /// <summary>
        /// スライド内から要素を取り出すメソッド
        /// </summary>
        /// <param name="xElem">検索対象になる要素</param>
        /// <param name="xPath">要素を指し示すパス</param>
        public static XElement SelectElementByPath(XElement xElem, string xPath)
        {
            // A fresh namespace manager per call maps the p, a, v, r and mc prefixes; the call
            // returns the first matching element or null.
            var nameTable = new NameTable();
            var nsManager = new XmlNamespaceManager(nameTable);
            nsManager.AddNamespace("p", pNs.NamespaceName);
            nsManager.AddNamespace("a", aNs.NamespaceName);
            nsManager.AddNamespace("v", vNs.NamespaceName);
            nsManager.AddNamespace("", xmlNs.NamespaceName);
            nsManager.AddNamespace("r", rNs.NamespaceName);
            nsManager.AddNamespace("mc", mcNsStr);
            return xElem.XPathSelectElement(xPath, nsManager);
        }

        /// <summary>
        /// スライド内から要素を取り出すメソッド
        /// </summary>
        /// <param name="xElem">検索対象になる要素</param>
        /// <param name="xPath">要素を指し示すパス</param>
        public static IEnumerable<XElement> SelectElementsByPath(XElement xElem, string xPath)
        {
            // Same prefix set as SelectElementByPath, but every match is returned in document
            // order.
            var nameTable = new NameTable();
            var nsManager = new XmlNamespaceManager(nameTable);
            nsManager.AddNamespace("p", pNs.NamespaceName);
            nsManager.AddNamespace("a", aNs.NamespaceName);
            nsManager.AddNamespace("v", vNs.NamespaceName);
            nsManager.AddNamespace("", xmlNs.NamespaceName);
            nsManager.AddNamespace("r", rNs.NamespaceName);
            nsManager.AddNamespace("mc", mcNsStr);
            return xElem.XPathSelectElements(xPath, nsManager);
        }

        /// <summary>
        /// Appends xElem as the last child of the first element the path selects under the root.
        /// Only the p and a prefixes are registered, and the result is used without a null check,
        /// so the path must select an existing element.
        /// </summary>
        public static void AddElementUnderPath(XDocument xDoc, string xPath, XElement xElem)
        {
            var nameTable = new NameTable();
            var nsManager = new XmlNamespaceManager(nameTable);
            nsManager.AddNamespace("p", pNs.NamespaceName);
            nsManager.AddNamespace("a", aNs.NamespaceName);

            var parent = xDoc.Root.XPathSelectElement(xPath, nsManager);
            parent.Add(xElem);
        }

        /// <summary>
        /// Same lookup as AddElementUnderPath; elements are appended in enumeration order after any
        /// existing children.
        /// </summary>
        public static void AddElementsUnderPath(XDocument xDoc, string xPath, IEnumerable<XElement> elemList)
        {
            var nameTable = new NameTable();
            var nsManager = new XmlNamespaceManager(nameTable);
            nsManager.AddNamespace("p", pNs.NamespaceName);
            nsManager.AddNamespace("a", aNs.NamespaceName);

            var parent = xDoc.Root.XPathSelectElement(xPath, nsManager);
            foreach (var elem in elemList)
            {
                parent.Add(elem);
            }
        }

        /// <summary>
        /// パッケージ内のスライドのアスクワーポイント順の配列を返します。
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAllSlidesPath(string filePath)
        {
            // A path different from the last one clears the accessor's read cache before any part
            // is read, and the new path is remembered.
            if (fileName_ != filePath)
            {
                //ファイル名が違う場合
                PPTXmlAccessor.ClearPackageReadCache();
                fileName_ = filePath;
            }
            var presentationXDoc = PPTXmlAccessor.GetXDocumentFromCache(filePath, presPartPath);
            var relXDoc = PPTXmlAccessor.GetXDocumentFromCache(filePath, presRelPartPath);
            var partList = new List<string>();
            var slideXElemList = presentationXDoc.Root.Element(pNs + "sldIdLst");
            // A presentation without sldIdLst yields an empty list.
            if (slideXElemList == null) return partList;
            var idXAttrList = slideXElemList.Elements();
            var relXElemList = relXDoc.Root.Elements();
            // Walks sldId entries in presentation order and resolves each r:id against
            // relationship Ids. For example, r:id rId3 with Target slides/slide7.xml adds
            // /ppt/slides/slide7.xml. Only Target's file name is kept, and an id with no matching
            // relationship is skipped.
            for (int i = 0; i < idXAttrList.Count(); i++)
            {
                var id = idXAttrList.ElementAt(i).Attribute(rNs + "id").Value;
                foreach (var relXElem in relXElemList)
                {
                    if (relXElem.Attribute("Id").Value == id)
                    {
                        partList.Add("/ppt/slides/" + Path.GetFileName(relXElem.Attribute("Target").Value));
                        break;
                    }
                }
            }

            return partList;
        }

        /// <summary>
        /// XPathに一致するノードの一覧を返す
        /// </summary>
        public static XmlNodeList SelectNodesByXmlPath(XmlNode parentNode, string xmlPath)
        {
            // XmlDocument counterpart that registers the p, a, dgm, c, dsp, mc and m (Office math)
            // prefixes and returns all matches.
            var nameTable = new NameTable();
            var nsManager = new XmlNamespaceManager(nameTable);
            nsManager.AddNamespace("p", pNsStr);
            nsManager.AddNamespace("a", aNsStr);
            nsManager.AddNamespace("dgm", dgmNsStr);
            nsManager.AddNamespace("c", chartNsStr);
            nsManager.AddNamespace("dsp", dspNsStr);
            nsManager.AddNamespace("mc", mcNsStr);
            nsManager.AddNamespace("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            return parentNode.SelectNodes(xmlPath, nsManager);
        }

        /// <summary>
        /// Same prefixes as SelectNodesByXmlPath; returns the first match or null.
        /// </summary>
        public static XmlNode SelectNodeByXmlPath(XmlNode parentNode, string xmlPath)
        {
            var nameTable = new NameTable();
            var nsManager = new XmlNamespaceManager(nameTable);
            nsManager.AddNamespace("p", pNsStr);
            nsManager.AddNamespace("a", aNsStr);
            nsManager.AddNamespace("dgm", dgmNsStr);
            nsManager.AddNamespace("c", chartNsStr);
            nsManager.AddNamespace("dsp", dspNsStr);
            nsManager.AddNamespace("mc", mcNsStr);
            nsManager.AddNamespace("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            return parentNode.SelectSingleNode(xmlPath, nsManager);
        }

        /// <summary>
        /// 対象のファイルをコピーしてワークフォルダに移動
        /// </summary>
        public static void CopyToWorkFolder(PPTAccess pptAccess, string sorcFile, string destFile, bool deleteComment)
        {
            // The extension test ignores case. The file is opened in PowerPoint, saved in the 2007
            // format at destFile, and closed in finally even when saving fails.
            if (System.IO.Path.GetExtension(sorcFile).ToLower() == ".ppt")
            {
                //pptファイルの場合
                try
                {
                    Microsoft.Office.Interop.PowerPoint.Presentation presentation = pptAccess.Open(sorcFile);
                    try
                    {
                        pptAccess.SaveAs2007(destFile);
                    }
                    finally
                    {
                        //pptをひらきっぱなしの会超でファイルをdeleteすると、残ったファイルはロックがかかったままになって次回以降が始まらなくなる。
                        pptAccess.Close(ref presentation);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in opening, saving or closing surfaces as CompareException with
                    // the protected-or-broken message, keeping the original as inner exception.
                    throw new CompareException(Resources.ErrorFileProtectedOrBroken,ex);
                }
            }
            else
            {
                // Other files are copied as they are, overwriting destFile if present.
                System.IO.File.Copy(sorcFile, destFile, true);
            }
        }

        /// <summary>
        /// The next GetAllSlidesPath call with a non-empty path will clear the accessor cache.
        /// </summary>
        public static void Init()
        {
            Util.fileName_ = "";
        }
    }
}
