/*
 * Declares the Office core COM types reached from the PowerPoint interfaces: the tri-state,
 * shape-kind and property-type enums, plus the custom XML part and custom document property
 * collections. Each type carries TypeIdentifierAttribute, so the runtime treats it as the same
 * type as the Office one with that GUID and name, and only the members listed here need be
 * declared. The DispIdAttribute values must equal those of the Office type library, since they
 * pick the member when it is invoked through IDispatch.
 */
namespace Microsoft.Office.Core {
    /// <summary>
    /// Office's three-state boolean: msoTrue is -1, not 1.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState {
        msoTrue = -1,
        msoFalse = 0,
        /// <summary>
        /// msoCTrue is a second "true" value, 1, so a test against msoTrue alone does not catch it.
        /// </summary>
        msoCTrue = 1,
        msoTriStateToggle = -3,
        /// <summary>
        /// _Presentation.SaveAs uses this value as the default for EmbedTrueTypeFonts.
        /// </summary>
        msoTriStateMixed = -2,
    }
    
    /// <summary>
    /// Kind of a shape, as Shape.Type reports it.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoShapeType")]
    public enum MsoShapeType {
        /// <summary>
        /// Same number, -2, as MsoTriState.msoTriStateMixed.
        /// </summary>
        msoShapeTypeMixed = -2,
        /// <summary>
        /// The values skip numbers because only some shape kinds are listed; a Shape.Type value not
        /// listed still arrives as an unnamed enum value and matches no case here.
        /// </summary>
        msoAutoShape = 1,
        msoChart = 3,
        msoGroup = 6,
        msoPicture = 13,
        msoPlaceholder = 14,
        msoTextBox = 17,
        msoTable = 19,
        msoSmartArt = 24,
    }
    
    /// <summary>
    /// Value types of a document property.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoDocProperties")]
    public enum MsoDocProperties {
        /// <summary>
        /// DocumentProperties.Add takes its Type as an object sent as a VARIANT, so one of these
        /// values is passed boxed there.
        /// </summary>
        msoPropertyTypeNumber = 1,
        msoPropertyTypeBoolean = 2,
        msoPropertyTypeDate = 3,
        msoPropertyTypeString = 4,
        msoPropertyTypeFloat = 5,
    }
    
    /// <summary>
    /// Custom XML parts of a document; Add stores a new part with the XML given.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000CDB09-0000-0000-C000-000000000046")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface CustomXMLParts : System.Collections.IEnumerable {
        
        /// <summary>
        /// XML goes across as a BSTR; SchemaCollection is optional, so a C# caller may leave it out
        /// and Type.Missing is sent in its place.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        CustomXMLPart Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string XML, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object SchemaCollection);
    }
    
    /// <summary>
    /// One custom XML part; no member of it is called.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000CDB08-0000-0000-C000-000000000046")]
    public interface CustomXMLPart {
    }
    
    /// <summary>
    /// Custom document properties, reached by name; late-bound in PowerPoint.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2DF8D04D-5BFA-101B-BDE5-00AA0044DE52")]
    public interface DocumentProperties : System.Collections.IEnumerable {
        
        /// <summary>
        /// An unknown name throws.
        /// </summary>
        DocumentProperty this[[System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] {
            // Dispatch id 0 makes this the default member, so properties[name] invokes it; Index
            // travels as a VARIANT.
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Name is a BSTR and LinkToContent a bool, which COM interfaces marshal as VARIANT_BOOL;
        /// Type, Value and LinkSource are optional VARIANTs that a caller may omit.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        DocumentProperty Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.InAttribute()] bool LinkToContent, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Type, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Value, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object LinkSource);
    }
    
    /// <summary>
    /// One custom document property; Value is late-bound.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52")]
    public interface DocumentProperty {
        
        /// <summary>
        /// Typed dynamic, so each use is bound at run time and a wrong member or conversion fails
        /// only when run, not when compiled.
        /// </summary>
        dynamic Value {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            // The setter shares dispatch id 0 with the getter: property-get and property-put of
            // the same default member.
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
    }
}
