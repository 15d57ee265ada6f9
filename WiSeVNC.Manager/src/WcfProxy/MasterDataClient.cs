namespace WiSeVNC.Manager.WcfProxy
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using WiSeVNC.Manager.WcfProxy;
    
    
    /// <summary>
    /// ClientData
    /// </summary>
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ClientData", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Settings")]
    [Serializable()]
    public partial class ClientData : object, System.Runtime.Serialization.IExtensibleDataObject, INotifyPropertyChanged {
        
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalField()]
        private string ClientNameField;
        
        [OptionalField()]
        private bool IsEnabledField;
        
        [OptionalField()]
        private string ItemCaptionField;
        
        [OptionalField()]
        private int TimeoutConnectField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string ClientName {
            get {
                return this.ClientNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientNameField, value) != true)) {
                    this.ClientNameField = value;
                    this.RaisePropertyChanged("ClientName");
                }
            }
        }
        
        [DataMemberAttribute()]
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

        [DataMemberAttribute()]
        public string ItemCaption {
            get {
                return this.ItemCaptionField;
            }
            set {
                if ((object.ReferenceEquals(this.ItemCaptionField, value) != true)) {
                    this.ItemCaptionField = value;
                    this.RaisePropertyChanged("ItemCaption");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int TimeoutConnect {
            get {
                return this.TimeoutConnectField;
            }
            set {
                if ((this.TimeoutConnectField.Equals(value) != true)) {
                    this.TimeoutConnectField = value;
                    this.RaisePropertyChanged("TimeoutConnect");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// MailReport
    /// </summary>
    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="MailReport", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Notification")]
    [Serializable()]
    public partial class MailReport : object, System.Runtime.Serialization.IExtensibleDataObject, INotifyPropertyChanged {
        
        [NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [OptionalField()]
        private System.DateTime CreatedField;
        
        [OptionalField()]
        private double ElapsedField;
        
        [OptionalField()]
        private string MsgTextField;
        
        [OptionalField()]
        private NotifyState StateField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime Created {
            get {
                return this.CreatedField;
            }
            set {
                if ((this.CreatedField.Equals(value) != true)) {
                    this.CreatedField = value;
                    this.RaisePropertyChanged("Created");
                }
            }
        }
        
        [DataMemberAttribute()]
        public double Elapsed {
            get {
                return this.ElapsedField;
            }
            set {
                if ((this.ElapsedField.Equals(value) != true)) {
                    this.ElapsedField = value;
                    this.RaisePropertyChanged("Elapsed");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string MsgText {
            get {
                return this.MsgTextField;
            }
            set {
                if ((object.ReferenceEquals(this.MsgTextField, value) != true)) {
                    this.MsgTextField = value;
                    this.RaisePropertyChanged("MsgText");
                }
            }
        }
        
        [DataMemberAttribute()]
        public NotifyState State {
            get {
                return this.StateField;
            }
            set {
                if ((this.StateField.Equals(value) != true)) {
                    this.StateField = value;
                    this.RaisePropertyChanged("State");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class MasterDataClient : System.ServiceModel.ClientBase<WiSeVNC.Manager.WcfProxy.IMasterData>, WiSeVNC.Manager.WcfProxy.IMasterData {
        public MasterDataClient() {
        }
        
        public MasterDataClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) 
        {
        }
        
        public MasterDataClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MasterDataClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MasterDataClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public void Read() {
            this.Channel.Read();
        }
        
        public void Write() {
            this.Channel.Write();
        }
        
        public bool Compare(WiSeVNC.Manager.WcfProxy.ServerData serverdata, WiSeVNC.Manager.WcfProxy.ClientData clientdata, WiSeVNC.Manager.WcfProxy.SecurityData securitydata, WiSeVNC.Manager.WcfProxy.NotifyData notifydata) {
            return this.Channel.Compare(serverdata, clientdata, securitydata, notifydata);
        }
        
        public WiSeVNC.Manager.WcfProxy.ServerData ServerData {
            get {
                return this.Channel.ServerData;
            }
            set {
                this.Channel.ServerData = value;
            }
        }
        
        public WiSeVNC.Manager.WcfProxy.ClientData ClientData {
            get {
                return this.Channel.ClientData;
            }
            set {
                this.Channel.ClientData = value;
            }
        }
        
        public WiSeVNC.Manager.WcfProxy.SecurityData SecurityData {
            get {
                return this.Channel.SecurityData;
            }
            set {
                this.Channel.SecurityData = value;
            }
        }
        
        public WiSeVNC.Manager.WcfProxy.NotifyData NotifyData {
            get {
                return this.Channel.NotifyData;
            }
            set {
                this.Channel.NotifyData = value;
            }
        }
    }
}
