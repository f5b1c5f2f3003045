/*
 * Two-valued marker: Old is 0, New is 1.
 */
using System;

namespace PPTCompareDLL.Enum
{
    public enum NewOrOld
    {
        Old = 0,
        New = 1
    }
}
