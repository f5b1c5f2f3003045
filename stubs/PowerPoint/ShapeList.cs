// A stand-in for PowerPoint (not PowerPoint itself): the shapes of a slide, their geometry in
// points (12700 EMU a point), tables and text margins, and pictures added from a file.
using System;
using System.Collections;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;

namespace PowerPointStandIn
{
    public class ShapeList : MarshalByRefObject
    {
        private static readonly XNamespace P = PresentationFile.P;
        private static readonly XNamespace A = PresentationFile.A;
        private static readonly string[] shapeNames = { "sp", "pic", "graphicFrame", "grpSp", "cxnSp" };
        private readonly PresentationFile presentation;
        private readonly Uri slideUri;

        internal ShapeList(PresentationFile presentation, Uri slideUri)
        {
            this.presentation = presentation;
            this.slideUri = slideUri;
        }

        private XElement Tree
        {
            get { return presentation.Xml(slideUri).Root.Element(P + "cSld").Element(P + "spTree"); }
        }

        public IEnumerator GetEnumerator()
        {
            return Tree.Elements().Where(e => e.Name.Namespace == P && shapeNames.Contains(e.Name.LocalName))
                .Select(e => new ShapeItem(e)).ToList().GetEnumerator();
        }

        /// <summary>
        /// Adds the image file as a new media part and a p:pic at the given place and size.
        /// </summary>
        public ShapeItem AddPicture(string FileName, object LinkToFile, object SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            // LinkToFile and SaveWithDocument are ignored, so the picture is always embedded as a
            // new media part, whereas PowerPoint links to the file when LinkToFile is msoTrue and
            // SaveWithDocument is msoFalse. A Width or Height of -1, which PowerPoint takes as the
            // picture's own size, is written as a negative extent here: Emu(-1) gives -12700.
            string extension = Path.GetExtension(FileName).ToLowerInvariant();
            var mediaUri = presentation.FreePartUri("/ppt/media/image1" + extension);
            var media = presentation.Package.CreatePart(mediaUri, extension == ".png" ? "image/png" : "image/" + extension.TrimStart('.'), CompressionOption.Normal);
            using (var source = File.OpenRead(FileName))
            using (var stream = media.GetStream(FileMode.Create, FileAccess.Write))
                source.CopyTo(stream);
            var slide = presentation.Package.GetPart(slideUri);
            string rid = PresentationFile.FreeRelationshipId(slide.GetRelationships());
            slide.CreateRelationship(PackUriHelper.GetRelativeUri(slideUri, mediaUri), TargetMode.Internal, PresentationFile.RelationshipType + "image", rid);

            var tree = Tree;
            int id = tree.Descendants(P + "cNvPr").Select(e => (int)e.Attribute("id")).DefaultIfEmpty(1).Max() + 1;
            var picture = new XElement(P + "pic",
                new XElement(P + "nvPicPr",
                    new XElement(P + "cNvPr", new XAttribute("id", id), new XAttribute("name", "Picture " + (id - 1))),
                    new XElement(P + "cNvPicPr", new XElement(A + "picLocks", new XAttribute("noChangeAspect", 1))),
                    new XElement(P + "nvPr")),
                new XElement(P + "blipFill",
                    new XElement(A + "blip", new XAttribute(PresentationFile.R + "embed", rid)),
                    new XElement(A + "stretch", new XElement(A + "fillRect"))),
                new XElement(P + "spPr",
                    new XElement(A + "xfrm",
                        new XElement(A + "off", new XAttribute("x", Emu(Left)), new XAttribute("y", Emu(Top))),
                        new XElement(A + "ext", new XAttribute("cx", Emu(Width)), new XAttribute("cy", Emu(Height)))),
                    new XElement(A + "prstGeom", new XAttribute("prst", "rect"), new XElement(A + "avLst"))));
            tree.Add(picture);
            return new ShapeItem(picture);
        }

        internal static long Emu(float points)
        {
            return (long)Math.Round(points * 12700);
        }
    }

    /// <summary>
    /// One shape of a slide over its XML element. A setter given the value the shape already has
    /// changes nothing, so a shape that takes its place from the layout keeps it.
    /// </summary>
    public class ShapeItem : MarshalByRefObject
    {
        private static readonly XNamespace P = PresentationFile.P;
        private static readonly XNamespace A = PresentationFile.A;
        private readonly XElement shape;

        internal ShapeItem(XElement shape)
        {
            this.shape = shape;
        }

        private XElement Xfrm(bool create)
        {
            if (shape.Name == P + "graphicFrame")
                return shape.Element(P + "xfrm");
            var properties = shape.Element(P + "spPr") ?? shape.Element(P + "grpSpPr");
            var xfrm = properties == null ? null : properties.Element(A + "xfrm");
            if (xfrm == null && create)
            {
                xfrm = new XElement(A + "xfrm", new XElement(A + "off", new XAttribute("x", 0), new XAttribute("y", 0)),
                    new XElement(A + "ext", new XAttribute("cx", 0), new XAttribute("cy", 0)));
                properties.AddFirst(xfrm);
            }
            return xfrm;
        }

        private float Get(string element, string attribute)
        {
            var xfrm = Xfrm(false);
            var value = xfrm == null || xfrm.Element(A + element) == null ? null : xfrm.Element(A + element).Attribute(attribute);
            return value == null ? 0 : (long)value / 12700f;
        }

        private void Set(string element, string attribute, float value)
        {
            if (value != Get(element, attribute))
                Xfrm(true).Element(A + element).SetAttributeValue(attribute, ShapeList.Emu(value));
        }

