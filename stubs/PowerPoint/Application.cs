// A stand-in for PowerPoint (not PowerPoint itself): the application and its open presentations,
// with only the members that PPTCompareDLL calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace PowerPointStandIn
{
    /// <summary>
    /// The application: the open presentations and the clipboard that SlideRange.Copy fills.
    /// </summary>
    public class Application : MarshalByRefObject
    {
        private readonly PresentationList presentations;

        private Application()
        {
            presentations = new PresentationList(this);
        }

        /// <summary>
        /// Starts the stand-in, as CreateObject("PowerPoint.Application") starts PowerPoint: the
        /// object is cast to the library's _Application.
        /// </summary>
        public static object Start()
        {
            return Dispatch.Wrap(new Application());
        }

        public PresentationList Presentations
        {
            get { return presentations; }
        }

        /// <summary>
        /// The presentation opened last that is still open.
        /// </summary>
        public PresentationFile ActivePresentation
        {
            get
            {
                if (presentations.Open.Count == 0)
                    throw new COMException("No presentation is open.");
                return presentations.Open.Last();
            }
        }

        /// <summary>
        /// Slides copied by SlideRange.Copy, with the presentation they come from.
        /// </summary>
        internal List<KeyValuePair<PresentationFile, System.Uri>> Clipboard { get; set; }
    }

    public class PresentationList : MarshalByRefObject
    {
        private readonly Application app;
        internal readonly List<PresentationFile> Open = new List<PresentationFile>();

        internal PresentationList(Application app)
        {
            this.app = app;
        }

        /// <summary>
        /// Opens a .pptx, .pptm or .potx package; anything else fails as it does in PowerPoint.
        /// With OpenAndRepair, slides whose part is missing are dropped instead of failing.
        /// </summary>
        public PresentationFile Open2007(string FileName, object ReadOnly, object Untitled, object WithWindow, object OpenAndRepair)
        {
            // msoTrue is -1.
            var presentation = new PresentationFile(app, FileName, System.Convert.ToInt32(OpenAndRepair) == -1);
            Open.Add(presentation);
            return presentation;
        }
    }
}
