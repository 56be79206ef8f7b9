namespace com.Lorvabex.DataLogViewer
{
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
  internal sealed partial class ProgramSettings : global::System.Configuration.ApplicationSettingsBase
  {
    private static ProgramSettings defaultInstance = ((ProgramSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ProgramSettings())));

    public static ProgramSettings Default
    {
      get
      {
        return defaultInstance;
      }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("True")]
    public bool MenuPinned
    {
      get
      {
        return ((bool)(this["MenuPinned"]));
      }
      set
      {
        this["MenuPinned"] = value;
      }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("250")]
    public int MenuWidth
    {
      get
      {
        return ((int)(this["MenuWidth"]));
      }
      set
      {
        this["MenuWidth"] = value;
      }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("-1")]
    public double SublogImportFilter
    {
      get
      {
        return ((double)(this["SublogImportFilter"]));
      }
      set
      {
        this["SublogImportFilter"] = value;
      }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("True")]
    public bool SaveCompressed
    {
      get
      {
        return ((bool)(this["SaveCompressed"]));
      }
      set
      {
        this["SaveCompressed"] = value;
      }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string UpdateServiceData
    {
        get
        {
            return ((string)(this["UpdateServiceData"]));
        }
        set
        {
            this["UpdateServiceData"] = value;
        }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("https://updates.example/update_handler.php")]
    public string UpdateService
    {
      get
      {
        return ((string)(this["UpdateService"]));
      }
      set
      {
        this["UpdateService"] = value;
      }
    }
  }
}
