using System.Reflection;

namespace WiSeVNC.Service.WCF
{
   internal static class MemberInfoExtensions
   {
      /// <summary>
      /// The member's own name; the endpoints use it as binding name and as their address's last
      /// segment (e.g. "AddMasterDataEndpoint").
      /// </summary>
      internal static string GetMemberName(this MemberInfo member)
      {
         return member.Name;
      }
   }
}
