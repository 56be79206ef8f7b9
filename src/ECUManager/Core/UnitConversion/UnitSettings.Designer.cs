#pragma warning disable 1591

namespace com.Lorvabex.ECUManager.Core.UnitConversion {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class UnitSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static UnitSettings defaultInstance = ((UnitSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new UnitSettings())));
        
        public static UnitSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w" +
            "3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n " +
            " <string>Engine Speed.RPM</string>\r\n  <string>%</string>\r\n  <string>Pressure.kP" +
            "a</string>\r\n  <string>Distance.km</string>\r\n  <string>Temperature.°C</string>\r\n" +
            "  <string>AFR.AFR</string>\r\n  <string>millivolts</string>\r\n  <string>Battery Vol" +
            "tage</string>\r\n  <string>milliseconds</string>\r\n  <string>grams/second</string>\r" +
            "\n</ArrayOfString>")]
        public string[] SelectedUnits {
            get {
                return ((string[])(this["SelectedUnits"]));
            }
            set {
                this["SelectedUnits"] = value;
            }
        }
    }
}

#pragma warning restore 1591
