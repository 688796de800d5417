namespace EcuListLibrary.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("EcuListLibrary.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Several files for the ECU &apos;{0}&apos;:.
        /// </summary>
        internal static string msgTargetNameExist {
            get {
                return ResourceManager.GetString("msgTargetNameExist");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both files are official, the more recent one is kept:.
        /// </summary>
        internal static string msgKeepMoreRecent {
            get {
                return ResourceManager.GetString("msgKeepMoreRecent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The official file is kept:.
        /// </summary>
        internal static string msgKeepOfficial {
            get {
                return ResourceManager.GetString("msgKeepOfficial");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No file is official, the correct file can&apos;t be determined; the first one is kept:.
        /// </summary>
        internal static string msgCorrectFileUndeterminate {
            get {
                return ResourceManager.GetString("msgCorrectFileUndeterminate");
            }
        }
    }
}
