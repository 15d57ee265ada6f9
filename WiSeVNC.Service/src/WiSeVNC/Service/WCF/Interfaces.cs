/*
 * WCF contracts between the service and its clients. IService is a session-bound duplex contract
 * whose callback interface pushes messages and master-data change notices to the client.
 * IMasterData reads, writes and compares four settings objects.
 */
using System.ServiceModel;
using WiSeVNC.Service.Notification;
using WiSeVNC.Service.Settings;
using DaldaLia.Security;

public interface IClientCallback
{
   /// <summary>
   /// One-way, so the service does not wait for the client to handle the call.
   /// </summary>
   [OperationContract(IsOneWay = true, Name = "ShowMessage")]
   void ShowMessage(string message);

   [OperationContract(IsOneWay = true, Name = "MasterDataChanged")]
   void MasterDataChanged();
}

namespace WiSeVNC.Service.WCF
{
   /// <summary>
   /// SessionMode.Required rejects bindings that lack sessions, which a duplex callback contract
   /// needs.
   /// </summary>
   [ServiceContract(CallbackContract = typeof(IClientCallback), SessionMode = SessionMode.Required)]
   public interface IService
   {
      [OperationContract]
      void RegisterClient();

      [OperationContract]
      MailReport TestMail(NotifyData mail);

      [OperationContract]
      MailReport LogonMail();

      [OperationContract]
      void PreviewMsg(NotifyData mail);

      [OperationContract]
      int SaveKey(SecureString encryptedKey);

      [OperationContract]
      void UnregisterClient();

      /// <summary>
      /// The attribute sits on the getter because a property cannot itself be an operation. Only
      /// reading is exposed.
      /// </summary>
      bool IsExpired { [OperationContract] get; }
   }


   [ServiceContract]
   public interface IMasterData
   {
      [OperationContract]
      void Read();
      [OperationContract]
      void Write();
      [OperationContract]
      bool Compare(ServerData serverdata, ClientData clientdata, SecurityData securitydata, NotifyData notifydata);
      /// <summary>
      /// Each getter and setter is its own service operation.
      /// </summary>
      ServerData ServerData { [OperationContract] get; [OperationContract] set; }
      ClientData ClientData { [OperationContract] get; [OperationContract] set; }
      SecurityData SecurityData { [OperationContract] get; [OperationContract] set; }
      NotifyData NotifyData { [OperationContract] get; [OperationContract] set; }
   }
}
