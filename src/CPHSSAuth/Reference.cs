namespace BririMex.CPHSSAuth {
    using System.Web.Services;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AspDotNetStorefront ImportWebServiceSoap", Namespace="http://tempuri.org/")]
    public partial class AspDotNetStorefrontImportWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public AspDotNetStorefrontImportWebService() {
            this.Url = global::BririMex.Properties.Settings.Default.BririMex_CPHSSAuth_AspDotNetStorefront_x0020_Import_x0020_WebService;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DoItUsernamePwd", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DoItUsernamePwd(string UserName, string Password, string XmlInput) {
            object[] results = this.Invoke("DoItUsernamePwd", new object[] {
                        UserName,
                        Password,
                        XmlInput});
            return ((string)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void DoItCompletedEventHandler(object sender, DoItCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public partial class DoItCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void DoItUsernamePwdCompletedEventHandler(object sender, DoItUsernamePwdCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public partial class DoItUsernamePwdCompletedEventArgs : System.EventArgs {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void DoItWSE3CompletedEventHandler(object sender, DoItWSE3CompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public partial class DoItWSE3CompletedEventArgs : System.EventArgs {
    }
}
