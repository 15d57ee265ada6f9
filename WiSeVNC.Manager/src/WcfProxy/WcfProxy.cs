namespace WiSeVNC.Manager.WcfProxy {
    using System.Runtime.Serialization;
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotifyData", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Notification")]
    [System.SerializableAttribute()]
    public class NotifyData : object, System.ComponentModel.INotifyPropertyChanged, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LogonMailEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonMailFromField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::DaldaLia.Security.SecureString LogonMailPasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonMailServerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonMailToField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LogonMailUseAuthenticationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LogonMailUseEncryptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonMailUsernameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonMsgField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LogonMsgEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LogonMsgEndField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LogonMsgStartField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LogonMailEnabled {
            get {
                return this.LogonMailEnabledField;
            }
            set {
                if ((this.LogonMailEnabledField.Equals(value) != true)) {
                    this.LogonMailEnabledField = value;
                    this.RaisePropertyChanged("LogonMailEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMailFrom {
            get {
                return this.LogonMailFromField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonMailFromField, value) != true)) {
                    this.LogonMailFromField = value;
                    this.RaisePropertyChanged("LogonMailFrom");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::DaldaLia.Security.SecureString LogonMailPassword {
            get {
                return this.LogonMailPasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonMailPasswordField, value) != true)) {
                    this.LogonMailPasswordField = value;
                    this.RaisePropertyChanged("LogonMailPassword");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMailServer {
            get {
                return this.LogonMailServerField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonMailServerField, value) != true)) {
                    this.LogonMailServerField = value;
                    this.RaisePropertyChanged("LogonMailServer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMailTo {
            get {
                return this.LogonMailToField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonMailToField, value) != true)) {
                    this.LogonMailToField = value;
                    this.RaisePropertyChanged("LogonMailTo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LogonMailUseAuthentication {
            get {
                return this.LogonMailUseAuthenticationField;
            }
            set {
                if ((this.LogonMailUseAuthenticationField.Equals(value) != true)) {
                    this.LogonMailUseAuthenticationField = value;
                    this.RaisePropertyChanged("LogonMailUseAuthentication");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LogonMailUseEncryption {
            get {
                return this.LogonMailUseEncryptionField;
            }
            set {
                if ((this.LogonMailUseEncryptionField.Equals(value) != true)) {
                    this.LogonMailUseEncryptionField = value;
                    this.RaisePropertyChanged("LogonMailUseEncryption");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMailUsername {
            get {
                return this.LogonMailUsernameField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonMailUsernameField, value) != true)) {
                    this.LogonMailUsernameField = value;
                    this.RaisePropertyChanged("LogonMailUsername");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMsg {
            get {
                return this.LogonMsgField;
            }
            set {
                if ((object.ReferenceEquals(this.LogonMsgField, value) != true)) {
                    this.LogonMsgField = value;
                    this.RaisePropertyChanged("LogonMsg");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LogonMsgEnabled {
            get {
                return this.LogonMsgEnabledField;
            }
            set {
                if ((this.LogonMsgEnabledField.Equals(value) != true)) {
                    this.LogonMsgEnabledField = value;
                    this.RaisePropertyChanged("LogonMsgEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LogonMsgEnd {
            get {
                return this.LogonMsgEndField;
            }
            set {
                if ((this.LogonMsgEndField.Equals(value) != true)) {
                    this.LogonMsgEndField = value;
                    this.RaisePropertyChanged("LogonMsgEnd");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LogonMsgStart {
            get {
                return this.LogonMsgStartField;
            }
            set {
                if ((this.LogonMsgStartField.Equals(value) != true)) {
                    this.LogonMsgStartField = value;
                    this.RaisePropertyChanged("LogonMsgStart");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SecurityData", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Settings")]
    [System.SerializableAttribute()]
    public class SecurityData : object, System.ComponentModel.INotifyPropertyChanged, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::DaldaLia.Security.SecureString AuthBasicPasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthWindowsLogonServerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthWindowsSDDLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.WcfProxy.SecurityType> SecurityTypesField;

        private System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.Helpers.Server> servers;

        public SecurityData() {
            if (this.AuthBasicPassword == null) {
                this.AuthBasicPassword = global::DaldaLia.Security.SecureString.Empty;
            }

            if (this.SecurityTypes == null) {
                this.SecurityTypes = new System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.WcfProxy.SecurityType>();
            }
        }
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::DaldaLia.Security.SecureString AuthBasicPassword {
            get {
                return this.AuthBasicPasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthBasicPasswordField, value) != true)) {
                    this.AuthBasicPasswordField = value;
                    this.RaisePropertyChanged("AuthBasicPassword");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AuthWindowsLogonServer {
            get {
                return this.AuthWindowsLogonServerField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthWindowsLogonServerField, value) != true)) {
                    this.AuthWindowsLogonServerField = value;
                    this.RaisePropertyChanged("AuthWindowsLogonServer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AuthWindowsSDDL {
            get {
                return this.AuthWindowsSDDLField;
            }
            set {
                if ((object.ReferenceEquals(this.AuthWindowsSDDLField, value) != true)) {
                    this.AuthWindowsSDDLField = value;
                    this.RaisePropertyChanged("AuthWindowsSDDL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.WcfProxy.SecurityType> SecurityTypes {
            get {
                return this.SecurityTypesField;
            }
            set {
                if ((object.ReferenceEquals(this.SecurityTypesField, value) != true)) {
                    this.SecurityTypesField = value;
                    this.RaisePropertyChanged("SecurityTypes");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.Helpers.Server> Servers {
            get {
                if (this.servers == null) {
                    this.servers = new System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.Helpers.Server>() {
                        new global::WiSeVNC.Manager.Helpers.Server(global::DaldaLia.Windows.Utilities.FqDn)
                    };

                    // Without a forest (no domain, or no domain controller answering) only this
                    // computer is listed.
                    try {
                        foreach (global::System.DirectoryServices.ActiveDirectory.Domain d in global::System.DirectoryServices.ActiveDirectory.Forest.GetCurrentForest().Domains) {
                            this.servers.Add(new global::WiSeVNC.Manager.Helpers.Server(d.Name));
                        }
                    }
                    catch (global::System.Exception) {
                    }
                }

                return this.servers;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServerData", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Settings")]
    [System.SerializableAttribute()]
    public class ServerData : object, System.ComponentModel.INotifyPropertyChanged, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AskUserField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DisableAeroGlassField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DisableWallpaperField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.WcfProxy.EncodingType> EncodingTypesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::WiSeVNC.Manager.WcfProxy.InputRule InputRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ushort PortField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::WiSeVNC.Manager.WcfProxy.ScreenRule ScreenRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::WiSeVNC.Manager.WcfProxy.SharingRule SharingRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SimulateCursorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TimeoutAcceptanceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TimeoutReadField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TimeoutWriteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UseFirewallField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::WiSeVNC.Manager.WcfProxy.PixelFormatType UsePixelFormatField;

        public ServerData() {
            if (this.EncodingTypes == null) {
                this.EncodingTypes = new System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.WcfProxy.EncodingType>();
            }
        }
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AskUser {
            get {
                return this.AskUserField;
            }
            set {
                if ((this.AskUserField.Equals(value) != true)) {
                    this.AskUserField = value;
                    this.RaisePropertyChanged("AskUser");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DisableAeroGlass {
            get {
                return this.DisableAeroGlassField;
            }
            set {
                if ((this.DisableAeroGlassField.Equals(value) != true)) {
                    this.DisableAeroGlassField = value;
                    this.RaisePropertyChanged("DisableAeroGlass");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DisableWallpaper {
            get {
                return this.DisableWallpaperField;
            }
            set {
                if ((this.DisableWallpaperField.Equals(value) != true)) {
                    this.DisableWallpaperField = value;
                    this.RaisePropertyChanged("DisableWallpaper");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<global::WiSeVNC.Manager.WcfProxy.EncodingType> EncodingTypes {
            get {
                return this.EncodingTypesField;
            }
            set {
                if ((object.ReferenceEquals(this.EncodingTypesField, value) != true)) {
                    this.EncodingTypesField = value;
                    this.RaisePropertyChanged("EncodingTypes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::WiSeVNC.Manager.WcfProxy.InputRule InputRule {
            get {
                return this.InputRuleField;
            }
            set {
                if ((this.InputRuleField.Equals(value) != true)) {
                    this.InputRuleField = value;
                    this.RaisePropertyChanged("InputRule");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEnabled {
            get {
                return this.IsEnabledField;
            }
            set {
                if ((this.IsEnabledField.Equals(value) != true)) {
                    this.IsEnabledField = value;
                    this.RaisePropertyChanged("IsEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort Port {
            get {
                return this.PortField;
            }
            set {
                if ((this.PortField.Equals(value) != true)) {
                    this.PortField = value;
                    this.RaisePropertyChanged("Port");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::WiSeVNC.Manager.WcfProxy.ScreenRule ScreenRule {
            get {
                return this.ScreenRuleField;
            }
            set {
                if ((this.ScreenRuleField.Equals(value) != true)) {
                    this.ScreenRuleField = value;
                    this.RaisePropertyChanged("ScreenRule");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::WiSeVNC.Manager.WcfProxy.SharingRule SharingRule {
            get {
                return this.SharingRuleField;
            }
            set {
                if ((this.SharingRuleField.Equals(value) != true)) {
                    this.SharingRuleField = value;
                    this.RaisePropertyChanged("SharingRule");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SimulateCursor {
            get {
                return this.SimulateCursorField;
            }
            set {
                if ((this.SimulateCursorField.Equals(value) != true)) {
                    this.SimulateCursorField = value;
                    this.RaisePropertyChanged("SimulateCursor");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TimeoutAcceptance {
            get {
                return this.TimeoutAcceptanceField;
            }
            set {
                if ((this.TimeoutAcceptanceField.Equals(value) != true)) {
                    this.TimeoutAcceptanceField = value;
                    this.RaisePropertyChanged("TimeoutAcceptance");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TimeoutRead {
            get {
                return this.TimeoutReadField;
            }
            set {
                if ((this.TimeoutReadField.Equals(value) != true)) {
                    this.TimeoutReadField = value;
                    this.RaisePropertyChanged("TimeoutRead");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TimeoutWrite {
            get {
                return this.TimeoutWriteField;
            }
            set {
                if ((this.TimeoutWriteField.Equals(value) != true)) {
                    this.TimeoutWriteField = value;
                    this.RaisePropertyChanged("TimeoutWrite");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseFirewall {
            get {
                return this.UseFirewallField;
            }
            set {
                if ((this.UseFirewallField.Equals(value) != true)) {
                    this.UseFirewallField = value;
                    this.RaisePropertyChanged("UseFirewall");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public global::WiSeVNC.Manager.WcfProxy.PixelFormatType UsePixelFormat {
            get {
                return this.UsePixelFormatField;
            }
            set {
                if ((this.UsePixelFormatField.Equals(value) != true)) {
                    this.UsePixelFormatField = value;
                    this.RaisePropertyChanged("UsePixelFormat");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceClient : System.ServiceModel.DuplexClientBase<IService>, IService {
        
        public ServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public ServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public ServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public void RegisterClient() {
            base.Channel.RegisterClient();
        }
        
        public global::WiSeVNC.Manager.WcfProxy.MailReport TestMail(global::WiSeVNC.Manager.WcfProxy.NotifyData mail) {
            return base.Channel.TestMail(mail);
        }
        
        public global::WiSeVNC.Manager.WcfProxy.MailReport LogonMail() {
            return base.Channel.LogonMail();
        }
        
        public void PreviewMsg(global::WiSeVNC.Manager.WcfProxy.NotifyData mail) {
            base.Channel.PreviewMsg(mail);
        }
        
        public int SaveKey(global::DaldaLia.Security.SecureString encryptedKey) {
            return base.Channel.SaveKey(encryptedKey);
        }
        
        public void UnregisterClient() {
            base.Channel.UnregisterClient();
        }
        
        public bool IsExpired {
            get {
                return base.Channel.IsExpired;
            }
        }
    }
}
