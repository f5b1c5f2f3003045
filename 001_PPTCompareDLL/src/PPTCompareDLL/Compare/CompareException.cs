/*
 * Each constructor only forwards its arguments to the matching Exception constructor and adds
 * nothing else.
 */
using System;

namespace PPTCompareDLL.Compare
{
    //比較時の例外
    public class CompareException : Exception
    {
        public CompareException() : base()
        {

        }
        public CompareException(string mes) : base(mes)
        {

        }
        /// <summary>
        /// innerEx becomes InnerException, so the original failure stays visible to callers.
        /// </summary>
        public CompareException(string mes, Exception innerEx) : base(mes, innerEx)
        {

        }
    }
}
