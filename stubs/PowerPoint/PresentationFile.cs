// A stand-in for PowerPoint (not PowerPoint itself): one open presentation. The package is held in
// memory; Save and SaveAs write it out, Close drops what was not saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace PowerPointStandIn
{
    public class PresentationFile : MarshalByRefObject
    {
        internal static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        internal static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        internal const string RelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";

        /// <summary>
        /// The content type of presentation.xml for each PpSaveAsFileType the stand-in writes:
        /// ppSaveAsOpenXMLPresentation, its macro-enabled kind, the template and the macro-enabled
        /// template.
        /// </summary>
        private static readonly Dictionary<int, string> mainContentTypes = new Dictionary<int, string>
        {
            { 24, "application/vnd.openxmlformats-officedocument.presentationml.presentation.main+xml" },
            { 25, "application/vnd.ms-powerpoint.presentation.macroEnabled.main+xml" },
            { 26, "application/vnd.openxmlformats-officedocument.presentationml.template.main+xml" },
            { 27, "application/vnd.ms-powerpoint.template.macroEnabled.main+xml" },
        };

        internal readonly Application App;
        internal readonly System.IO.Packaging.Package Package;
        internal readonly PackagePart MainPart;
        private readonly Dictionary<Uri, XDocument> documents = new Dictionary<Uri, XDocument>();
        private string mainContentType;

        internal PresentationFile(Application app, string fileName, bool repair)
        {
            App = app;
            FullName = Path.GetFullPath(fileName);
            var memory = new MemoryStream();
            using (var file = File.OpenRead(FullName))
                file.CopyTo(memory);
            memory.Position = 0;
            try
            {
                Package = System.IO.Packaging.Package.Open(memory, FileMode.Open, FileAccess.ReadWrite);
            }
            catch (Exception ex)
            {
                throw new COMException("PowerPoint can't read " + FullName + ".", ex);
            }
            var main = Package.GetRelationshipsByType(RelationshipType + "officeDocument").FirstOrDefault();
            MainPart = main == null ? null : Package.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), main.TargetUri));
            if (MainPart == null || !mainContentTypes.ContainsValue(MainPart.ContentType))
                throw new COMException("PowerPoint can't read " + FullName + ": it is not a presentation.");
            mainContentType = MainPart.ContentType;

            var slideIds = Xml(MainPart.Uri).Root.Element(P + "sldIdLst");
            foreach (var slideId in slideIds == null ? new XElement[0] : slideIds.Elements().ToArray())
            {
                string id = (string)slideId.Attribute(R + "id");
                if (MainPart.RelationshipExists(id) && Package.PartExists(Target(MainPart, MainPart.GetRelationship(id))))
                    continue;
                if (!repair)
                    throw new COMException("PowerPoint found a problem with content in " + FullName + ".");
                slideId.Remove();
            }
        }

        /// <summary>
        /// The XML of a part, loaded once and kept in memory until it is saved.
        /// </summary>
        internal XDocument Xml(Uri partUri)
        {
            XDocument doc;
            if (!documents.TryGetValue(partUri, out doc))
            {
                using (var stream = Package.GetPart(partUri).GetStream(FileMode.Open, FileAccess.Read))
                    doc = XDocument.Load(stream);
                documents[partUri] = doc;
            }
            return doc;
        }

        /// <summary>
        /// The content of a part as it stands now, edits held in memory included.
        /// </summary>
        internal void CopyContent(Uri partUri, Stream target)
        {
            XDocument doc;
            if (documents.TryGetValue(partUri, out doc))
                doc.Save(target, SaveOptions.DisableFormatting);
            else
                using (var stream = Package.GetPart(partUri).GetStream(FileMode.Open, FileAccess.Read))
                    stream.CopyTo(target);
        }

        internal static Uri Target(PackagePart source, PackageRelationship relationship)
        {
            return PackUriHelper.ResolvePartUri(source.Uri, relationship.TargetUri);
        }

        /// <summary>
        /// A part name beside the one given, numbered with the first free number: image3.png when
        /// image1.png and image2.png are taken.
        /// </summary>
        internal Uri FreePartUri(string partName)
        {
            string folder = partName.Substring(0, partName.LastIndexOf('/') + 1);
            string name = Path.GetFileNameWithoutExtension(partName).TrimEnd("0123456789".ToCharArray());
            string extension = Path.GetExtension(partName);
            for (int n = 1; ; n++)
            {
                var uri = new Uri(folder + name + n + extension, UriKind.Relative);
                if (!Package.PartExists(uri))
                    return uri;
            }
        }

        /// <summary>
        /// The next free relationship id of a part, one above the highest rIdN.
        /// </summary>
        internal static string FreeRelationshipId(IEnumerable<PackageRelationship> relationships)
        {
            int max = 0, n;
            foreach (var relationship in relationships)
                if (relationship.Id.StartsWith("rId") && int.TryParse(relationship.Id.Substring(3), out n))
                    max = Math.Max(max, n);
            return "rId" + (max + 1);
        }

        public SlideList Slides
        {
            get { return new SlideList(this); }
        }

        public PageSize PageSetup
        {
            get { return new PageSize(Xml(MainPart.Uri).Root.Element(P + "sldSz")); }
        }

        public object CustomDocumentProperties
        {
            get { return new CustomProperties(this); }
        }

        public string FullName { get; private set; }

        public CustomXmlPartList CustomXMLParts
        {
            get { return new CustomXmlPartList(this); }
        }

        public void Save()
        {
            WriteTo(FullName, mainContentType);
        }

        /// <summary>
        /// Writes the presentation to FileName in one of the OOXML formats (presentation, template,
        /// and their macro-enabled kinds); it is then the presentation's file.
        /// </summary>
        public void SaveAs(string FileName, object FileFormat, object EmbedTrueTypeFonts)
        {
            string contentType;
            // Unlike PowerPoint, which also saves other formats such as PDF, the stub accepts only
            // the four OOXML formats 24 to 27 and throws for the rest. EmbedTrueTypeFonts is
            // ignored, so no fonts are embedded.
            if (!mainContentTypes.TryGetValue(Convert.ToInt32(FileFormat), out contentType))
                throw new COMException("The stand-in saves OOXML presentations only, not " + FileFormat + ".");
            FullName = Path.GetFullPath(FileName);
            mainContentType = contentType;
            WriteTo(FullName, contentType);
        }

        public void Close()
        {
            Package.Close();
            App.Presentations.Open.Remove(this);
        }

        private void WriteTo(string path, string contentType)
        {
            foreach (var document in documents)
                using (var stream = Package.GetPart(document.Key).GetStream(FileMode.Create, FileAccess.Write))
                    document.Value.Save(stream, SaveOptions.DisableFormatting);
            documents.Clear();

            using (var target = System.IO.Packaging.Package.Open(path, FileMode.Create, FileAccess.ReadWrite))
            {
                // Mono's Package loads the package relationships before it makes the first one,
                // and fails on the empty part it has just made unless they are loaded already.
                target.GetRelationships().Count();
                foreach (var relationship in Package.GetRelationships())
                    target.CreateRelationship(relationship.TargetUri, relationship.TargetMode, relationship.RelationshipType, relationship.Id);
                foreach (var part in Package.GetParts().ToList())
                {
                    if (part.ContentType == "application/vnd.openxmlformats-package.relationships+xml")
                        continue;
                    var copy = target.CreatePart(part.Uri, part == MainPart ? contentType : part.ContentType, CompressionOption.Normal);
                    using (var source = part.GetStream(FileMode.Open, FileAccess.Read))
                    using (var stream = copy.GetStream(FileMode.Create, FileAccess.Write))
                        source.CopyTo(stream);
                    foreach (var relationship in part.GetRelationships())
                        copy.CreateRelationship(relationship.TargetUri, relationship.TargetMode, relationship.RelationshipType, relationship.Id);
                }
            }
        }
    }

    /// <summary>
    /// The slide size: presentation.xml's sldSz, in points (12700 EMU a point).
    /// </summary>
    public class PageSize : MarshalByRefObject
    {
        private readonly XElement size;

        internal PageSize(XElement size)
        {
            this.size = size;
        }

        /// <summary>
        /// Write-only in this stub; in PowerPoint, SlideHeight and SlideWidth can be read as well
        /// as set.
        /// </summary>
        public float SlideHeight
        {
            set { size.SetAttributeValue("cy", (long)Math.Round(value * 12700)); }
        }

        public float SlideWidth
        {
            set { size.SetAttributeValue("cx", (long)Math.Round(value * 12700)); }
        }
    }

    /// <summary>
    /// Custom XML parts: /customXml/itemN.xml, related from the presentation.
    /// </summary>
    public class CustomXmlPartList : MarshalByRefObject
    {
        private readonly PresentationFile presentation;

        internal CustomXmlPartList(PresentationFile presentation)
        {
            this.presentation = presentation;
        }

        public CustomXmlPartItem Add(string XML, object SchemaCollection = null)
        {
            var doc = XDocument.Parse(XML);
            var uri = presentation.FreePartUri("/customXml/item1.xml");
            var part = presentation.Package.CreatePart(uri, "application/xml", CompressionOption.Normal);
            using (var stream = part.GetStream(FileMode.Create, FileAccess.Write))
                doc.Save(stream, SaveOptions.DisableFormatting);
            presentation.MainPart.CreateRelationship(PackUriHelper.GetRelativeUri(presentation.MainPart.Uri, uri), TargetMode.Internal,
                PresentationFile.RelationshipType + "customXml", PresentationFile.FreeRelationshipId(presentation.MainPart.GetRelationships()));
            // SchemaCollection is ignored. The returned item has none of the members of
            // PowerPoint's CustomXMLPart, so nothing can be read back through it.
            return new CustomXmlPartItem();
        }
    }

    public class CustomXmlPartItem : MarshalByRefObject
    {
    }

    /// <summary>
    /// Custom document properties in docProps/custom.xml; an unknown name throws, as in PowerPoint.
    /// </summary>
    public class CustomProperties : MarshalByRefObject
    {
        private static readonly XNamespace C = "http://schemas.openxmlformats.org/officeDocument/2006/custom-properties";
        private static readonly XNamespace VT = "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes";
        private const string PropertiesType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/custom-properties";
        private readonly PresentationFile presentation;

        internal CustomProperties(PresentationFile presentation)
        {
            this.presentation = presentation;
        }

        private XDocument Document(bool create)
        {
            var relationship = presentation.Package.GetRelationshipsByType(PropertiesType).FirstOrDefault();
            if (relationship != null)
                return presentation.Xml(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri));
            if (!create)
                return null;
            var uri = new Uri("/docProps/custom.xml", UriKind.Relative);
            var part = presentation.Package.CreatePart(uri, "application/vnd.openxmlformats-officedocument.custom-properties+xml", CompressionOption.Normal);
            using (var stream = part.GetStream(FileMode.Create, FileAccess.Write))
                new XDocument(new XElement(C + "Properties", new XAttribute(XNamespace.Xmlns + "vt", VT))).Save(stream);
            presentation.Package.CreateRelationship(uri, TargetMode.Internal, PropertiesType, PresentationFile.FreeRelationshipId(presentation.Package.GetRelationships()));
            return presentation.Xml(uri);
        }

        public CustomProperty this[object Index]
        {
            get
            {
                var doc = Document(false);
                var property = doc == null ? null : doc.Root.Elements(C + "property").FirstOrDefault(p => (string)p.Attribute("name") == (string)Index);
                if (property == null)
                    throw new ArgumentException("No custom property is named " + Index + ".");
                return new CustomProperty(property);
            }
        }

        /// <summary>
        /// LinkToContent, Type and LinkSource are ignored in this stub, and every value is stored
        /// as vt:lpwstr text. PowerPoint keeps the property type it is given, such as a number or a
        /// date, and links the property to content when LinkToContent is true.
        /// </summary>
        public CustomProperty Add(string Name, bool LinkToContent, object Type = null, object Value = null, object LinkSource = null)
        {
            var root = Document(true).Root;
            int pid = root.Elements(C + "property").Select(p => (int)p.Attribute("pid")).DefaultIfEmpty(1).Max() + 1;
            // The library adds string properties (msoPropertyTypeString) only.
            var property = new XElement(C + "property", new XAttribute("fmtid", "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}"),
                new XAttribute("pid", pid), new XAttribute("name", Name), new XElement(VT + "lpwstr", Value));
            root.Add(property);
            return new CustomProperty(property);
        }
    }

    public class CustomProperty : MarshalByRefObject
    {
        private readonly XElement property;

        internal CustomProperty(XElement property)
        {
            this.property = property;
        }

        public object Value
        {
            get { return property.Elements().First().Value; }
            // The stub saves any value as text through Convert.ToString, and the getter returns a
            // string, whereas PowerPoint keeps the property's own type.
            set { property.Elements().First().Value = Convert.ToString(value); }
        }
    }
}
