using System;
using System.ServiceModel;
using System.Threading;

/// <summary>
///  Bildirim servisine kaydı temsil eder.
/// </summary>
internal sealed class ServiceRegistration : ManagedDisposable {
   /// <summary>
   ///    Ana nesne.
   /// </summary>
   private AgentContext _agent;

   /// <summary>
   ///    Kaynakların serbest bırakılıp bırakılmadığı.
   /// </summary>
   private Boolean _disposed;

   private WiSeVNC.Agent.WcfProxy.ServiceClient _proxy;

   private ManualResetEvent _manualReset = new ManualResetEvent(true);

   private Boolean _expired;

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Sınıfın yeni bir örneği oluşturulur.
   /// </summary>
   /// 
   /// <param name="agent">
   ///    Ana nesne.
   /// </param>
   /// ----------------------------------------------------------------------------
   public ServiceRegistration(AgentContext agent)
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
            if (this._manualReset != null) {
               this._manualReset.Dispose();
               this._manualReset = null;
            }
            this.Unregister();
         }

         this._disposed = true;
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Bildirim sunucusuna bağlanılıp kayıt olunur.
   /// </summary>
   /// ----------------------------------------------------------------------------
   public void Register() {
      // The instance context wraps a RegistrationCallback, so the service can call back into the
      // agent over this channel.
      this.SetServiceClient(new WiSeVNC.Agent.WcfProxy.ServiceClient(new System.ServiceModel.InstanceContext(new RegistrationCallback(this._agent))));
      // Only the base URI of the configured address is replaced, and the timeout is read as whole
      // seconds, as in MasterDataSession.
      this.GetServiceClient().Endpoint.Address = new EndpointAddress(String.Format(StringResources.LookupString(1835761662), this._agent.GetUriBase(), this.GetServiceClient().Endpoint.Address.Uri.AbsolutePath));
      this.GetServiceClient().Endpoint.Binding.OpenTimeout = this.GetServiceClient().Endpoint.Binding.CloseTimeout = this.GetServiceClient().Endpoint.Binding.ReceiveTimeout = this.GetServiceClient().Endpoint.Binding.SendTimeout = new TimeSpan(0, 0, this._agent.GetServiceTimeout());
      this.GetServiceClient().Open();

      // The handler is attached before RegisterClient, so a fault during registration already
      // triggers the quit handler.
      this.GetServiceClient().InnerChannel.Faulted += this.OnChannelFaulted;

      this.GetServiceClient().RegisterClient();
      this.AskExpired();
   }

   /// <summary>
   ///    Asks the service whether the trial has expired; the VNC server refuses every viewer while
   ///    it has.
   /// </summary>
   public void AskExpired() {
      this._expired = this.GetServiceClient().get_IsExpired();
   }

   public Boolean IsExpired() {
      return this._expired;
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Bildirim sunucusundaki kaydı siler ve bağlantıyı keser.
   /// </summary>
   /// ----------------------------------------------------------------------------
   public void Unregister() {
      try {
         if (this.GetServiceClient() != null) {
            this.GetServiceClient().InnerChannel.Faulted -= this.OnChannelFaulted;

            // A faulted channel is aborted without any attempt to unregister.
            if (this.GetServiceClient().State == CommunicationState.Faulted) {
               this.GetServiceClient().Abort();
            } else {
               try {
                  // Unregistering comes before Close because it needs the open channel. A failure
                  // of either aborts the channel, and the proxy is cleared anyway.
                  this.GetServiceClient().UnregisterClient();
                  this.GetServiceClient().Close();
               } catch (Exception) {
                  this.GetServiceClient().Abort();
               }
            }
         }
      } finally {
         this.SetServiceClient(null);
      }
   }

   public WiSeVNC.Agent.WcfProxy.ServiceClient GetServiceClient() {
      return this._proxy;
   }

   private void SetServiceClient(WiSeVNC.Agent.WcfProxy.ServiceClient value) {
      this._proxy = value;
   }

   private void OnChannelFaulted(Object sender, EventArgs e) {
      // The client is unregistered only while the interface is started, but quitting is always
      // requested, with no window handle.
      if (this._agent.IsUserInterfaceStarted())
         this.Unregister();

      AcceptanceService.GetInstance().Quit(IntPtr.Zero);
   }
}
