using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using System.Windows;
using DaldaLia.Net;
using DaldaLia.Windows;
using MessageBox = DaldaLia.Controls.MessageBox;

/// <summary>
///    İstemci bağlantısı için gösterge panelindeki komutları belirten sınıf.
/// </summary>
internal sealed class ClientConnectionViewModel : INotifyPropertyChanged {
   #region Sınıf Üyeleri

   /// <summary>
   ///    Ana nesne.
   /// </summary>
   private AgentContext _agent                      = null;

   /// <summary>
   ///    İstemci ekranını görücü olarak açar.
   /// </summary>
   private RelayCommand _connectCommand             = null;

   /// <summary>
   ///    Etkin istemci oturumlarını durdurmak için kullanılan komut.
   /// </summary>
   private RelayCommand _refreshCommand             = null;

   /// <summary>
   ///    Uygulamadan çıkmak için kullanılan komut.
   /// </summary>
   private RelayCommand _exitCommand                = null;

   #endregion

   #region Yapılandırıcılar

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Sınıfın yeni bir örneğini ilkel değerler ile oluşturur.
   /// </summary>
   /// 
   /// <param name="agent">
   ///    Ana nesne.
   /// </param>
   /// ----------------------------------------------------------------------------
   public ClientConnectionViewModel(AgentContext agent) {
      this._agent = agent;
   }

   #endregion

