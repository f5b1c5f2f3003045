/*
 * Keeps a process-wide cache of a package's XML parts as XDocuments, keyed by part URI string.
 * LoadALLXml fills it from the .xml and .rels parts, and the Get methods serve parts from it,
 * reading from the file on a miss. The Write...ToCache methods replace entries,
 * WriteXmlDocumentToPackage overwrites each cached part in the package file, and
 * ClearPackageReadCache empties it. The package path is not part of the key, so parts with the
 * same URI from different packages share one entry until the cache is cleared.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Xml;
using System.Xml.Linq;

namespace PPTCompareDLL.Package
{
    // Package.Openは内部でAutomatic Part Caching Modeで記載されており、.relsと.xmlはオープン時にメモリに展開されている。
    // これを利用して自前でDictionaryに1回目のみDocumentを生成することで、パフォーマンスを向上させる

    public class PPTXmlAccessor
    {
        /// <summary>
        /// Static, so it is shared by every caller in the process; keys are strings such as
        /// "/ppt/slides/slide1.xml" as produced by PackagePart.Uri.ToString().
        /// </summary>
        static private Dictionary<string, XDocument> partUriToDocument = new Dictionary<string, XDocument>();

        /// <summary>
        /// パッケージに含まれる全てのドキュメント(.rels,.xml)を読み込む
        /// </summary>
        /// <param name="packagePath">パッケージへのパス</param>
        public static void LoadALLXml(string packagePath)
        {
            // Opened read-only; the package closes when the using block ends, after each selected
            // part has been parsed into memory.
            using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                var packageEnumerator = package.GetParts().GetEnumerator();
                while (packageEnumerator.MoveNext())
                {
                    PackagePart packagePart = packageEnumerator.Current;
                    var partUri = packagePart.Uri.ToString();

                    //.xml, .rels以外ならとばす
                    if (System.IO.Path.GetExtension(partUri) != ".xml" && System.IO.Path.GetExtension(partUri) != ".rels") { continue; }

                    using (var partStream = packagePart.GetStream())
                    {
                        var xtr = XmlReader.Create(partStream);

                        //XmlReaderからXDocumentに直接読み込む http://msdn.microsoft.com/ja-jp/library/ms752245.aspx
                        var document = XDocument.Load(xtr);

                        // The indexer replaces any entry already present, so a second LoadALLXml
                        // refreshes cached parts with the file's content.
                        partUriToDocument[partUri] = document;
                    }
                }
            }
        }

        /// <summary>
        /// キャッシュ内のXDocumentを取得
        /// なければ、生成して返す
        /// </summary>
        /// <param name="packagePath">パッケージへのパス</param>
        /// <param name="partUri">取得したいドキュメントのパス</param>
        /// <returns>キャッシュにあるXDocument</returns>
        public static XDocument GetXDocumentFromCache(string packagePath, string partUri)
        {
            // On a miss, GetXmlFromPackage reads the part and also stores it in the cache.
            if (partUriToDocument.ContainsKey(partUri))
            {
                return partUriToDocument[partUri];
            }
            else
            {
                return GetXmlFromPackage(packagePath, partUri);
            }
        }

        /// <summary>
        /// XmlDocumentを生成して返す
        /// </summary>
        /// <param name="packagePath">パッケージへのパス</param>
        /// <param name="partUri">取得したいドキュメントのパス</param>
        /// <returns>取得したドキュメントから生成したXmlDocument</returns>
        public static XmlDocument GetXmlDocumentFromCache(string packagePath, string partUri)
        {
            var xmlDocument = new XmlDocument();

            // The XmlDocument is built from the cached XDocument through a reader, so edits to it
            // reach the cache only through WriteXmlDocumentToCache.
            if (!partUriToDocument.ContainsKey(partUri)) { GetXmlFromPackage(packagePath, partUri); }

            xmlDocument.Load(partUriToDocument[partUri].CreateReader());

            return xmlDocument;
        }

        /// <summary>
        /// XmlDocumentを生成して返す
        /// </summary>
        /// <param name="packagePath">パッケージへのパス</param>
        /// <param name="partUri">取得したいドキュメントのパス</param>
        /// <returns>取得したドキュメントから生成したXmlDocument</returns>
        public static XmlDocument GetXmlDocumentFromCacheBlank(string packagePath, string partUri)
        {
            var xmlDocument = new XmlDocument();
            // Unlike GetXmlDocumentFromCache, this variant sets PreserveWhitespace before loading.
            xmlDocument.PreserveWhitespace = true;

            if (!partUriToDocument.ContainsKey(partUri)) { GetXmlFromPackage(packagePath, partUri); }

            xmlDocument.Load(partUriToDocument[partUri].CreateReader());
            return xmlDocument;
        }

        /// <summary>
        /// キャッシュ上のXDocumentを更新する
        /// </summary>
        /// <param name="saveDocument">保存したいXmlDocument</param>
        /// <param name="savePath">パッケージへのパス</param>
        /// <param name="savePartUri">保存したいXmlDocumentのpart</param>
        public static void WriteXDocumentToCache(XDocument saveDocument, string savePath, string savePartUri)
        {
            // Replaces or adds the entry; the package file is unchanged until
            // WriteXmlDocumentToPackage runs.
            partUriToDocument[savePartUri] = saveDocument;
        }

        /// <summary>
        /// キャッシュニドキュメントを書き込む
        /// </summary>
        /// <param name="saveDocument">保存したいXmlDocument</param>
        /// <param name="savePath">パッケージへのパス</param>
        /// <param name="savePartUri">保存したいXmlDocumentのpart</param>
        public static void WriteXmlDocumentToCache(XmlDocument saveDocument, string savePath, string savePartUri)
        {
            // This also sets the property on the caller's document.
            saveDocument.PreserveWhitespace = true;
            var reader = new XmlNodeReader(saveDocument);
            // MoveToContent positions the reader on the root element before XDocument.Load reads
            // it.
            reader.MoveToContent();
            partUriToDocument[savePartUri] = XDocument.Load(reader);
        }

        /// <summary>
        /// キャッシュおよびファイルからドキュメントを削除する
        /// </summary>
        /// <param name="packagePath">パッケージへのパス</param>
        /// <param name="partPath">削除したいドキュメントのパス</param>
        public static void DeleteXmlFromCacheAndFile(string packagePath, string partPath)
        {
            // A part that was never cached is left in the package file as well; only cached parts
            // are removed from both.
            if (partUriToDocument.ContainsKey(partPath))
            {
                partUriToDocument.Remove(partPath);

                 using (var package = System.IO.Packaging.Package.Open(packagePath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite))
                 {
                     package.DeletePart(new Uri(partPath, UriKind.Relative));
                 }
            }
        }

        /// <summary>
        /// キャッシュに保存されているドキュメントを全てパッケージに書き込む
        /// </summary>
        /// <param name="savePath">パッケージへのパス</param>
        public static void WriteXmlDocumentToPackage(string savePath)
        {
            // Every cached entry is written back, modified or not, and GetPart needs each key to
            // name a part that exists in the package.
            using (var package = System.IO.Packaging.Package.Open(savePath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite))
            {
                foreach (var kvp in partUriToDocument)
                {
                    var tempFile = System.IO.Path.GetTempFileName();
                    // Saving to a temp file yields the final bytes before the part stream is
                    // opened; DisableFormatting writes the document without added indentation.
                    kvp.Value.Save(tempFile, SaveOptions.DisableFormatting);
                    byte[] sourceByte = null;

                    // C# でよく使われるコードパターン ｜ Office プログラミング http://msdn.microsoft.com/ja-jp/library/ee692146.aspx
                    using (var streamSource = new System.IO.FileStream(tempFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        // FileStream オブジェクトから取得する byte 配列のサイズは、
                        // byte 配列のサイズは、FileStream オブジェクトの Length プロパティから取得できる
                        sourceByte = new byte[streamSource.Length];
                        // ストリームから byte 配列にデータを読み書きする
                        streamSource.Read(sourceByte, 0, sourceByte.Length);
                    }
                    // The temp file is removed once its bytes are in memory.
                    System.IO.File.Delete(tempFile);

                    //パッケージの任意のパートを上書き
                    //https://social.msdn.microsoft.com/Forums/ja-JP/e2e05d10-0386-4f50-a34e-19fb3fa4e8e0/package-packagepart io?forum=ngbjapanese
                    var part = package.GetPart(new Uri(kvp.Key, UriKind.Relative));

                    using (var stream = part.GetStream())
                    {
                        stream.Write(sourceByte, 0, sourceByte.Length);

                        //streamの要素数が減少しても大丈夫なように、書き込んだ長さに切り詰める
                        stream.SetLength(sourceByte.Length);
                        stream.Flush();
                    }
                }
            }

        }

        /// <summary>
        /// パッケージからXML(.xml,.rels)をXDocumentとして取得
        /// </summary>
        /// <param name="packagePath">パッケージへのパス</param>
        /// <param name="partUri">取得したいドキュメントのパス</param>
        /// <returns>XDocument</returns>
        public static XDocument GetXmlFromPackage(string packagePath, string partUri)
        {
            XDocument document = null;

            // Cached parts are returned directly, except any URI containing "presentation.xml",
            // such as "/ppt/presentation.xml" or "/ppt/_rels/presentation.xml.rels", which is
            // always read again from the file.
            if (partUriToDocument.TryGetValue(partUri, out document) && !partUri.Contains("presentation.xml"))
            {
                return document;
            }
            using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                //http://www.atmarkit.co.jp/ait/articles/0911/05/news136.html
                PackagePart part = package.GetPart(new Uri(partUri, UriKind.Relative));

                using (var partStream = part.GetStream())
                {
                    //partStreamでxmlReaderを生成
                    var xtr = XmlReader.Create(partStream);

                    //XmlReaderからXDocumentに直接読み込む http://msdn.microsoft.com/ja-jp/library/ms752245.aspx
                    var doc = XDocument.Load(xtr);

                    // Presentation parts replace their cache entry. Other parts reach this point
                    // only after a cache miss, so their Add does not meet an existing key.
                    if (partUri.Contains("presentation"))
                    {
                        if (partUriToDocument.ContainsKey(partUri))
                        {
                            partUriToDocument[partUri] = doc;
                        }
                        else
                        {
                            partUriToDocument.Add(partUri, doc);
                        }
                    }
                    else
                    {
                        //このドキュメントはXmlDocumentとしてすでに他のクラスと参照してあるので、直接変えるのではなくAdd。元のDocumentがメモリから消えちゃうので
                        partUriToDocument.Add(partUri, doc);
                    }
                    return doc;
                }
            }
        }

        /// <summary>
        /// パッケージからXML(.xml,.rels)をXmlDocumentとして取得
        /// </summary>
        /// <param name="packagePath">パッケージへのパス</param>
        /// <param name="partUri">取得したいドキュメントのパス</param>
        /// <returns>XmlDocument</returns>
        public static XmlDocument GetXmlDocFromPackage(string packagePath, string partUri)
        {
            // Unlike GetXmlFromPackage, this always reads from the file, keeps whitespace and
            // stores nothing in the cache.
            using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                //http://www.atmarkit.co.jp/ait/articles/0911/05/news136.html
                PackagePart part = package.GetPart(new Uri(partUri, UriKind.Relative));

                using (var partStream = part.GetStream())
                {
                    //partStreamでxmlReaderを生成
                    var xtr = XmlReader.Create(partStream);

                    //XmlReaderからXmlDocumentに読み込む
                    var doc = new XmlDocument();
                    doc.PreserveWhitespace = true;
                    doc.Load(xtr);

                    return doc;
                }
            }
        }

        /// <summary>
        /// キャッシュを削除する
        /// </summary>
        public static void ClearPackageReadCache()
        {
            // After clearing, the next reads come from the package file again.
            partUriToDocument.Clear();
        }
    }
}
