namespace WiSeVNC.Agent.WcfProxy
{
    using System.Runtime.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ClientData", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Settings")]
    [System.SerializableAttribute()]
    public class ClientData : object, System.ComponentModel.INotifyPropertyChanged, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientNameField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsEnabledField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ItemCaptionField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TimeoutConnectField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientName
        {
            get
            {
                return this.ClientNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ClientNameField, value) != true))
                {
                    this.ClientNameField = value;
                    this.RaisePropertyChanged("ClientName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEnabled
        {
            get
            {
                return this.IsEnabledField;
            }
            set
            {
                if ((this.IsEnabledField.Equals(value) != true))
                {
                    this.IsEnabledField = value;
                    this.RaisePropertyChanged("IsEnabled");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ItemCaption
        {
            get
            {
                return this.ItemCaptionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ItemCaptionField, value) != true))
                {
                    this.ItemCaptionField = value;
                    this.RaisePropertyChanged("ItemCaption");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TimeoutConnect
        {
            get
            {
                return this.TimeoutConnectField;
            }
            set
            {
                if ((this.TimeoutConnectField.Equals(value) != true))
                {
                    this.TimeoutConnectField = value;
                    this.RaisePropertyChanged("TimeoutConnect");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MailReport", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Notification")]
    [System.SerializableAttribute()]
    public class MailReport : object, System.ComponentModel.INotifyPropertyChanged, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime CreatedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private double ElapsedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MsgTextField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private NotifyState StateField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Created
        {
            get
            {
                return this.CreatedField;
            }
            set
            {
                if ((this.CreatedField.Equals(value) != true))
                {
                    this.CreatedField = value;
                    this.RaisePropertyChanged("Created");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Elapsed
        {
            get
            {
                return this.ElapsedField;
            }
            set
            {
                if ((this.ElapsedField.Equals(value) != true))
                {
                    this.ElapsedField = value;
                    this.RaisePropertyChanged("Elapsed");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MsgText
        {
            get
            {
                return this.MsgTextField;
            }
            set
            {
                if ((object.ReferenceEquals(this.MsgTextField, value) != true))
                {
                    this.MsgTextField = value;
                    this.RaisePropertyChanged("MsgText");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotifyState State
        {
            get
            {
                return this.StateField;
            }
            set
            {
                if ((this.StateField.Equals(value) != true))
                {
                    this.StateField = value;
                    this.RaisePropertyChanged("State");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotifyData", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Notification")]
    [System.SerializableAttribute()]
    public class NotifyData : object, System.ComponentModel.INotifyPropertyChanged, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LogonMailEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LogonMailFromField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DaldaLia.Security.SecureString LogonMailPasswordField;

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
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LogonMailEnabled
        {
            get
            {
                return this.LogonMailEnabledField;
            }
            set
            {
                if ((this.LogonMailEnabledField.Equals(value) != true))
                {
                    this.LogonMailEnabledField = value;
                    this.RaisePropertyChanged("LogonMailEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMailFrom
        {
            get
            {
                return this.LogonMailFromField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LogonMailFromField, value) != true))
                {
                    this.LogonMailFromField = value;
                    this.RaisePropertyChanged("LogonMailFrom");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DaldaLia.Security.SecureString LogonMailPassword
        {
            get
            {
                return this.LogonMailPasswordField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LogonMailPasswordField, value) != true))
                {
                    this.LogonMailPasswordField = value;
                    this.RaisePropertyChanged("LogonMailPassword");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMailServer
        {
            get
            {
                return this.LogonMailServerField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LogonMailServerField, value) != true))
                {
                    this.LogonMailServerField = value;
                    this.RaisePropertyChanged("LogonMailServer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMailTo
        {
            get
            {
                return this.LogonMailToField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LogonMailToField, value) != true))
                {
                    this.LogonMailToField = value;
                    this.RaisePropertyChanged("LogonMailTo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LogonMailUseAuthentication
        {
            get
            {
                return this.LogonMailUseAuthenticationField;
            }
            set
            {
                if ((this.LogonMailUseAuthenticationField.Equals(value) != true))
                {
                    this.LogonMailUseAuthenticationField = value;
                    this.RaisePropertyChanged("LogonMailUseAuthentication");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LogonMailUseEncryption
        {
            get
            {
                return this.LogonMailUseEncryptionField;
            }
            set
            {
                if ((this.LogonMailUseEncryptionField.Equals(value) != true))
                {
                    this.LogonMailUseEncryptionField = value;
                    this.RaisePropertyChanged("LogonMailUseEncryption");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMailUsername
        {
            get
            {
                return this.LogonMailUsernameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LogonMailUsernameField, value) != true))
                {
                    this.LogonMailUsernameField = value;
                    this.RaisePropertyChanged("LogonMailUsername");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LogonMsg
        {
            get
            {
                return this.LogonMsgField;
            }
            set
            {
                if ((object.ReferenceEquals(this.LogonMsgField, value) != true))
                {
                    this.LogonMsgField = value;
                    this.RaisePropertyChanged("LogonMsg");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LogonMsgEnabled
        {
            get
            {
                return this.LogonMsgEnabledField;
            }
            set
            {
                if ((this.LogonMsgEnabledField.Equals(value) != true))
                {
                    this.LogonMsgEnabledField = value;
                    this.RaisePropertyChanged("LogonMsgEnabled");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LogonMsgEnd
        {
            get
            {
                return this.LogonMsgEndField;
            }
            set
            {
                if ((this.LogonMsgEndField.Equals(value) != true))
                {
                    this.LogonMsgEndField = value;
                    this.RaisePropertyChanged("LogonMsgEnd");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LogonMsgStart
        {
            get
            {
                return this.LogonMsgStartField;
            }
            set
            {
                if ((this.LogonMsgStartField.Equals(value) != true))
                {
                    this.LogonMsgStartField = value;
                    this.RaisePropertyChanged("LogonMsgStart");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SecurityData", Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Service.Settings")]
    [System.SerializableAttribute()]
    public class SecurityData : object, System.ComponentModel.INotifyPropertyChanged, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DaldaLia.Security.SecureString AuthBasicPasswordField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthWindowsLogonServerField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AuthWindowsSDDLField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.ObjectModel.ObservableCollection<SecurityType> SecurityTypesField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DaldaLia.Security.SecureString AuthBasicPassword
        {
            get
            {
                return this.AuthBasicPasswordField;
            }
            set
            {
                if ((object.ReferenceEquals(this.AuthBasicPasswordField, value) != true))
                {
                    this.AuthBasicPasswordField = value;
                    this.RaisePropertyChanged("AuthBasicPassword");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AuthWindowsLogonServer
        {
            get
            {
                return this.AuthWindowsLogonServerField;
            }
            set
            {
                if ((object.ReferenceEquals(this.AuthWindowsLogonServerField, value) != true))
                {
                    this.AuthWindowsLogonServerField = value;
                    this.RaisePropertyChanged("AuthWindowsLogonServer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AuthWindowsSDDL
        {
            get
            {
                return this.AuthWindowsSDDLField;
            }
            set
            {
                if ((object.ReferenceEquals(this.AuthWindowsSDDLField, value) != true))
                {
                    this.AuthWindowsSDDLField = value;
                    this.RaisePropertyChanged("AuthWindowsSDDL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<SecurityType> SecurityTypes
        {
            get
            {
                return this.SecurityTypesField;
            }
            set
            {
                if ((object.ReferenceEquals(this.SecurityTypesField, value) != true))
                {
                    this.SecurityTypesField = value;
                    this.RaisePropertyChanged("SecurityTypes");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
