namespace SettingXml.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SettingXml.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        internal static string AddinAppName {
            get {
                return ResourceManager.GetString("AddinAppName", resourceCulture);
            }
        }
        
        internal static string ErrorNoManualFile {
            get {
                return ResourceManager.GetString("ErrorNoManualFile", resourceCulture);
            }
        }
        
        internal static string ErrorCannotLoadSettingXml {
            get {
                return ResourceManager.GetString("ErrorCannotLoadSettingXml", resourceCulture);
            }
        }
        
        internal static string ErrorIsEmptyShowText {
            get {
                return ResourceManager.GetString("ErrorIsEmptyShowText", resourceCulture);
            }
        }
        
        internal static string ErrorIsEmptySettingName {
            get {
                return ResourceManager.GetString("ErrorIsEmptySettingName", resourceCulture);
            }
        }
        
        internal static string InfoFormClose {
            get {
                return ResourceManager.GetString("InfoFormClose", resourceCulture);
            }
        }
        
        internal static string InfoSaved {
            get {
                return ResourceManager.GetString("InfoSaved", resourceCulture);
            }
        }
        
        internal static string InfoImportMessage {
            get {
                return ResourceManager.GetString("InfoImportMessage", resourceCulture);
            }
        }
        
        internal static string InfoSettingDelete {
            get {
                return ResourceManager.GetString("InfoSettingDelete", resourceCulture);
            }
        }
        
        internal static string InfoSameSettingNameExist {
            get {
                return ResourceManager.GetString("InfoSameSettingNameExist", resourceCulture);
            }
        }
        
        internal static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
    }
}
