/*
 * Declares the presentation members in use: Slides and PageSetup for content and slide size,
 * custom document properties and custom XML parts for data stored in the file, and FullName, Save,
 * SaveAs and Close for the file itself.
 */
namespace Microsoft.Office.Interop.PowerPoint {
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("9149349D-5A91-11CF-8700-00AA0060263B")]
    public interface _Presentation {
        
        Slides Slides {
            [System.Runtime.InteropServices.DispIdAttribute(2011)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        PageSetup PageSetup {
            [System.Runtime.InteropServices.DispIdAttribute(2012)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Marshalled as IDispatch and typed dynamic, so every call on it is bound at run time.
        /// </summary>
        dynamic CustomDocumentProperties {
            [System.Runtime.InteropServices.DispIdAttribute(2021)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// Full path of the file, including its name.
        /// </summary>
        string FullName {
            [System.Runtime.InteropServices.DispIdAttribute(2024)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Writes the presentation back to the file it was opened from.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2035)]
        void Save();
        
        /// <summary>
        /// FileFormat defaults to ppSaveAsDefault (11) and EmbedTrueTypeFonts to msoTriStateMixed
        /// (-2).
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2036)]
        void SaveAs([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.InAttribute()] PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState EmbedTrueTypeFonts = Microsoft.Office.Core.MsoTriState.msoTriStateMixed);
        
        /// <summary>
        /// Closes the presentation; the object and anything reached through it should not be used
        /// after this.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2039)]
        void Close();
        
        /// <summary>
        /// The custom XML parts stored in the presentation; Add stores a new one.
        /// </summary>
        Microsoft.Office.Core.CustomXMLParts CustomXMLParts {
            [System.Runtime.InteropServices.DispIdAttribute(2103)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
}
