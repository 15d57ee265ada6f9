namespace WiSeVNC.Agent.WcfProxy {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MasterDataClient : System.ServiceModel.ClientBase<WiSeVNC.Agent.WcfProxy.IMasterData>, WiSeVNC.Agent.WcfProxy.IMasterData {
        
        public MasterDataClient() {
        }
        
        public MasterDataClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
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
            base.Channel.Read();
        }
        
        public void Write() {
            base.Channel.Write();
        }
        
        public bool Compare(WiSeVNC.Agent.WcfProxy.ServerData serverdata, WiSeVNC.Agent.WcfProxy.ClientData clientdata, WiSeVNC.Agent.WcfProxy.SecurityData securitydata, WiSeVNC.Agent.WcfProxy.NotifyData notifydata) {
            return base.Channel.Compare(serverdata, clientdata, securitydata, notifydata);
        }
        
        public WiSeVNC.Agent.WcfProxy.ServerData get_ServerData() {
            return base.Channel.get_ServerData();
        }
        
        public void set_ServerData(WiSeVNC.Agent.WcfProxy.ServerData value) {
            base.Channel.set_ServerData(value);
        }
        
        public WiSeVNC.Agent.WcfProxy.ClientData get_ClientData() {
            return base.Channel.get_ClientData();
        }
        
        public void set_ClientData(WiSeVNC.Agent.WcfProxy.ClientData value) {
            base.Channel.set_ClientData(value);
        }
        
        public WiSeVNC.Agent.WcfProxy.SecurityData get_SecurityData() {
            return base.Channel.get_SecurityData();
        }
        
        public void set_SecurityData(WiSeVNC.Agent.WcfProxy.SecurityData value) {
            base.Channel.set_SecurityData(value);
        }
        
        public WiSeVNC.Agent.WcfProxy.NotifyData get_NotifyData() {
            return base.Channel.get_NotifyData();
        }
        
        public void set_NotifyData(WiSeVNC.Agent.WcfProxy.NotifyData value) {
            base.Channel.set_NotifyData(value);
        }
    }
}
