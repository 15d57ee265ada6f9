namespace WiSeVNC.Agent.WcfProxy {
    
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
        private System.Collections.ObjectModel.ObservableCollection<EncodingType> EncodingTypesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private InputRule InputRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ushort PortField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ScreenRule ScreenRuleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SharingRule SharingRuleField;
        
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
        private PixelFormatType UsePixelFormatField;

        public ServerData() {
            if (this.EncodingTypes == null) {
                this.EncodingTypes = new System.Collections.ObjectModel.ObservableCollection<EncodingType>();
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
        public System.Collections.ObjectModel.ObservableCollection<EncodingType> EncodingTypes {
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
        public InputRule InputRule {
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
        public ScreenRule ScreenRule {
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
        public SharingRule SharingRule {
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
        public PixelFormatType UsePixelFormat {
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
        
        public MailReport TestMail(NotifyData mail) {
            return base.Channel.TestMail(mail);
        }
        
        public MailReport LogonMail() {
            return base.Channel.LogonMail();
        }
        
        public void PreviewMsg(NotifyData mail) {
            base.Channel.PreviewMsg(mail);
        }
        
        public int SaveKey(global::DaldaLia.Security.SecureString encryptedKey) {
            return base.Channel.SaveKey(encryptedKey);
        }
        
        public void UnregisterClient() {
            base.Channel.UnregisterClient();
        }
        
        public bool get_IsExpired() {
            return base.Channel.get_IsExpired();
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Server.Helpers", Name="ScreenRule")]
    public enum ScreenRule : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Primary = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Secondary = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Full = 3,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Server.Helpers", Name="PixelFormatType")]
    public enum PixelFormatType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PF_8BPP = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PF_16BPP = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PF_32BPP = 32,
    }
}
