/*
 * Declares the part of the PowerPoint object model these interfaces expose, as embedded COM types
 * matched to Office by GUID. The path runs from _Application's Presentations or ActivePresentation
 * to a Presentation, whose Slides hold Slide objects; a Slide's Shapes hold Shape objects, and a
 * table shape leads through Table, Rows, Row and CellRange to Cell objects, while TextFrame holds
 * a shape's inner text margins. PageSetup gives the slide size, and Slides.Range with
 * SlideRange.Copy and Slides.Paste move slides through the clipboard. Collections are walked with
 * foreach through a GetEnumerator that turns the COM enumerator into a .NET IEnumerator.
 */
namespace Microsoft.Office.Interop.PowerPoint {
    /// <summary>
    /// The open presentations of the application.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493462-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface Presentations : Collection, System.Collections.IEnumerable {
        
        /// <summary>
        /// Opens a file by path and returns it; with the defaults it opens read-write, titled, in a
        /// window and without repair, so a caller that wants no visible window must pass msoFalse
        /// for WithWindow. All flags are MsoTriState, so true is msoTrue (-1).
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(2008)]
        Presentation Open2007([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState ReadOnly = Microsoft.Office.Core.MsoTriState.msoFalse, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState Untitled = Microsoft.Office.Core.MsoTriState.msoFalse, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState WithWindow = Microsoft.Office.Core.MsoTriState.msoTrue, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState OpenAndRepair = Microsoft.Office.Core.MsoTriState.msoFalse);
    }
    
    /// <summary>
    /// Slide size of a presentation, in points.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493466-5A91-11CF-8700-00AA0060263B")]
    public interface PageSetup {
        
        /// <summary>
        /// Height of every slide, in points.
        /// </summary>
        float SlideHeight {
            [System.Runtime.InteropServices.DispIdAttribute(2004)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2004)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Width of every slide, in points.
        /// </summary>
        float SlideWidth {
            [System.Runtime.InteropServices.DispIdAttribute(2005)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2005)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
    }
    
    /// <summary>
    /// Comments on one slide.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("914934D4-5A91-11CF-8700-00AA0060263B")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface Comments : Collection, System.Collections.IEnumerable {
        
        /// <summary>
        /// Dispatch id -4 is DISPID_NEWENUM; the custom marshaler wraps the IEnumVARIANT it returns
        /// as a System.Collections.IEnumerator, which is what lets foreach walk the collection. The
        /// same pattern is used by Rows, Shapes and Slides.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f1" +
            "1d50a3a")]
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// One table row.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("914934C7-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface Row {
        
        /// <summary>
        /// The cells of this row, walked with foreach as Cell objects.
        /// </summary>
        CellRange Cells {
            [System.Runtime.InteropServices.DispIdAttribute(2003)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// The rows of a table.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("914934C6-5A91-11CF-8700-00AA0060263B")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface Rows : Collection, System.Collections.IEnumerable {
        
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f1" +
            "1d50a3a")]
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// One shape on a slide; position, size and rotation can be read and set.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493479-5A91-11CF-8700-00AA0060263B")]
    public interface Shape {
        
        /// <summary>
        /// Position and size are floats in points, measured from the slide's top-left corner.
        /// </summary>
        float Height {
            [System.Runtime.InteropServices.DispIdAttribute(109)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(109)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        float Left {
            [System.Runtime.InteropServices.DispIdAttribute(111)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(111)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// While msoTrue, setting Width or Height makes PowerPoint change the other to keep the
        /// ratio, so code setting both may turn it off first.
        /// </summary>
        Microsoft.Office.Core.MsoTriState LockAspectRatio {
            [System.Runtime.InteropServices.DispIdAttribute(113)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(113)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Rotation in degrees.
        /// </summary>
        float Rotation {
            [System.Runtime.InteropServices.DispIdAttribute(117)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(117)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Text box of the shape, used here for its margins.
        /// </summary>
        TextFrame TextFrame {
            [System.Runtime.InteropServices.DispIdAttribute(121)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        float Top {
            [System.Runtime.InteropServices.DispIdAttribute(123)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(123)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Read-only kind of the shape; compare against MsoShapeType members, and expect unnamed
        /// values for kinds not listed there.
        /// </summary>
        Microsoft.Office.Core.MsoShapeType Type {
            [System.Runtime.InteropServices.DispIdAttribute(124)]
            get;
        }
        
        float Width {
            [System.Runtime.InteropServices.DispIdAttribute(128)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(128)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        /// <summary>
        /// Alternative text, read and written as a BSTR.
        /// </summary>
        string AlternativeText {
            [System.Runtime.InteropServices.DispIdAttribute(131)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(131)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The table of a table shape.
        /// </summary>
        Table Table {
            [System.Runtime.InteropServices.DispIdAttribute(2017)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Read-only number of the shape.
        /// </summary>
        int Id {
            [System.Runtime.InteropServices.DispIdAttribute(139)]
            get;
        }
    }
    
    /// <summary>
    /// The shapes of a slide; unlike the other collections here it does not derive from Collection.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493475-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface Shapes : System.Collections.IEnumerable {
        
        /// <summary>
        /// Marked new because IEnumerable already declares GetEnumerator with this signature; the
        /// marshalled COM enumerator is the one called.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f1" +
            "1d50a3a")]
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        new System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// Adds a picture from a file with its top-left at Left, Top. Width and Height default to
        /// -1, which PowerPoint reads as the picture's own size. LinkToFile and SaveWithDocument
        /// decide whether the picture is linked, stored in the file or both.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        Shape AddPicture([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState LinkToFile, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Core.MsoTriState SaveWithDocument, [System.Runtime.InteropServices.InAttribute()] float Left, [System.Runtime.InteropServices.InAttribute()] float Top, [System.Runtime.InteropServices.InAttribute()] float Width = -1, [System.Runtime.InteropServices.InAttribute()] float Height = -1);
    }
    
    /// <summary>
    /// A set of slides picked from Slides.Range.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("9149346B-5A91-11CF-8700-00AA0060263B")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface SlideRange : System.Collections.IEnumerable {
        
        /// <summary>
        /// Copies the slides in the range to the clipboard, ready for Slides.Paste.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2013)]
        void Copy();
    }
    
    /// <summary>
    /// The slides of a presentation.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493469-5A91-11CF-8700-00AA0060263B")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface Slides : Collection, System.Collections.IEnumerable {
        
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler" +
            ", CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f1" +
            "1d50a3a")]
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// Index is an optional VARIANT: left out, the range holds all slides; a slide number or an
        /// array picks slides.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(2006)]
        SlideRange Range([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// Pastes clipboard slides and returns them as a range; left at -1, the slides go after the
        /// last slide.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(2007)]
        SlideRange Paste([System.Runtime.InteropServices.InAttribute()] int Index = -1);
    }
    
    /// <summary>
    /// The PowerPoint application, entry point to the open presentations.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Reflection.DefaultMemberAttribute("Name")]
    [System.Runtime.InteropServices.GuidAttribute("91493442-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface _Application {
        
        /// <summary>
        /// All presentations open in this application, used to open more.
        /// </summary>
        Presentations Presentations {
            [System.Runtime.InteropServices.DispIdAttribute(2001)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// The presentation in the active window; PowerPoint raises an error when no window is
        /// active.
        /// </summary>
        Presentation ActivePresentation {
            [System.Runtime.InteropServices.DispIdAttribute(2005)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// Table of a table shape.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("914934C3-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface Table {
        
        /// <summary>
        /// The table's rows, walked with foreach as Row objects.
        /// </summary>
        Rows Rows {
            [System.Runtime.InteropServices.DispIdAttribute(2004)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// Inner margins between a shape's border and its text.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("91493484-5A91-11CF-8700-00AA0060263B")]
    public interface TextFrame {
        
        /// <summary>
        /// Margins are floats in points, each readable and settable on its own.
        /// </summary>
        float MarginBottom {
            [System.Runtime.InteropServices.DispIdAttribute(100)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(100)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        float MarginLeft {
            [System.Runtime.InteropServices.DispIdAttribute(101)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(101)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        float MarginRight {
            [System.Runtime.InteropServices.DispIdAttribute(102)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(102)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        
        float MarginTop {
            [System.Runtime.InteropServices.DispIdAttribute(103)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(103)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
    }
}
