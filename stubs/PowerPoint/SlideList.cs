// A stand-in for PowerPoint (not PowerPoint itself): slides, copying and pasting them, and their
// comments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;

namespace PowerPointStandIn
{
    /// <summary>
    /// The slides of a presentation in show order (presentation.xml's sldIdLst).
    /// </summary>
    public class SlideList : MarshalByRefObject
    {
        private static readonly XNamespace P = PresentationFile.P;
        private static readonly XNamespace R = PresentationFile.R;
        private const string SlideType = PresentationFile.RelationshipType + "slide";
        private const string LayoutType = PresentationFile.RelationshipType + "slideLayout";
        private readonly PresentationFile presentation;

        internal SlideList(PresentationFile presentation)
        {
            this.presentation = presentation;
        }

        private List<SlideItem> Items()
        {
            var main = presentation.MainPart;
            var slideIds = presentation.Xml(main.Uri).Root.Element(P + "sldIdLst");
            if (slideIds == null)
                return new List<SlideItem>();
            return slideIds.Elements().Select((id, i) => new SlideItem(presentation,
                PresentationFile.Target(main, main.GetRelationship((string)id.Attribute(R + "id"))), i + 1)).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return Items().GetEnumerator();
        }

        /// <summary>
        /// All slides; the stand-in takes no other index.
        /// </summary>
        public SlideSelection Range(object Index = null)
        {
            if (Index != null && Index != Type.Missing)
                throw new NotSupportedException("The stand-in takes all slides only.");
            return new SlideSelection(presentation, Items());
        }

        /// <summary>
        /// Puts the copied slides after the last slide: each slide part with the parts it relates
        /// to, under free names, its layout related to a layout of this deck.
        /// </summary>
        public void Paste(int Index)
        {
            if (Index != -1)
                throw new NotSupportedException("The stand-in pastes after the last slide only.");
            // Nothing is returned, whereas PowerPoint's Paste returns the pasted slides as a
            // SlideRange.
            var main = presentation.MainPart;
            var slideIds = presentation.Xml(main.Uri).Root.Element(P + "sldIdLst");
            var copied = new Dictionary<Uri, Uri>();
            foreach (var clip in presentation.App.Clipboard)
            {
                Uri slideUri = CopyPart(clip.Key, clip.Key.Package.GetPart(clip.Value), copied);
                string rid = PresentationFile.FreeRelationshipId(main.GetRelationships());
                main.CreateRelationship(PackUriHelper.GetRelativeUri(main.Uri, slideUri), TargetMode.Internal, SlideType, rid);
                uint id = slideIds.Elements().Select(e => (uint)e.Attribute("id")).DefaultIfEmpty(255u).Max() + 1;
                slideIds.Add(new XElement(P + "sldId", new XAttribute("id", id), new XAttribute(R + "id", rid)));
            }
        }

        private Uri CopyPart(PresentationFile source, PackagePart part, Dictionary<Uri, Uri> copied)
        {
            Uri uri;
            if (copied.TryGetValue(part.Uri, out uri))
                return uri;
            // A picture already in this deck is stored once, as PowerPoint does: the paste relates
            // to the picture part with the same bytes.
            if (part.Uri.OriginalString.StartsWith("/ppt/media/"))
            {
                byte[] bytes = Bytes(source, part.Uri);
                uri = presentation.Package.GetParts().Where(p => p.Uri.OriginalString.StartsWith("/ppt/media/"))
                    .Select(p => p.Uri).FirstOrDefault(u => Bytes(presentation, u).SequenceEqual(bytes));
                if (uri != null)
                    return copied[part.Uri] = uri;
            }
            uri = presentation.FreePartUri(part.Uri.OriginalString);
            copied[part.Uri] = uri;
            var copy = presentation.Package.CreatePart(uri, part.ContentType, CompressionOption.Normal);
            using (var stream = copy.GetStream(FileMode.Create, FileAccess.Write))
                source.CopyContent(part.Uri, stream);
            foreach (var relationship in part.GetRelationships())
            {
                if (relationship.TargetMode == TargetMode.External)
                {
                    copy.CreateRelationship(relationship.TargetUri, TargetMode.External, relationship.RelationshipType, relationship.Id);
                    continue;
                }
                // Notes and links back to slides stay behind, as they do in a paste.
                if (relationship.RelationshipType.EndsWith("/notesSlide") || relationship.RelationshipType == SlideType)
                    continue;
                var target = source.Package.GetPart(PresentationFile.Target(part, relationship));
                Uri targetUri = relationship.RelationshipType == LayoutType ? Layout(source, target) : CopyPart(source, target, copied);
                copy.CreateRelationship(PackUriHelper.GetRelativeUri(uri, targetUri), TargetMode.Internal, relationship.RelationshipType, relationship.Id);
            }
            return uri;
        }

