/*
 * Hosts a WCF service that serves two contracts, each on its own net.tcp endpoint with Windows
 * authentication and encrypt-and-sign transport security. The settings members read, save, compare
 * and replace data held by the PasswordCipher.Instance singleton. The other contract's members
 * register client callbacks, test mail, save a key and report expiry. Registered callback channels
 * sit in one static list shared by every service instance, wrapped in SerializedForwarder. Writes
 * and previews push notifications to every registered client through that list. The two
 * Add...Endpoint methods are called with the host and base address while the ServiceHost is being
 * set up.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using DaldaLia.Security;
using DaldaLia.Windows;
using WiSeVNC.Library.Registration;
using WiSeVNC.Server.Helpers;
using WiSeVNC.Service.Notification;
using WiSeVNC.Service.Settings;

namespace WiSeVNC.Service.WCF
{
   /// <summary>
   /// Reentrant concurrency lets a call be re-entered while it is making outbound callbacks, and
   /// exception details are sent to clients inside faults.
   /// </summary>
   [ServiceBehavior( IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Reentrant)]
   public sealed class Contract :  IMasterData, IService
   {
      /// <summary>
      /// Static, so registrations outlive any single service instance; every access locks the list
      /// object itself.
      /// </summary>
      static List<SerializedForwarder> _clients = new List<SerializedForwarder>();

      internal static void AddMasterDataEndpoint(ref ServiceHost host, Uri baseAddress)
      {
         #region MasterData

         NetTcpBinding binding = new NetTcpBinding(SecurityMode.Transport, true);
         binding.Name = MethodBase.GetCurrentMethod().GetMemberName();
         binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
         binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;
         // Infinite send and receive timeouts keep long-lived duplex sessions from being closed
         // while idle.
         binding.SendTimeout = binding.ReceiveTimeout = TimeSpan.MaxValue;
         Uri epa = new Uri(baseAddress.AbsoluteUri + "/" + binding.Name);
         ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IMasterData), binding, epa);
         // The address is replaced with one that carries a DNS identity of the base address host,
         // which is the identity clients check under Windows transport security.
         endpoint.Address = new EndpointAddress(epa, EndpointIdentity.CreateDnsIdentity(baseAddress.Host));

         #endregion
      }

      internal static void AddServiceContractEndpoint(ref ServiceHost host, Uri baseAddress)
      {
         #region WCF

         // Same configuration as the settings endpoint, but it exposes the IService contract under
         // its own name-based address.
         NetTcpBinding binding = new NetTcpBinding(SecurityMode.Transport, true);
         binding.Name = MethodBase.GetCurrentMethod().GetMemberName();
         binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
         binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;
         binding.SendTimeout = binding.ReceiveTimeout = TimeSpan.MaxValue;
         Uri epa = new Uri(baseAddress.AbsoluteUri + "/" + binding.Name);
         ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IService), binding, epa);
         endpoint.Address = new EndpointAddress(epa, EndpointIdentity.CreateDnsIdentity(baseAddress.Host));

         #endregion
      }

      internal static void BroadcastMessage(string message)
      {
         // The lock is held for the whole loop, so registration and unregistration wait until
         // every client has been forwarded the message.
         lock (_clients)
            _clients.ForEach(cl => cl.Forward(message));
      }

      internal static void BroadcastMasterDataChanged()
      {
         lock (_clients)
            _clients.ForEach(cl => NotifyMasterDataChanged(cl));
      }

      static void NotifyMasterDataChanged(SerializedForwarder client)
      {
         // The parameterless Forward is the master-data-changed notice, as opposed to the text
         // message forward.
         client.Forward();
      }

      #region IMasterData Members

      public void Read()
      {
         PasswordCipher.Instance.MasterRead();
      }

      public void Write()
      {
         // The difference is captured before Save, and only server settings are checked, so
         // changes to the other sections are saved without a broadcast.
         bool chg =  PasswordCipher.Instance.ServerSettings.IsDifferent();
         PasswordCipher.Instance.Save();
         if (chg)
            BroadcastMasterDataChanged();
      }

      /// <summary>
      /// Checks the sections in order using each type's != operator and returns false at the first
      /// mismatch; it returns true only when all four match.
      /// </summary>
      public bool Compare(ServerData serverdata, ClientData clientdata, SecurityData securitydata, NotifyData notifydata)
      {
         if (PasswordCipher.Instance.ServerSettings != serverdata)
            return false;
         if (PasswordCipher.Instance.ClientSettings != clientdata)
            return false;
         if (PasswordCipher.Instance.SecuritySettings != securitydata)
            return false;
         if (PasswordCipher.Instance.NotifySettings != notifydata)
            return false;
         return true;
      }

      /// <summary>
      /// Gets read straight from the singleton, while sets go through its Update methods instead of
      /// replacing the instance.
      /// </summary>
      public ServerData ServerData
      {
         get
         {
            return PasswordCipher.Instance.ServerSettings;
         }
         set
         {
            PasswordCipher.Instance.UpdateServerSettings(value);
         }
      }

      public ClientData ClientData
      {
         get
         {
            return PasswordCipher.Instance.ClientSettings;
         }
         set
         {
            PasswordCipher.Instance.UpdateClientSettings(value);
         }
      }

      public SecurityData SecurityData
      {
         get
         {
            return PasswordCipher.Instance.SecuritySettings;
         }
         set
         {
            PasswordCipher.Instance.UpdateSecuritySettings(value);
         }
      }

      public NotifyData NotifyData
      {
         get
         {
            return PasswordCipher.Instance.NotifySettings;
         }
         set
         {
            PasswordCipher.Instance.UpdateNotifySettings(value);
         }
      }

      #endregion

      #region IService Members

      public void RegisterClient()
      {
         try
         {
            // Takes the duplex callback channel of the calling session, so this only works inside
            // an operation context with a callback contract.
            IClientCallback me = OperationContext.Current.GetCallbackChannel<IClientCallback>();
            lock (_clients)
               _clients.Add(new SerializedForwarder(me));
         }
         catch (Exception ex)
         {
            // The error is logged and then rethrown, so the caller still receives the fault.
            Log.AuditError(ex);
				throw;
         }
      }

      public MailReport TestMail(NotifyData notifydata)
      {
         MailReport report = new MailReport();
         try
         {
            MailTester.TestMail(notifydata);
            report.State = NotifyState.Successful;
         }
         catch (Exception ex)
         {
            // Failures are reported in the result instead of thrown, carrying the message of the
            // exception Log.FindInnerException picks out.
            ex = Log.FindInnerException(ex);
            report.State = NotifyState.ExceptionOccured;
            report.MsgText = ex.Message;
         }
         return report;
      }

      public MailReport LogonMail()
      {
         MailReport report = new MailReport();
         try
         {
            LogonMailer.LogonMail();
            report.State = NotifyState.Successful;
         }
         catch (Exception ex)
         {
            ex = Log.FindInnerException(ex);
            report.State = NotifyState.ExceptionOccured;
            report.MsgText = ex.Message;
         }
         return report;
      }

      public void PreviewMsg(NotifyData notifydata)
      {
         // A missing argument is rejected before any broadcast is made.
         if (notifydata == null)
            throw new ArgumentNullException("notifydata");
         BroadcastMessage(notifydata.LogonMsg);
      }

      public int SaveKey(SecureString key)
      {
         // Returns 0 on success, the RegException's own ErrorCode for registration failures, and
         // -1 for any other error, which is also logged.
         try
         {
            RegManager.Instance.SaveSingleKey(key);
            return 0;
         }
         catch(RegException r)
         {
            return r.ErrorCode;
         }
         catch (Exception e)
         {
            Log.AuditError(e);
            return -1;
         }
      }

      public void UnregisterClient()
      {
         try
         {
            IClientCallback me = OperationContext.Current.GetCallbackChannel<IClientCallback>();
            lock (_clients)
            {
               // Clients are matched by the session id of their channels, not by object identity.
               // Only the first match is removed, and a caller that never registered changes
               // nothing.
               var cl = _clients.Find(cc => ((IContextChannel)cc.GetTarget()).SessionId == ((IContextChannel)me).SessionId);
               if (cl != null)
                  _clients.Remove(cl);
            }
         }
         catch (Exception ex)
         {
            Log.AuditError(ex);
				throw;
         }
      }

      public bool IsExpired
      {
         get
         {
            return ExpiryChecker.IsExpired();
         }
      }

      #endregion

   }
}