        public float Height { get { return Get("ext", "cy"); } set { Set("ext", "cy", value); } }

        public float Left { get { return Get("off", "x"); } set { Set("off", "x", value); } }

        public float Top { get { return Get("off", "y"); } set { Set("off", "y", value); } }

        public float Width { get { return Get("ext", "cx"); } set { Set("ext", "cx", value); } }

        public float Rotation
        {
            get
            {
                var xfrm = Xfrm(false);
                return xfrm == null || xfrm.Attribute("rot") == null ? 0 : (int)xfrm.Attribute("rot") / 60000f;
            }
            set
            {
                if (value != Rotation)
                    Xfrm(true).SetAttributeValue("rot", value == 0 ? null : (object)(int)Math.Round(value * 60000));
            }
        }

        private XElement Locks(bool create)
        {
            var nonVisual = shape.Elements().First().Elements().ElementAt(1);
            string name = nonVisual.Name.LocalName.Replace("cNv", "").Replace("Pr", "");
            var locks = nonVisual.Element(A + (name.Substring(0, 1).ToLower() + name.Substring(1) + "Locks"));
            if (locks == null && create)
                nonVisual.Add(locks = new XElement(A + (name.Substring(0, 1).ToLower() + name.Substring(1) + "Locks")));
            return locks;
        }

        /// <summary>
        /// An MsoTriState: msoTrue (-1) or msoFalse (0).
        /// </summary>
        public int LockAspectRatio
        {
            get
            {
                var locks = Locks(false);
                return locks != null && (string)locks.Attribute("noChangeAspect") == "1" ? -1 : 0;
            }
            set
            {
                if (value != LockAspectRatio)
                    Locks(true).SetAttributeValue("noChangeAspect", value == 0 ? "0" : "1");
            }
        }

        /// <summary>
        /// The text margins of a table cell, the only shape whose margins the library reads.
        /// </summary>
        public Margins TextFrame
        {
            get
            {
                // PowerPoint reads and writes margins on the text frame of any shape. Here margins
                // come only from an a:tcPr child, so on a shape that is not a table cell this
                // getter adds an empty a:tcPr element to that shape.
                var cellProperties = shape.Element(A + "tcPr");
                if (cellProperties == null)
                    shape.Add(cellProperties = new XElement(A + "tcPr"));
                return new Margins(cellProperties);
            }
        }

        /// <summary>
        /// An MsoShapeType: msoTable (19) for a table; the library asks for no other kind, so any
        /// other shape is msoAutoShape (1).
        /// </summary>
        public int Type
        {
            get { return shape.Name == P + "graphicFrame" && ((string)shape.Descendants(A + "graphicData").First().Attribute("uri")).EndsWith("/table") ? 19 : 1; }
        }

        public string AlternativeText
        {
            // This property can only be set here, while PowerPoint can also read it.
            set { shape.Descendants(P + "cNvPr").First().SetAttributeValue("descr", value); }
        }

        public TableItem Table
        {
            // A shape with no a:tbl gives a TableItem over null here, and enumerating its rows
            // then fails. PowerPoint instead raises an error as soon as Table is read on a shape
            // that is not a table.
            get { return new TableItem(shape.Descendants(A + "tbl").FirstOrDefault()); }
        }

        public int Id
        {
            get { return (int)shape.Descendants(P + "cNvPr").First().Attribute("id"); }
        }
    }

    public class TableItem : MarshalByRefObject
    {
        private readonly XElement table;

        internal TableItem(XElement table)
        {
            this.table = table;
        }

        public TableItem Rows
        {
            get { return this; }
        }

        public IEnumerator GetEnumerator()
        {
            return table.Elements(PresentationFile.A + "tr").Select(r => new RowItem(r)).ToList().GetEnumerator();
        }
    }

    public class RowItem : MarshalByRefObject
    {
        private readonly XElement row;

        internal RowItem(XElement row)
        {
            this.row = row;
        }

        public RowItem Cells
        {
            get { return this; }
        }

        public IEnumerator GetEnumerator()
        {
            return row.Elements(PresentationFile.A + "tc").Select(c => new CellItem(new ShapeItem(c))).ToList().GetEnumerator();
        }
    }

    public class CellItem : MarshalByRefObject
    {
        internal CellItem(ShapeItem shape)
        {
            Shape = shape;
        }

        public ShapeItem Shape { get; private set; }
    }

    /// <summary>
    /// Text margins in points over the cell properties; a missing attribute is PowerPoint's
    /// default (0.1 inch left and right, 0.05 inch top and bottom).
    /// </summary>
    public class Margins : MarshalByRefObject
    {
        private static readonly string[] names = { "marL", "marT", "marR", "marB" };
        private readonly XElement properties;

        internal Margins(XElement properties)
        {
            this.properties = properties;
        }

        private float Get(int side)
        {
            var value = properties.Attribute(names[side]);
            return (value == null ? (side % 2 == 0 ? 91440 : 45720) : (long)value) / 12700f;
        }

        private void Set(int side, float value)
        {
            if (value != Get(side))
                properties.SetAttributeValue(names[side], ShapeList.Emu(value));
        }

        public float MarginLeft { get { return Get(0); } set { Set(0, value); } }

        public float MarginTop { get { return Get(1); } set { Set(1, value); } }

        public float MarginRight { get { return Get(2); } set { Set(2, value); } }

        public float MarginBottom { get { return Get(3); } set { Set(3, value); } }
    }
}
