namespace BouyomiDiscord.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.3.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int VOICE_SEND_TYPE {
            get {
                return ((int)(this["VOICE_SEND_TYPE"]));
            }
            set {
                this["VOICE_SEND_TYPE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DISCORD_BOT_TOKEN {
            get {
                return ((string)(this["DISCORD_BOT_TOKEN"]));
            }
            set {
                this["DISCORD_BOT_TOKEN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DISCORD_VC_CHANNEL {
            get {
                return ((string)(this["DISCORD_VC_CHANNEL"]));
            }
            set {
                this["DISCORD_VC_CHANNEL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DISCORD_CONNECT_ON_LOGIN {
            get {
                return ((bool)(this["DISCORD_CONNECT_ON_LOGIN"]));
            }
            set {
                this["DISCORD_CONNECT_ON_LOGIN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("38723")]
        public int BOUYOMI_LINK_PORT {
            get {
                return ((int)(this["BOUYOMI_LINK_PORT"]));
            }
            set {
                this["BOUYOMI_LINK_PORT"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool BOUYOMI_RUN_ON_LOGIN {
            get {
                return ((bool)(this["BOUYOMI_RUN_ON_LOGIN"]));
            }
            set {
                this["BOUYOMI_RUN_ON_LOGIN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string BOUYOMI_EXE_PATH {
            get {
                return ((string)(this["BOUYOMI_EXE_PATH"]));
            }
            set {
                this["BOUYOMI_EXE_PATH"] = value;
            }
        }
    }
}
