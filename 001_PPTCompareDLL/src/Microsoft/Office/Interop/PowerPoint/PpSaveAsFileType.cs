namespace Microsoft.Office.Interop.PowerPoint {
    /// <summary>
    /// Output formats for SaveAs. Values are fixed by the type library and must not be renumbered;
    /// 9 is not used.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType")]
    public enum PpSaveAsFileType {
        
        // 摘要:
        //     保存演示文稿
        ppSaveAsPresentation = 1,
        //
        // 摘要:
        //     保存为 Microsoft PowerPoint 7 演示文稿。
        ppSaveAsPowerPoint7 = 2,
        //
        // 摘要:
        //     保存为 Microsoft PowerPoint 4.0 演示文稿。
        ppSaveAsPowerPoint4 = 3,
        //
        // 摘要:
        //     保存为 Microsoft PowerPoint 3.0 演示文稿。
        ppSaveAsPowerPoint3 = 4,
        //
        // 摘要:
        //     保存为模板。
        ppSaveAsTemplate = 5,
        /// <summary>
        /// Saves as an outline in RTF.
        /// </summary>
        ppSaveAsRTF = 6,
        //
        // 摘要:
        //     将 PowerPoint 演示文稿保存为幻灯片放映。
        ppSaveAsShow = 7,
        //
        // 摘要:
        //     保存为加载项。
        ppSaveAsAddIn = 8,
        //
        // 摘要:
        //     保存为 PowerPoint 4.0 远东演示文稿。
        ppSaveAsPowerPoint4FarEast = 10,
        //
        // 摘要:
        //     保存为应用程序的默认演示文稿类型。
        ppSaveAsDefault = 11,
        //
        // 摘要:
        //     保存为 HTML 文件。
        ppSaveAsHTML = 12,
        //
        // 摘要:
        //     保存为 HTML 3.0 文件。
        ppSaveAsHTMLv3 = 13,
        //
        // 摘要:
        //     保存为网页的 PowerPoint 演示文稿。
        ppSaveAsHTMLDual = 14,
        //
        // 摘要:
        //     保存为 Windows 元文件格式 (WMF)。
        ppSaveAsMetaFile = 15,
        //
        // 摘要:
        //     保存为 GIF 文件。
        ppSaveAsGIF = 16,
        //
        // 摘要:
        //     保存为 JPEG 文件。
        ppSaveAsJPG = 17,
        //
        // 摘要:
        //     保存为 PNG 文件。
        ppSaveAsPNG = 18,
        //
        // 摘要:
        //     保存为位图 (BMP) 文件。
        ppSaveAsBMP = 19,
        //
        // 摘要:
        //     将幻灯片另存为 Web 存档格式 (MHTML)。
        ppSaveAsWebArchive = 20,
        //
        // 摘要:
        //     保存为 Tag Image File Format (TIFF)。
        ppSaveAsTIF = 21,
        /// <summary>
        /// Saves a copy meant for review.
        /// </summary>
        ppSaveAsPresForReview = 22,
        //
        // 摘要:
        //     保存为图元文件格式中的增强图元文件 (EMF) 文件。
        ppSaveAsEMF = 23,
        //
        // 摘要:
        //     以 Open XML Presentation 文件格式保存。
        ppSaveAsOpenXMLPresentation = 24,
        //
        // 摘要:
        //     保存为 Open XML Presentation，此文件格式支持宏 (*.pptm) 。
        ppSaveAsOpenXMLPresentationMacroEnabled = 25,
        //
        // 摘要:
        //     保存为 Open XML 模板文件格式。
        ppSaveAsOpenXMLTemplate = 26,
        //
        // 摘要:
        //     保存为 Open XML 模板，此文件格式支持宏 (*.potm) 。
        ppSaveAsOpenXMLTemplateMacroEnabled = 27,
        //
        // 摘要:
        //     保存为 Open XML 幻灯片放映。
        ppSaveAsOpenXMLShow = 28,
        //
        // 摘要:
        //     保存为支持宏的 Open XML 幻灯片放映文件格式 (*.ppsm)。
        ppSaveAsOpenXMLShowMacroEnabled = 29,
        //
        // 摘要:
        //     保存为 Open XML 加载项文件格式。
        ppSaveAsOpenXMLAddin = 30,
        //
        // 摘要:
        //     保存为 Open XML 主题文件格式。
        ppSaveAsOpenXMLTheme = 31,
        //
        // 摘要:
        //     将演示文稿保存为 .pdf 格式。
        ppSaveAsPDF = 32,
        //
        // 摘要:
        //     将演示文稿保存为 .xps 格式。
        ppSaveAsXPS = 33,
        //
        // 摘要:
        //     保存为 Office XML 文件格式。
        ppSaveAsXMLPresentation = 34,
    }
}
