namespace Microsoft.Office.Interop.PowerPoint {
    /// <summary>
    /// Base of the PowerPoint collections; no member of it is called.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493450-5A91-11CF-8700-00AA0060263B")]
    public interface Collection : System.Collections.IEnumerable {
    }
    
    /// <summary>
    /// Coclass interface of a presentation; all its members come from _Presentation.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493444-5A91-11CF-8700-00AA0060263B")]
    public interface Presentation : _Presentation {
    }
    
    /// <summary>
    /// One slide: its shapes, its position in the show and its comments.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493445-5A91-11CF-8700-00AA0060263B")]
    public interface Slide {
        
        Shapes Shapes {
            [System.Runtime.InteropServices.DispIdAttribute(2003)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Position of the slide in the show, starting at 1.
        /// </summary>
        int SlideIndex {
            [System.Runtime.InteropServices.DispIdAttribute(2011)]
            get;
        }
        
        Comments Comments {
            [System.Runtime.InteropServices.DispIdAttribute(2023)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// A comment on a slide.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("914934D5-5A91-11CF-8700-00AA0060263B")]
    public interface Comment {
        
        [System.Runtime.InteropServices.DispIdAttribute(2012)]
        void Delete();
    }
    
    /// <summary>
    /// The cells of a table row, walked with foreach.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("914934C8-5A91-11CF-8700-00AA0060263B")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface CellRange : Collection, System.Collections.IEnumerable {
        
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f1" +
            "1d50a3a")]
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// One table cell; its text frame is reached through Shape.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("914934C9-5A91-11CF-8700-00AA0060263B")]
    public interface Cell {
        
        Shape Shape {
            [System.Runtime.InteropServices.DispIdAttribute(2003)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
}