   #region Sınıf Üyeleri

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    İstemci ekranını görücü olarak açmaya yarar komut nesnesini alır.
   /// </summary>
   /// ----------------------------------------------------------------------------
   public RelayCommand ConnectCommand {
      get {
         // The command is created on first access and the same instance is returned afterwards, so
         // bindings and CanExecute queries always see one object.
         if (this._connectCommand == null) {
            this._connectCommand = new RelayCommand(
               x => this.Connect(x),
               x => this.CanConnect(x)
            );
         }
         return this._connectCommand;
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Etkin istemci oturumlarını durdurmak için kullanılan komut nesnesini alır.
   /// </summary>
   /// ----------------------------------------------------------------------------
   public RelayCommand RefreshCommand {
      get {
         if (this._refreshCommand == null) {
            this._refreshCommand = new RelayCommand(
               x => this.Refresh(x),
               x => this.CanRefresh(x)
            );
         }
         return this._refreshCommand;
      }
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Uygulamadan çıkmak için kullanılan komut nesnesini alır.
   /// </summary>
   /// ----------------------------------------------------------------------------
   public RelayCommand ExitCommand {
      get {
         if (this._exitCommand == null) {
            this._exitCommand = new RelayCommand(
               x => this.Exit(x),
               x => this.CanExit(x)
            );
         }
         return this._exitCommand;
      }
   }

   /// <summary>
   ///    İstemci ekranının görücü olarak açılıp açılamayacağını bildirir.
   /// </summary>
   /// 
   /// <param name="parameter">
   ///    Komut parametresi.
   /// </param>
   /// 
   /// <returns>
   ///    <b>true</b>ise açılabilir, aksi takdirde açılamaz.
   /// </returns>
   private Boolean CanConnect(Object parameter) {
      // Connect is enabled only while the client data loaded from the master data service marks
      // the client as enabled.
      return this._agent.GetMasterDataSession().GetClientData().IsEnabled;
   }

   /// <summary>
   ///    İstemci ekranını görücü olarak açar.
   /// </summary>
   /// 
   /// <param name="parameter">
   ///    Komut parametresi.
   /// </param>
   private void Connect(Object parameter) {
      try {
         // Port 5900 is used only when ClientName has no port of its own; a "host:port" value
         // overrides it.
         var endpoint = GetEndPoint(this._agent.GetMasterDataSession().GetClientData().ClientName, 5900);
         // The connect timeout comes from the client data, but the read and write timeouts come
         // from the server data.
         var tcpClient = new TcpSocket(endpoint.AddressFamily, this._agent.GetMasterDataSession().GetClientData().TimeoutConnect, this._agent.GetMasterDataSession().GetServerData().TimeoutRead, this._agent.GetMasterDataSession().GetServerData().TimeoutWrite);
         tcpClient.Connect(endpoint);
         var stream = tcpClient.GetStream();
         // The agent opens the outgoing TCP connection itself and hands its stream to the VNC
         // server as an accepted client. The server side therefore runs over a connection started
         // from here.
         this._agent.GetVncServer().AcceptClient(stream);

      } catch (SocketException ex) {
         // Only a refused connection gets the short message naming the client. Every other socket
         // error goes through HandleException with its full text.
         if (ex.SocketErrorCode == SocketError.ConnectionRefused) {
            ShowError(String.Format(Strings.ClientConnectError, this._agent.GetMasterDataSession().GetClientData().ClientName));
         } else {
            this.HandleException(ex);
         }
      } catch (Exception ex) {
         this.HandleException(ex);
      }
   }

   /// <summary>
   ///    Etkin istemci oturumlarının durdurulup durdurulamayacağını bildirir.
   /// </summary>
   /// 
   /// <param name="parameter">
   ///    Komut parametresi.
   /// </param>
   /// 
   /// <returns>
   ///    <b>true</b>ise durdurulabilir, aksi takdirde durdurulamaz.
   /// </returns>
   private Boolean CanRefresh(Object parameter) {
      // Both the agent's own interface and the acceptance service interface must be started before
      // sessions can be stopped.
      return this._agent.IsUserInterfaceStarted() && AcceptanceService.GetInstance().IsUserInterfaceStarted();
   }

   /// <summary>
   ///    Etkin istemci oturumlarını durdurur.
   /// </summary>
   private void Refresh(Object parameter) {
      // Every session from the session manager is stopped, not only one opened by Connect.
      foreach (ClientSession current in this._agent.GetVncServer().GetSessionManager().GetSessions()) {
         current.Stop();
      }
   }

   /// <summary>
   ///    Uygulamadan çıkılıp çıkılamayacağını bildirir.
   /// </summary>
   /// 
   /// <param name="parameter">
   ///    Komut parametresi.
   /// </param>
   /// 
   /// <returns>
   ///    Her zaman <b>true</b>.
   /// </returns>
   private Boolean CanExit(Object parameter) {
      return true;
   }

   /// <summary>
   ///    Uygulamadan çıkar.
   /// </summary>
   private void Exit(Object parameter) {
      System.IntPtr hWnd = IntPtr.Zero;
      try {
         // A null or non-IntPtr parameter fails the cast and leaves hWnd as IntPtr.Zero, so Quit
         // is always called.
         hWnd = (System.IntPtr)parameter;
      } catch {}
      AcceptanceService.GetInstance().Quit(hWnd);
   }

   /// <summary>
   ///    Sınıfa ilişkin net uç noktayı oluşturur.
   /// </summary>
   /// 
   /// <param name="clientName">
   ///    İstemci adı.
   /// </param>
   /// 
   /// <param name="port">
   ///    Port numarası.
   /// </param>
   /// 
   /// <returns>
   ///    Net uç nokta.
   /// </returns>
   /// ----------------------------------------------------------------------------
   private static IPEndPoint GetEndPoint(String clientName, Int32 port) {
      // A null, empty or whitespace-only name is rejected before any parsing.
      if (String.IsNullOrEmpty(clientName) || clientName.Trim().Length == 0)
         throw new ArgumentException(StringResources.LookupString(1835761621));

      // -1 means no default port; any other value must lie in 0..65535.
      if (port != -1 && (port < 0 || port > 65535))
         throw new ArgumentException(String.Format(StringResources.LookupString(1835761593), port));

      // The number of colons tells the forms apart: "host" or "host:port" give one or two parts,
      // and an IPv6 address gives more.
      var splits = clientName.Split(':');
      var address = default(IPAddress);
      var value = -1;

      if (splits.Length <= 2) {
         // With one part the default port is used, and that may still be -1 here.
         value = (splits.Length == 1) ? port : ParsePort(splits[1]);

         // A literal address is used as it is; only other names go to DNS.
         if (!IPAddress.TryParse(splits[0], out address))
            address = ResolveIPAddress(splits[0]);

      } else if (splits.Length > 2) {
         // When the first and second-to-last parts carry the looked-up prefix and suffix, the last
         // part is the port and the rest is joined back into the address. Otherwise the whole name
         // is parsed as an address with the default port.
         if (splits[0].StartsWith(StringResources.LookupString(1835761562)) && splits[splits.Length - 2].EndsWith(StringResources.LookupString(1835761250))) {
            address = IPAddress.Parse(String.Join(StringResources.LookupString(1835761258), splits.Take(splits.Length - 1).ToArray()));
            value = ParsePort(splits[splits.Length - 1]);
         } else {
            address = IPAddress.Parse(clientName);
            value = port;
         }

      } else throw new FormatException(String.Format(StringResources.LookupString(1835761266), clientName));

      // This is reached with -1 only when the name gave no port and the caller passed -1 as the
      // default.
      if (value == -1)
         throw new ArgumentException(String.Format(StringResources.LookupString(1835761241), clientName));

      return new IPEndPoint(address, value);
   }

   /// <summary>
   ///    Port değerini parse eder.
   /// </summary>
   /// 
   /// <param name="value">
   ///    Port değeri.
   /// </param>
   /// 
   /// <returns>
   ///    Int port değeri.
   /// </returns>
   private static Int32 ParsePort(String value) {
      Int32 result;
      // Non-numeric text and values outside 0..65535 throw; 0 is accepted.
      if (!Int32.TryParse(value, out result) || result < 0 || result > 65535)
         throw new FormatException(String.Format(StringResources.LookupString(1835761208), value));
      return result;
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Ad atmasını çözümleyip IP adresini geri dönderir.
   /// </summary>
   /// 
   /// <exception cref="ArgumentException">
   ///    Çözümlenemediğinde oluşturulur.
   /// </exception>
   /// 
   /// <param name="host">
   ///    Sunucu adresi.
   /// </param>
   /// 
   /// <returns>
   ///    IP ardes.
   /// </returns>
   /// ----------------------------------------------------------------------------
   private static IPAddress ResolveIPAddress(String host) {
      // Dns.GetHostAddresses throws by itself when the name cannot be resolved; the check below
      // covers an empty result.
      var addresses = Dns.GetHostAddresses(host);
      if (addresses == null || addresses.Length == 0)
         throw new ArgumentException(String.Format(StringResources.LookupString(1835761179), host));

      // Addresses are tried in DNS order, and the first whose family is present on an active
      // Ethernet or Wi-Fi interface wins. Example: a name resolving to an IPv6 and then an IPv4
      // address returns the IPv4 one on a host with only IPv4 adapters.
      foreach (var current in addresses) {
         var address = new IPAddr(current);
         if (address.IsIPv4 && IsExistFamily(AddressFamily.InterNetwork)) {
            return current;
         }
         if (address.IsIPv6 && IsExistFamily(AddressFamily.InterNetworkV6)) {
            return current;
         }
      }

      // No family matched a local interface, so the first DNS answer is used anyway.
      return addresses[0];
   }

   /// ----------------------------------------------------------------------------
   /// <summary>
   ///    Adres ailesine göre karşı tarafı çözümleme desteği sorgular.
   /// </summary>
   /// 
   /// <param name="family">
   ///    Adres ailesi.
   /// </param>
   /// 
   /// <returns>
   ///    <b>true</b>ise destekleniyor, aksi takdirde desteklenmiyor.
   /// </returns>
   /// ----------------------------------------------------------------------------
   private static Boolean IsExistFamily(AddressFamily family) {
      foreach (var nic in NetworkInterface.GetAllNetworkInterfaces()) {
         // Only Ethernet and Wi-Fi adapters that are up count; loopback, tunnel and other adapter
         // types are ignored.
         if (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet) {
            if (nic.OperationalStatus == OperationalStatus.Up) {
               foreach (var ip in nic.GetIPProperties().UnicastAddresses) {
                  var current = new IPAddr(ip.Address);
                  if ((current.IsIPv4 && family == AddressFamily.InterNetwork) || (current.IsIPv6 && family == AddressFamily.InterNetworkV6)) {
                     return true;
                  }
               }
            }
         }
      }
      return false;
   }

   /// <summary>
   ///    Ayrıntılı hata bilgilerini kullanıcıya gösterir.
   /// </summary>
   /// 
   /// <param name="exception">
   ///    Hata olayı bilgisi.
   /// </param>
   private void HandleException(Exception exception) {
      // The exception returned by Log.FindInnerException is the one that gets audited, logged and
      // shown.
      exception = Log.FindInnerException(exception);
      Log.AuditError(exception);
      Log.Error(exception.Message);
      ShowError(exception.Message);
   }

   /// <summary>
   ///    Shows an error to the user. The WPF dialog is called from here alone, so Mono's JIT does not
   ///    load WPF when Connect or HandleException run.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   private static void ShowError(String text) {
      MessageBox.Show(text, Strings.ProductName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
   }

   #endregion
   public event PropertyChangedEventHandler PropertyChanged;
   internal void OnPropertyChanged(String info) { if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(info)); } }
}
