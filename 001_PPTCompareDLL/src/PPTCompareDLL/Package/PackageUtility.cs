/*
 * Reads and writes XML parts inside System.IO.Packaging packages such as pptx files. Reads come in
 * two forms: GetXmlDocFromPackage returns LINQ XDocuments through a static cache shared by all
 * callers, and GetXmlDocFromPackageV2 returns an uncached XmlDocument with whitespace kept. Each
 * write saves the document to a temporary file, reads the bytes back, and overwrites the part's
 * stream with them. Every method opens and disposes the package itself, so callers never hold one
 * open. After writing to a package, call ClearPackageReadCache before reading it again, because
 * cached parts other than presentation ones are not reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Packaging;
using System.Xml.Linq;
using System.Xml;
namespace PPTCompareDLL.Package
{
	public class PackageUtility
	{
		/// <summary>
		/// Cache keyed by package path and part URI, so each package keeps its own documents.
		/// </summary>
		static Dictionary<string, XDocument> partUriToDocument = new Dictionary<string, XDocument>();
		public static XDocument GetXmlDocFromPackage(string packagePath, string partUri)
		{
			XDocument preDoc = null;
			// The key is plain concatenation, e.g. "a.pptx" + "/ppt/slides/slide1.xml" gives
			// "a.pptx/ppt/slides/slide1.xml".
			string key = packagePath + partUri;
			if (partUriToDocument.TryGetValue(key, out preDoc))
			{
				// A cache hit is returned only when the URI lacks "presentation.xml"; those URIs
				// always fall through and are reloaded from disk.
				if (!partUri.Contains("presentation.xml")) //if this xml is from presentation.xml, we will update it always
				{
					return preDoc;
				}
			}
			// Opened read-only; the XDocument is fully loaded before the package is disposed, so
			// it stays usable after return.
			using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, FileMode.Open, FileAccess.Read))
			{
				PackagePart packagePart = package.GetPart(new Uri(partUri, UriKind.Relative));
				using (Stream stream = packagePart.GetStream())
				{
					XmlReader mmlReader = XmlReader.Create(stream);
					XDocument document = XDocument.Load(mmlReader);
					// A presentation URI may already be cached, so the indexer replaces it. Any
					// other URI only gets here on a cache miss, so the Add below finds no existing
					// key.
					if (partUri.Contains("presentation")) //如果是presentation，则必须替换原有xml, 其它的无所谓
					{
						if (partUriToDocument.ContainsKey(key))
						{
							partUriToDocument[key] = document;
						}
						else
						{
							partUriToDocument.Add(key, document);

						}
					}
					else
					{
						partUriToDocument.Add(key, document);
					}
					return document;
				}
			}
		}
		/// <summary>
		/// Whitespace is preserved so the document can go back through WriteXmlToPackageV2 with its
		/// original spacing.
		/// </summary>
		public static XmlDocument GetXmlDocFromPackageV2(string packagePath, string partUri)
		{
			using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, FileMode.Open, FileAccess.Read))
			{
				PackagePart packagePart = package.GetPart(new Uri(partUri, UriKind.Relative));
				using (Stream stream = packagePart.GetStream())
				{
					XmlReader mmlReader = XmlReader.Create(stream);
					XmlDocument document = new XmlDocument();
					document.PreserveWhitespace = true;
					document.Load(mmlReader);
					return document;
				}
			}
		}
		public static void WriteXmlToPackage(XDocument saveDocument, string savePath, string savePartUri)
		{
			string tempFile = Path.GetTempFileName();
			// DisableFormatting keeps the saved XML unindented.
			saveDocument.Save(tempFile, SaveOptions.DisableFormatting);
			byte[] bytePart = null;
			//读取临时文件
			using (FileStream tempFileStream = new FileStream(tempFile, FileMode.Open, FileAccess.Read))
			{
				bytePart = new byte[tempFileStream.Length];
				tempFileStream.Read(bytePart, 0, bytePart.Length);
			}
			//删除临时文件
			File.Delete(tempFile);

			//向pptx文件的指定流写入临时文件中保存的XML
			using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(savePath, FileMode.Open, FileAccess.ReadWrite))
			{
				PackagePart packagePart = package.GetPart(new Uri(savePartUri, UriKind.Relative));
				using (Stream stream = packagePart.GetStream())
				{
					// Writing starts at offset 0 of the existing part stream.
					stream.Write(bytePart, 0, bytePart.Length);
					// Truncating after the write drops any bytes left from a longer previous
					// version of the part.
					stream.SetLength(bytePart.Length);
					stream.Flush();
				}
			}
		}
		public static void WriteXmlToPackageV2(XmlDocument saveDocument, string savePath, string savePartUri)
		{
			string tempFile = Path.GetTempFileName();
			XmlWriterSettings setting = new XmlWriterSettings();
			setting.Indent = false;
			setting.NewLineOnAttributes = false;
			// With no indenting and whitespace preserved, the saved text keeps the layout the
			// document was loaded with.
			using (XmlWriter xmlWriter = XmlWriter.Create(tempFile, setting))
			{
				saveDocument.PreserveWhitespace = true;
				saveDocument.Save(xmlWriter);
			}
			byte[] bytePart = null;
			//读取临时文件
			using (FileStream tempFileStream = new FileStream(tempFile, FileMode.Open, FileAccess.Read))
			{
				bytePart = new byte[tempFileStream.Length];
				tempFileStream.Read(bytePart, 0, bytePart.Length);
			}
			//删除临时文件
			File.Delete(tempFile);

			//向pptx文件的指定流写入临时文件中保存的XML
			using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(savePath, FileMode.Open, FileAccess.ReadWrite))
			{
				PackagePart packagePart = package.GetPart(new Uri(savePartUri, UriKind.Relative));
				using (Stream stream = packagePart.GetStream())
				{
					stream.Write(bytePart, 0, bytePart.Length);
					stream.SetLength(bytePart.Length);
					stream.Flush();
				}
			}
		}
		public static bool IsPartExists(string packagePath,string partPath)
		{
			using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, FileMode.Open, FileAccess.Read))
			{
				// Returns false for a missing part instead of throwing, unlike GetPart.
				return package.PartExists(new Uri(partPath, UriKind.Relative));
			}
		}
		public static void DeletePartXml(string packagePath, string partPath)
		{
			// ReadWrite access is needed so the deletion is saved when the package is disposed.
			using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(packagePath, FileMode.Open, FileAccess.ReadWrite))
			{
				package.DeletePart(new Uri(partPath, UriKind.Relative));
			}
		}
		/// <summary>
		/// Call between comparisons so documents read before a package was rewritten are not
		/// served again.
		/// </summary>
		public static void ClearPackageReadCache()
		{
			// Clears cached documents for every package at once, not just one.
			if (partUriToDocument != null)
			{
				partUriToDocument.Clear();
			}
			
		}
	}
}
