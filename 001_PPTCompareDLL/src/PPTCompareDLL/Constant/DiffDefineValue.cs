namespace PPTCompareDLL.Constant
{
    /// <summary>
    /// 差分処理で使う定数
    /// </summary>
    public static class DiffDefineValue
    {
        /// <summary>
        /// DrawingML のメイン名前空間
        /// </summary>
        public const string MS_DRAWINGML_URI = "http://schemas.openxmlformats.org/drawingml/2006/main";
    }
}
