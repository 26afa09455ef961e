#pragma warning disable 1591

namespace File_Query_Unix_Launcher.com.meltavan.www {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetUpdatePackageCompletedEventHandler(object sender, GetUpdatePackageCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetUpdatePackageNoKeyCompletedEventHandler(object sender, GetUpdatePackageNoKeyCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void LogRegistrationCompletedEventHandler(object sender, LogRegistrationCompletedEventArgs e);
}

#pragma warning restore 1591