        private static byte[] Bytes(PresentationFile file, Uri partUri)
        {
            using (var stream = new MemoryStream())
            {
                file.CopyContent(partUri, stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The layout of this deck with the source layout's name, else the first layout.
        /// </summary>
        private Uri Layout(PresentationFile source, PackagePart sourceLayout)
        {
            string name = (string)source.Xml(sourceLayout.Uri).Root.Element(P + "cSld").Attribute("name");
            var main = presentation.MainPart;
            var layouts = main.GetRelationshipsByType(PresentationFile.RelationshipType + "slideMaster")
                .Select(r => presentation.Package.GetPart(PresentationFile.Target(main, r)))
                .SelectMany(master => master.GetRelationshipsByType(LayoutType).Select(r => PresentationFile.Target(master, r))).ToList();
            return layouts.FirstOrDefault(l => (string)presentation.Xml(l).Root.Element(P + "cSld").Attribute("name") == name) ?? layouts.First();
        }
    }

    public class SlideSelection : MarshalByRefObject
    {
        private readonly PresentationFile presentation;
        private readonly List<SlideItem> slides;

        internal SlideSelection(PresentationFile presentation, List<SlideItem> slides)
        {
            this.presentation = presentation;
            this.slides = slides;
        }

        public void Copy()
        {
            presentation.App.Clipboard = slides.Select(s => new KeyValuePair<PresentationFile, Uri>(presentation, s.PartUri)).ToList();
        }
    }

    public class SlideItem : MarshalByRefObject
    {
        private readonly PresentationFile presentation;
        internal readonly Uri PartUri;

        internal SlideItem(PresentationFile presentation, Uri partUri, int index)
        {
            this.presentation = presentation;
            PartUri = partUri;
            SlideIndex = index;
        }

        public ShapeList Shapes
        {
            get { return new ShapeList(presentation, PartUri); }
        }

        public int SlideIndex { get; private set; }

        public CommentList Comments
        {
            get
            {
                var part = presentation.Package.GetPart(PartUri);
                var relationship = part.GetRelationshipsByType(PresentationFile.RelationshipType + "comments").FirstOrDefault();
                var comments = relationship == null ? new XElement[0]
                    : presentation.Xml(PresentationFile.Target(part, relationship)).Root.Elements(PresentationFile.P + "cm");
                return new CommentList(comments.Select(c => new CommentItem(c)).ToList());
            }
        }
    }

    public class CommentList : MarshalByRefObject
    {
        private readonly List<CommentItem> comments;

        internal CommentList(List<CommentItem> comments)
        {
            this.comments = comments;
        }

        public IEnumerator GetEnumerator()
        {
            return comments.GetEnumerator();
        }
    }

    public class CommentItem : MarshalByRefObject
    {
        private readonly XElement comment;

        internal CommentItem(XElement comment)
        {
            this.comment = comment;
        }

        /// <summary>
        /// Removes the comment from the slide's comments part.
        /// </summary>
        public void Delete()
        {
            comment.Remove();
        }
    }
}
