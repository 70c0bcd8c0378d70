namespace BrideDex.Bridge.VisualStudio.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12300")]
        public int Port {
            get {
                return ((int)(this["Port"]));
            }
            set { this["Port"]=value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SSL {
            get {
                return ((bool)(this["SSL"]));
            }
            set { this["SSL"]=value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int SessionTimeOut {
            get {
                return ((int)(this["SessionTimeOut"]));
            }
            set { this["SessionTimeOut"]=value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LogErrors {
            get {
                return ((bool)(this["LogErrors"]));
            }
            set { this["LogErrors"]=value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[VS_INSTALL_DIR]ProjectTemplates\\")]
        public string ProjectTemplatePath {
            get {
                return ((string)(this["ProjectTemplatePath"]));
            }
            set { this["ProjectTemplatePath"]=value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[VS_INSTALL_DIR]ItemTemplates\\")]
        public string ItemTemplatePath {
            get {
                return ((string)(this["ItemTemplatePath"]));
            }
            set { this["ItemTemplatePath"]=value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[VS_INSTALL_DIR]mstest.exe")]
        public string MSTestPath {
            get {
                return ((string)(this["MSTestPath"]));
            }
            set { this["MSTestPath"]=value;
            }
        }
    }
}
