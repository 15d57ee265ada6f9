/*
 * Defines the serializable record that RegManager stores for a product key: the key as handed in,
 * plus the physical address of a network adapter captured when the record is created. Capture and
 * later verification scan the adapters with the same filter. An adapter must be up, must be
 * neither loopback nor of unknown type, and must have at least one gateway whose first entry has a
 * non-null address. GetMACAddress takes the first such adapter with a non-empty address text.
 * IsCurrentMACAddress reports whether any such adapter shows exactly the stored text, so a record
 * copied to a machine without that adapter fails the check.
 */
using System;
using System.Net.NetworkInformation;
using DaldaLia.Security;
using DaldaLia.Windows;
using WiSeVNC.Library.Helpers;
using WiSeVNC.Library.Properties;

namespace WiSeVNC.Library.Registration
{
    public sealed partial class RegManager
    {
        [Serializable]
        private sealed class License
        {
            /// <summary>
            /// RegManager only builds a License from a key that has already passed through
            /// SecureHelper.SetEnc.
            /// </summary>
            internal SecureString Key = SecureString.Empty;
            /// <summary>
            /// Compared by exact string equality in IsCurrentMACAddress, so the text
            /// PhysicalAddress.ToString produces at save time must be produced again at check time.
            /// </summary>
            internal String MACAddress = String.Empty;

            internal License(SecureString encKey)
            {
                Key = encKey;
                // Captured at construction, so the record is bound to the first qualifying adapter
                // in enumeration order at that moment. The address is empty if no adapter
                // qualifies.
                MACAddress = GetMACAddress();
            }

            internal static bool IsCurrentMACAddress(string adapterAddr)
            {
                foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (n.OperationalStatus == OperationalStatus.Up)
                    {
                        if (n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        {
                            if (n.NetworkInterfaceType != NetworkInterfaceType.Unknown)
                            {
                                IPInterfaceProperties adapterProperties = n.GetIPProperties();
                                if (adapterProperties != null)
                                {
                                    GatewayIPAddressInformationCollection gateway = adapterProperties.GatewayAddresses;
                                    // Only adapters with at least one gateway count, and only the
                                    // first gateway entry is looked at.
                                    if (gateway.Count >= 1)
                                    {
                                        GatewayIPAddressInformation dns = gateway[0];
                                        if (dns != null)
                                        {
                                            if (dns.Address != null)
                                            {
                                                var ident = n.GetPhysicalAddress();
                                                string address = ident.ToString();
                                                if (!String.IsNullOrEmpty(address))
                                                {
                                                    // An empty stored address never matches, because
                                                    // adapters with an empty address text are skipped
                                                    // before this comparison.
                                                    if (adapterAddr == address)
                                                    {
                                                        return true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Also the answer when no adapter passes the filter, for example when every
                // network adapter is down.
                return false;
            }

            private static string GetMACAddress()
            {
                string result = String.Empty;
                foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (n.OperationalStatus == OperationalStatus.Up)
                    {
                        if (n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        {
                            if (n.NetworkInterfaceType != NetworkInterfaceType.Unknown)
                            {
                                IPInterfaceProperties adapterProperties = n.GetIPProperties();
                                if (adapterProperties != null)
                                {
                                    GatewayIPAddressInformationCollection gateway = adapterProperties.GatewayAddresses;
                                    if (gateway.Count >= 1)
                                    {
                                        GatewayIPAddressInformation dns = gateway[0];
                                        if (dns != null)
                                        {
                                            if (dns.Address != null)
                                            {
                                                var ident = n.GetPhysicalAddress();
                                                // Overwritten for each qualifying adapter. If every
                                                // qualifying adapter gives an empty text, the loop
                                                // runs to the end and the empty string is returned.
                                                result = ident.ToString();
                                                if (!String.IsNullOrEmpty(result))
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return result;
            }
        }
    }
}
