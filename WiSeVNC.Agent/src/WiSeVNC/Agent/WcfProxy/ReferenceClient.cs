namespace WiSeVNC.Agent.WcfProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WiSeVNC.Agent.WcfProxy.IMasterData, WiSeVNCAgent")]
    public interface IMasterData {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/Read", ReplyAction="http://tempuri.org/IMasterData/ReadResponse")]
        void Read();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/Write", ReplyAction="http://tempuri.org/IMasterData/WriteResponse")]
        void Write();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/Compare", ReplyAction="http://tempuri.org/IMasterData/CompareResponse")]
        bool Compare(WiSeVNC.Agent.WcfProxy.ServerData serverdata, WiSeVNC.Agent.WcfProxy.ClientData clientdata, WiSeVNC.Agent.WcfProxy.SecurityData securitydata, WiSeVNC.Agent.WcfProxy.NotifyData notifydata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/get_ServerData", ReplyAction="http://tempuri.org/IMasterData/get_ServerDataResponse")]
        WiSeVNC.Agent.WcfProxy.ServerData get_ServerData();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/set_ServerData", ReplyAction="http://tempuri.org/IMasterData/set_ServerDataResponse")]
        void set_ServerData(WiSeVNC.Agent.WcfProxy.ServerData value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/get_ClientData", ReplyAction="http://tempuri.org/IMasterData/get_ClientDataResponse")]
        WiSeVNC.Agent.WcfProxy.ClientData get_ClientData();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/set_ClientData", ReplyAction="http://tempuri.org/IMasterData/set_ClientDataResponse")]
        void set_ClientData(WiSeVNC.Agent.WcfProxy.ClientData value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/get_SecurityData", ReplyAction="http://tempuri.org/IMasterData/get_SecurityDataResponse")]
        WiSeVNC.Agent.WcfProxy.SecurityData get_SecurityData();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/set_SecurityData", ReplyAction="http://tempuri.org/IMasterData/set_SecurityDataResponse")]
        void set_SecurityData(WiSeVNC.Agent.WcfProxy.SecurityData value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/get_NotifyData", ReplyAction="http://tempuri.org/IMasterData/get_NotifyDataResponse")]
        WiSeVNC.Agent.WcfProxy.NotifyData get_NotifyData();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMasterData/set_NotifyData", ReplyAction="http://tempuri.org/IMasterData/set_NotifyDataResponse")]
        void set_NotifyData(WiSeVNC.Agent.WcfProxy.NotifyData value);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WiSeVNC.Agent.WcfProxy.IService, WiSeVNCAgent", CallbackContract=typeof(IServiceCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/RegisterClient", ReplyAction="http://tempuri.org/IService/RegisterClientResponse")]
        void RegisterClient();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/TestMail", ReplyAction="http://tempuri.org/IService/TestMailResponse")]
        WiSeVNC.Agent.WcfProxy.MailReport TestMail(WiSeVNC.Agent.WcfProxy.NotifyData mail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/LogonMail", ReplyAction="http://tempuri.org/IService/LogonMailResponse")]
        WiSeVNC.Agent.WcfProxy.MailReport LogonMail();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/PreviewMsg", ReplyAction="http://tempuri.org/IService/PreviewMsgResponse")]
        void PreviewMsg(WiSeVNC.Agent.WcfProxy.NotifyData mail);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/SaveKey", ReplyAction="http://tempuri.org/IService/SaveKeyResponse")]
        int SaveKey(DaldaLia.Security.SecureString encryptedKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/UnregisterClient", ReplyAction="http://tempuri.org/IService/UnregisterClientResponse")]
        void UnregisterClient();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/get_IsExpired", ReplyAction="http://tempuri.org/IService/get_IsExpiredResponse")]
        bool get_IsExpired();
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
}
