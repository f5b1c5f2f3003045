/*
 * Kinds of difference: 0 to 4 plain codes, then single bits 8 to 64.
 */
using System;

namespace PPTCompareDLL.Enum
{
    public enum DiffResult
    {
        Same = 0,
        Add = 1,
        Delete = 2,
        Change = 3,
        Move = 4,
        Resize = 1 << 3,
        SlideAdd = 1 << 4,
        SlideDelete = 1 << 5,
        SlideMove = 1 << 6,

    }
}
