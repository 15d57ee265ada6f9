// The service contracts and enums the manager's proxies use, copied from the agent's proxy
// (WiSeVNC.Agent) and, for the property form and the last two enums, from the service
// (WiSeVNC.Service). The configuration names are assembly-qualified so that Mono's WCF finds the
// contracts of app.config without reading the types of every loaded assembly (it fails on the WPF
// ones).
namespace WiSeVNC.Manager.WcfProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WiSeVNC.Manager.WcfProxy.IMasterData, WiSeVNCmng")]
    public interface IMasterData {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/Read", ReplyAction="http://tempuri.org/IMasterData/ReadResponse")]
        void Read();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/Write", ReplyAction="http://tempuri.org/IMasterData/WriteResponse")]
        void Write();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/Compare", ReplyAction="http://tempuri.org/IMasterData/CompareResponse")]
        bool Compare(WiSeVNC.Manager.WcfProxy.ServerData serverdata, WiSeVNC.Manager.WcfProxy.ClientData clientdata, WiSeVNC.Manager.WcfProxy.SecurityData securitydata, WiSeVNC.Manager.WcfProxy.NotifyData notifydata);
        
        WiSeVNC.Manager.WcfProxy.ServerData ServerData {
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/get_ServerData", ReplyAction="http://tempuri.org/IMasterData/get_ServerDataResponse")]
            get;
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/set_ServerData", ReplyAction="http://tempuri.org/IMasterData/set_ServerDataResponse")]
            set;
        }
        
        WiSeVNC.Manager.WcfProxy.ClientData ClientData {
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/get_ClientData", ReplyAction="http://tempuri.org/IMasterData/get_ClientDataResponse")]
            get;
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/set_ClientData", ReplyAction="http://tempuri.org/IMasterData/set_ClientDataResponse")]
            set;
        }
        
        WiSeVNC.Manager.WcfProxy.SecurityData SecurityData {
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/get_SecurityData", ReplyAction="http://tempuri.org/IMasterData/get_SecurityDataResponse")]
            get;
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/set_SecurityData", ReplyAction="http://tempuri.org/IMasterData/set_SecurityDataResponse")]
            set;
        }
        
        WiSeVNC.Manager.WcfProxy.NotifyData NotifyData {
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/get_NotifyData", ReplyAction="http://tempuri.org/IMasterData/get_NotifyDataResponse")]
            get;
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/set_NotifyData", ReplyAction="http://tempuri.org/IMasterData/set_NotifyDataResponse")]
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WiSeVNC.Manager.WcfProxy.IService, WiSeVNCmng", CallbackContract=typeof(IServiceCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IService {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/RegisterClient", ReplyAction="http://tempuri.org/IService/RegisterClientResponse")]
        void RegisterClient();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/TestMail", ReplyAction="http://tempuri.org/IService/TestMailResponse")]
        WiSeVNC.Manager.WcfProxy.MailReport TestMail(WiSeVNC.Manager.WcfProxy.NotifyData mail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/LogonMail", ReplyAction="http://tempuri.org/IService/LogonMailResponse")]
        WiSeVNC.Manager.WcfProxy.MailReport LogonMail();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/PreviewMsg", ReplyAction="http://tempuri.org/IService/PreviewMsgResponse")]
        void PreviewMsg(WiSeVNC.Manager.WcfProxy.NotifyData mail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/SaveKey", ReplyAction="http://tempuri.org/IService/SaveKeyResponse")]
        int SaveKey(DaldaLia.Security.SecureString encryptedKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/UnregisterClient", ReplyAction="http://tempuri.org/IService/UnregisterClientResponse")]
        void UnregisterClient();
        
        bool IsExpired {
            [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/get_IsExpired", ReplyAction="http://tempuri.org/IService/get_IsExpiredResponse")]
            get;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IService/ShowMessage")]
        void ShowMessage(string message);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IService/MasterDataChanged")]
        void MasterDataChanged();
    }
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Server.Helpers", Name="NotifyState")]
    public enum NotifyState : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Initialized = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Successful = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExceptionOccured = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TimeoutOccured = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failed = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disabled = 5,
    }
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Server.Helpers", Name="EncodingType")]
    public enum EncodingType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Raw = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CopyRect = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RRE = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CoRRE = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hextile = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ZRLE = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DesktopSize = -223,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RichCursor = -239,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UpdatePixelFormat = -500,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UpdateEncodings = -501,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UpdateOptions = -502,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Keystroke = -503,
    }
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Server.Helpers", Name="SecurityType")]
    public enum SecurityType : uint {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Basic = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Windows = 113,
        
    }
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Server.Helpers", Name="SharingRule")]
    public enum SharingRule : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DisconnectExisting = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        KeepExisting = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RefuseNew = 2,
    }
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/WiSeVNC.Server.Helpers", Name="InputRule")]
    public enum InputRule : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Both = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Local = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Remote = 3,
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
