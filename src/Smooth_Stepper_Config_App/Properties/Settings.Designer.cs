namespace Smooth_Stepper_Config_App.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NetworkAdapterShowLoopback {
            get {
                return ((bool)(this["NetworkAdapterShowLoopback"]));
            }
            set {
                this["NetworkAdapterShowLoopback"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NetworkAdapterShowTunnel {
            get {
                return ((bool)(this["NetworkAdapterShowTunnel"]));
            }
            set {
                this["NetworkAdapterShowTunnel"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool NetworkAdapterShowEthernet {
            get {
                return ((bool)(this["NetworkAdapterShowEthernet"]));
            }
            set {
                this["NetworkAdapterShowEthernet"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NetworkAdapterShowWireless {
            get {
                return ((bool)(this["NetworkAdapterShowWireless"]));
            }
            set {
                this["NetworkAdapterShowWireless"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PingKeepTerminalOpen {
            get {
                return ((bool)(this["PingKeepTerminalOpen"]));
            }
            set {
                this["PingKeepTerminalOpen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("192.168.1.1")]
        public string PingAddressStringIP {
            get {
                return ((string)(this["PingAddressStringIP"]));
            }
            set {
                this["PingAddressStringIP"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("www.vendor.example")]
        public string PingAddressStringURL {
            get {
                return ((string)(this["PingAddressStringURL"]));
            }
            set {
                this["PingAddressStringURL"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PingCheckLoopback {
            get {
                return ((bool)(this["PingCheckLoopback"]));
            }
            set {
                this["PingCheckLoopback"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PingCheckIP {
            get {
                return ((bool)(this["PingCheckIP"]));
            }
            set {
                this["PingCheckIP"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PingCheckUrl {
            get {
                return ((bool)(this["PingCheckUrl"]));
            }
            set {
                this["PingCheckUrl"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.127.127.127")]
        public string PingAddressStringLoopback {
            get {
                return ((string)(this["PingAddressStringLoopback"]));
            }
            set {
                this["PingAddressStringLoopback"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PingCloseConsole {
            get {
                return ((bool)(this["PingCloseConsole"]));
            }
            set {
                this["PingCloseConsole"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PingCheckAdapterItself {
            get {
                return ((bool)(this["PingCheckAdapterItself"]));
            }
            set {
                this["PingCheckAdapterItself"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PingEssIp {
            get {
                return ((bool)(this["PingEssIp"]));
            }
            set {
                this["PingEssIp"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public uint NetworkNameNumber {
            get {
                return ((uint)(this["NetworkNameNumber"]));
            }
            set {
                this["NetworkNameNumber"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NetworkAdapterShowBluetooth {
            get {
                return ((bool)(this["NetworkAdapterShowBluetooth"]));
            }
            set {
                this["NetworkAdapterShowBluetooth"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NetworkAdapterShowVirtual {
            get {
                return ((bool)(this["NetworkAdapterShowVirtual"]));
            }
            set {
                this["NetworkAdapterShowVirtual"] = value;
            }
        }
    }
}
