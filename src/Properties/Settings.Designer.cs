using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace File_Query_Unix_Launcher.Properties {
    /// <summary>
    /// Recent logins as parallel comma lists (user scope, kept by Save) and the update web
    /// service's address (application scope).
    /// </summary>
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : ApplicationSettingsBase {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string Host {
            get {
                return (string)this["Host"];
            }
            set {
                this["Host"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string User {
            get {
                return (string)this["User"];
            }
            set {
                this["User"] = value;
            }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string Prompt {
            get {
                return (string)this["Prompt"];
            }
            set {
                this["Prompt"] = value;
            }
        }

        /// <summary>
        /// Points at the update service stand-in (stubs/UpdateService) on this machine.
        /// </summary>
        [ApplicationScopedSetting]
        [DebuggerNonUserCode]
        [SpecialSetting(SpecialSetting.WebServiceUrl)]
        [DefaultSettingValue("http://localhost:8731/ProgUpdateValidation.asmx")]
        public string File_Query_Unix_Launcher_com_meltavan_www_ProgUpdateValidation {
            get {
                return (string)this["File_Query_Unix_Launcher_com_meltavan_www_ProgUpdateValidation"];
            }
        }
    }
}
