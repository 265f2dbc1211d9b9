namespace PLCTransTool.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PLCTransTool.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The settings file could not be read..
        /// </summary>
        public static string MSG_FileError {
            get {
                return ResourceManager.GetString("MSG_FileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yasukawa.
        /// </summary>
        public static string RESSTR_ExecMode_MakerName_Yasukawa {
            get {
                return ResourceManager.GetString("RESSTR_ExecMode_MakerName_Yasukawa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MP2000.
        /// </summary>
        public static string RESSTR_ExecMode_ModelName_MP2000 {
            get {
                return ResourceManager.GetString("RESSTR_ExecMode_ModelName_MP2000", resourceCulture);
            }
        }
    }
}
