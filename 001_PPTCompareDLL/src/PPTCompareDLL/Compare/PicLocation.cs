/*
 * Holds one picture's position (LocX, LocY) on a slide, which of the two compared files it belongs
 * to, and its comparison result.
 */
using PPTCompareDLL.Enum;

namespace PPTCompareDLL.Compare
{
    public class PicLocation
    {
        public int SlideID { get; set; }
        public NewOrOld NewOrOld { get; set; }
        public float LocX { get; set; }
        public float LocY { get; set; }
        public DiffResult DiffType { get; set; }
        public string SourceName { get; set; }
    }
}
