using System;

namespace DaldaLia.Net.UPnP
{
    /// <summary>
    /// A service type URN, "urn:domain:service:type:version", in the parts a control request
    /// names: the URN without its version, the version, and the type.
    /// </summary>
    public sealed class ServerInfo
    {
        private readonly string name = String.Empty;
        private readonly string version = String.Empty;
        private readonly string type = String.Empty;

        public ServerInfo()
        {
        }

        public ServerInfo(string serviceTypeUrn)
        {
            int lastColon = serviceTypeUrn.LastIndexOf(':');
            if (lastColon < 0)
            {
                name = serviceTypeUrn;
                return;
            }
            name = serviceTypeUrn.Substring(0, lastColon);
            version = serviceTypeUrn.Substring(lastColon + 1);
            type = name.Substring(name.LastIndexOf(':') + 1);
        }

        /// <summary>
        /// The URN without its version.
        /// </summary>
        public string GetName()
        {
            return name;
        }

        /// <summary>
        /// The version.
        /// </summary>
        public string GetVersion()
        {
            return version;
        }

        /// <summary>
        /// The service type's own name.
        /// </summary>
        public string GetTypeName()
        {
            return type;
        }
    }
}
