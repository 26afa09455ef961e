#pragma warning disable 1591

namespace File_Query_Unix_Launcher.com.meltavan.www {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ProgUpdateValidationSoap", Namespace="http://tempuri.org/")]
    public partial class ProgUpdateValidation : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public ProgUpdateValidation() {
            this.Url = global::File_Query_Unix_Launcher.Properties.Settings.Default.File_Query_Unix_Launcher_com_meltavan_www_ProgUpdateValidation;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUpdatePackageNoKey", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUpdatePackageNoKey(int loginID, string version, out bool foundNewVersion) {
            object[] results = this.Invoke("GetUpdatePackageNoKey", new object[] {
                        loginID,
                        version});
            foundNewVersion = ((bool)(results[1]));
            return ((string)(results[0]));
        }
    }
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetUpdatePackageCompletedEventHandler(object sender, GetUpdatePackageCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void GetUpdatePackageNoKeyCompletedEventHandler(object sender, GetUpdatePackageNoKeyCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void LogRegistrationCompletedEventHandler(object sender, LogRegistrationCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUpdatePackageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal GetUpdatePackageCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUpdatePackageNoKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal GetUpdatePackageNoKeyCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LogRegistrationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal LogRegistrationCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
}

#pragma warning restore 1591
