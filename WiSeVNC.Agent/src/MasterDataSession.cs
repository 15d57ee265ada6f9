using System;
using System.ServiceModel;
using System.Threading;

/// <summary>
///  Ana veri servisi ile oturumu temsil eder.
/// </summary>
internal sealed class MasterDataSession : ManagedDisposable {
   /// <summary>
   ///    Ana nesne.
   /// </summary>
   private AgentContext _agent;

   /// <summary>
   ///    Kaynakların serbest bırakılıp bırakılmadığı.
   /// </summary>
   private Boolean _disposed;

   private WiSeVNC.Agent.WcfProxy.MasterDataClient _proxy;
   private WiSeVNC.Agent.WcfProxy.ServerData _serverData;
   private WiSeVNC.Agent.WcfProxy.ClientData _clientData;
   private WiSeVNC.Agent.WcfProxy.SecurityData _securityData;
   private WiSeVNC.Agent.WcfProxy.NotifyData _notifyData;

   /// <summary>
   ///    Ana veri okumasını eşzamanlar.
   /// </summary>
   private AutoResetEvent _loadEvent = new AutoResetEvent(true);

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Sınıfın yeni bir örneği oluşturulur.
   /// </summary>
   /// 
   /// <param name="agent">
   ///    Ana nesne.
   /// </param>
   /// ----------------------------------------------------------------------------
   public MasterDataSession(AgentContext agent)
      : base() {
      if (agent == null)
         throw new ArgumentNullException(StringResources.LookupString(1835758052));

      this._agent = agent;
   }

   /// <summary>
   ///    Kaynakları serbest bırakır..
   /// </summary>
   /// 
   /// <param name="disposing">
   ///    <b>true</b>ise yönetilen kaynaklar serbest bırakılır.
   /// </param>
   protected override void Dispose(Boolean disposing) {
      if (!this._disposed) {
         if (disposing) {/* dispose managed resources */
            if (this._loadEvent != null) {
               this._loadEvent.Dispose();
               this._loadEvent = null;
            }
            this.Disconnect();
         }

         this._disposed = true;
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Ana veri servisine bağlanılır.
   /// </summary>
   /// ----------------------------------------------------------------------------
   public void Connect() {
      try {
         // The proxy is stored before it is opened, so Disconnect can still reach it if a later
         // step throws.
         this.SetMasterClient(new WiSeVNC.Agent.WcfProxy.MasterDataClient());
         // The configured path is kept; only the base URI comes from the context.
         this.GetMasterClient().Endpoint.Address = new EndpointAddress(String.Format(StringResources.LookupString(1835761662), this._agent.GetUriBase(), this.GetMasterClient().Endpoint.Address.Uri.AbsolutePath));
         // All four binding timeouts get the same value, read as whole seconds.
         this.GetMasterClient().Endpoint.Binding.OpenTimeout = this.GetMasterClient().Endpoint.Binding.CloseTimeout = this.GetMasterClient().Endpoint.Binding.ReceiveTimeout = this.GetMasterClient().Endpoint.Binding.SendTimeout = new TimeSpan(0, 0, this._agent.GetServiceTimeout());
         this.GetMasterClient().Open();

         // The fault handler is attached only after Open succeeds.
         this.GetMasterClient().InnerChannel.Faulted += this.OnChannelFaulted;
      } finally {
         // Data is loaded even when opening failed, since LoadMasterData skips only a faulted
         // channel or a missing proxy. An exception from the steps above still propagates
         // afterwards, unless the load throws too.
         this.LoadMasterData();
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Ana veri servisinden master verisini alır.
   /// </summary>
   /// ----------------------------------------------------------------------------
   public void LoadMasterData() {
      // A faulted channel, or none (after Disconnect or a failed Connect), leaves the data held
      // before in place.
      if (this.GetMasterClient() != null && this.GetMasterClient().State != CommunicationState.Faulted) {
         // The event starts signaled. WaitOne lets one load through and resets the event in the
         // same step, so one load runs at a time; the finally block signals it again even when a
         // service call throws.
         this._loadEvent.WaitOne();
         try {
            this.SetServerData(this.GetMasterClient().get_ServerData());
            this.SetClientData(this.GetMasterClient().get_ClientData());
            this.SetSecurityData(this.GetMasterClient().get_SecurityData());
            this.SetNotifyData(this.GetMasterClient().get_NotifyData());

         } finally {
            this._loadEvent.Set();
         }
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Ana veri servisi ile bağlantıyı keser.
   /// </summary>
   /// ----------------------------------------------------------------------------
   public void Disconnect() {
      try {
         if (this.GetMasterClient() != null) {
            // The handler is unhooked first, so closing the channel cannot re-enter here through
            // OnChannelFaulted.
            this.GetMasterClient().InnerChannel.Faulted -= this.OnChannelFaulted;

            // A faulted channel can only be aborted, because Close on it throws.
            if (this.GetMasterClient().State == CommunicationState.Faulted) {
               this.GetMasterClient().Abort();
            } else {
               try {
                  this.GetMasterClient().Close();
               } catch (Exception) {
                  // A failed close (a timeout or communication error) leaves the channel open.
                  this.GetMasterClient().Abort();
               }
            }
         }
      } finally {
         this.SetMasterClient(null);
         // Empty data objects replace the loaded ones, so the getters never return null after a
         // disconnect.
         this.SetServerData(new WiSeVNC.Agent.WcfProxy.ServerData());
         this.SetClientData(new WiSeVNC.Agent.WcfProxy.ClientData());
         this.SetSecurityData(new WiSeVNC.Agent.WcfProxy.SecurityData());
         this.SetNotifyData(new WiSeVNC.Agent.WcfProxy.NotifyData());
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Sunucunun verilen kodlama türünü destekleyip desteklemediğini sorgular.
   /// </summary>
   /// 
   /// <param name="value">
   ///    Kodlanma türü.
   /// </param>
   /// 
   /// <returns>
   ///    <b>true</b>ise destekleniyor, aksi takdirde desteklenmiyor.
   /// </returns>
   /// ----------------------------------------------------------------------------
   public Boolean HasEncodingType(WiSeVNC.Agent.WcfProxy.EncodingType value) {
      foreach (WiSeVNC.Agent.WcfProxy.EncodingType current in this.GetServerData().EncodingTypes) { 
         if(current == value) return true;
      }
      return false;
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Verilen güvenlik türünün desteklenip desteklenmediğini sorgular.
   /// </summary>
   /// 
   /// <param name="value">
   ///    Güvenlik türü.
   /// </param>
   /// 
   /// <returns>
   ///    <b>true</b>ise destekleniyor, aksi takdirde desteklenmiyor.
   /// </returns>
   /// ----------------------------------------------------------------------------
   public Boolean HasSecurityType(WiSeVNC.Agent.WcfProxy.SecurityType value) {
      foreach (WiSeVNC.Agent.WcfProxy.SecurityType current in this.GetSecurityData().SecurityTypes) {
         if(current == value) return true;
      }
      return false;
   }

   public WiSeVNC.Agent.WcfProxy.MasterDataClient GetMasterClient() {
      return this._proxy;
   }

   private void SetMasterClient(WiSeVNC.Agent.WcfProxy.MasterDataClient value) {
      this._proxy = value;
   }

   public WiSeVNC.Agent.WcfProxy.ServerData GetServerData() {
      return this._serverData;
   }

   private void SetServerData(WiSeVNC.Agent.WcfProxy.ServerData value) {
      this._serverData = value;
   }

   public WiSeVNC.Agent.WcfProxy.ClientData GetClientData() {
      return this._clientData;
   }

   private void SetClientData(WiSeVNC.Agent.WcfProxy.ClientData value) {
      this._clientData = value;
   }

   public WiSeVNC.Agent.WcfProxy.SecurityData GetSecurityData() {
      return this._securityData;
   }

   private void SetSecurityData(WiSeVNC.Agent.WcfProxy.SecurityData value) {
      this._securityData = value;
   }

   public WiSeVNC.Agent.WcfProxy.NotifyData GetNotifyData() {
      return this._notifyData;
   }

   private void SetNotifyData(WiSeVNC.Agent.WcfProxy.NotifyData value) {
      this._notifyData = value;
   }

   private void OnChannelFaulted(Object sender, EventArgs e) {
      // The session is disconnected only while the interface is started, but quitting is always
      // requested, with no window handle.
      if (this._agent.IsUserInterfaceStarted())
         this.Disconnect();

      AcceptanceService.GetInstance().Quit(IntPtr.Zero);
   }
}
