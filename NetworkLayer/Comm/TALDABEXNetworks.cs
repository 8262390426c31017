/*
 * Models a local subnet as an address plus a mask, with the derived network prefix and, for IPv4,
 * the broadcast address. It answers whether another address can be reached on that subnet without
 * a gateway. GetNetworks builds the list from the platform's interfaces, or on Unix by parsing
 * ifconfig output, using the private constructors. Static helpers format addresses for logs.
 * Others classify a host name as loopback, as one of this machine's addresses, or as lying in a
 * private or link-local range; each resolves the name through DNS and returns false when
 * resolution fails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using logger;
using LoadResources;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Collections;
using System.Diagnostics;

namespace NetworkLayer.Comm
{
    public class TALDABEXNetworks
    {
        public AddressFamily Family { get { return _Addr.AddressFamily; } }

        /// <summary>
        /// Network prefix: the address bytes ANDed with _MaskBytes. AccessibleWithoutGateway
        /// compares masked candidates against it.
        /// </summary>
        private readonly byte[] _NetworkBytes = null;
        private readonly byte[] _MaskBytes = null;

        private readonly IPAddress _Addr = null;
        private readonly IPAddress _Mask = null;
        /// <summary>
        /// Set only for IPv4; stays null for IPv6.
        /// </summary>
        public readonly IPAddress Broadcast = null;

        public static string FormatIP(IPAddress IP, int Port)
        {
            if (Port == -1)
            {
                return IP.ToString();
            }
            else
            {
                if (IP.AddressFamily == AddressFamily.InterNetworkV6)
                    return String.Format("[{0}]:{1}", IP.ToString(), Port);
                else
                    return String.Format("{0}:{1}", IP.ToString(), Port);
            }
        }

        public static string FormatIP(IPAddress IP)
        {
            return IP.ToString();
        }

        public static string FormatIP(Socket Sock)
        {
            if (Sock == null)
                return "(null)";
            else
                return FormatIP(((IPEndPoint)Sock.RemoteEndPoint).Address, ((IPEndPoint)Sock.RemoteEndPoint).Port);
        }

        public static string FullFormatIP(System.Net.IPAddress IP)
        {
            return FullFormatIP(IP, -1);
        }

        public static string FullFormatIP(System.Net.IPAddress IP, int Port)
        {
            string PickedFamily = null;
            switch (IP.AddressFamily)
            {
                case AddressFamily.InterNetworkV6:
                    PickedFamily = "{IPv6}";
                    break;
                case AddressFamily.InterNetwork:
                    PickedFamily = "{IPv4}";
                    break;
                default:
                    PickedFamily = "{" + IP.AddressFamily.ToString() + "}";
                    break;
            }

            if (Port == -1)
            {
                return PickedFamily + " " + IP.ToString();
            }
            else
            {
                if (IP.AddressFamily == AddressFamily.InterNetworkV6)
                    return String.Format("{0} [{1}]:{2}", PickedFamily, IP.ToString(), Port);
                else
                    return String.Format("{0} {1}:{2}", PickedFamily, IP.ToString(), Port);
            }
        }

        public override string ToString()
        {
            if (_Addr.AddressFamily == AddressFamily.InterNetwork)
                return FormatIP(_Addr) + "/" + FormatIP(_Mask);
            else
                return FormatIP(_Addr);
        }

        private TALDABEXNetworks(System.Net.IPAddress addr, System.Net.IPAddress mask)
        {
            this._Addr = addr;
            this._Mask = mask;

            if (_Addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                _MaskBytes = new byte[] { 255, 255, 255, 255, 255, 255, 255, 255, 0, 0, 0, 0, 0, 0, 0, 0 };
            else
                _MaskBytes = _Mask.GetAddressBytes();

            byte[] AddrBytes = _Addr.GetAddressBytes();
            _NetworkBytes = new byte[_MaskBytes.Length];

            for (int i = 0; i < _NetworkBytes.Length; i++)
                _NetworkBytes[i] = (byte)(AddrBytes[i] & _MaskBytes[i]);

            if (_Addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
            {
                byte[] BroadcastBytes = new byte[_MaskBytes.Length];

                // ~ promotes the byte to int, and the cast back keeps the low 8 bits, so a 0 mask
                // byte yields 255.
                for (int i = 0; i < _NetworkBytes.Length; i++)
                    BroadcastBytes[i] = (byte)(_NetworkBytes[i] | ~_MaskBytes[i]);

                Broadcast = new IPAddress(BroadcastBytes);
            }
        }

        /// <summary>
        /// One byte per dotted part; Convert.ToByte throws on a non-numeric part or a value above
        /// 255.
        /// </summary>
        private static byte[] ConvertStringToBytes(string Str)
        {
            String[] StrBytes = Str.Split('.');
            byte[] Bytes = new byte[StrBytes.Length];

            int i = 0;
            foreach (String Num in StrBytes)
                Bytes[i++] = System.Convert.ToByte(Num);

            return Bytes;
        }

        private TALDABEXNetworks(string adr, string mask) : this(IPAddress.Parse(adr), IPAddress.Parse(mask)) { }

        public bool AccessibleWithoutGateway(IPAddress adr)
        {
            if (adr.AddressFamily != _Addr.AddressFamily)
                return false;

            byte[] AdrBytes = adr.GetAddressBytes();
            for (int i = 0; i < AdrBytes.Length; i++)
            {
                if ((AdrBytes[i] & _MaskBytes[i]) != _NetworkBytes[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// IPv4 entries without a mask are skipped, and families other than IPv4 and IPv6 are
        /// ignored. An empty result logs a warning but still returns an empty array. Any failure is
        /// rethrown as a new Exception, with the original as its inner exception.
        /// </summary>
        public static TALDABEXNetworks[] GetNetworks()
        {
            try
            {
                List<TALDABEXNetworks> Nets = new List<TALDABEXNetworks>();

                if (Environment.OSVersion.Platform != PlatformID.Unix)
                {
                    foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        foreach (UnicastIPAddressInformation ip in adapter.GetIPProperties().UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                if (ip.IPv4Mask != null)
                                    Nets.Add(new TALDABEXNetworks(ip.Address, ip.IPv4Mask));
                            }
                            else if (ip.Address.AddressFamily == AddressFamily.InterNetworkV6)
                            {
                                Nets.Add(new TALDABEXNetworks(ip.Address, null));
                            }
                        }
                    }
                }
                else
                {
                    // Matches lines like "inet addr:X ... Mask:Y", including the French "adr" and
                    // "Masque" labels, case-insensitively. Both groups accept only digits and
                    // dots.
                    Regex IpAdrLinux = new Regex(@"inet(.*) (adr|addr):(?<ip>[0-9.]+)(.*) (Masque|Mask):(?<mask>[0-9.]+)", RegexOptions.IgnoreCase);
                    ProcessStartInfo IfConfigStartInfo = new ProcessStartInfo("/sbin/ifconfig");
                    IfConfigStartInfo.CreateNoWindow = true;
                    IfConfigStartInfo.UseShellExecute = false;
                    IfConfigStartInfo.RedirectStandardOutput = true;
                    using (Process IfConfig = Process.Start(IfConfigStartInfo))
                    {
                        while (!IfConfig.StandardOutput.EndOfStream)
                        {
                            string line = IfConfig.StandardOutput.ReadLine();
                            foreach (Match match in IpAdrLinux.Matches(line))
                                Nets.Add(new TALDABEXNetworks(match.Groups["ip"].Value, match.Groups["mask"].Value));
                        }
                        // All output is read before WaitForExit, so the child cannot block on a
                        // full output pipe while this thread waits.
                        IfConfig.WaitForExit();
                    }
                }

                if (Nets.Count == 0)
                    RensarenLogs.logs.AddWarning(new System.Exception(LoadPack.Translate("Aucun sous réseau local trouvé, toutes les communications seront chiffrées !")));

                return Nets.ToArray();
            }
            catch (System.Exception ex)
            {
                throw new Exception(LoadPack.Translate("Erreur à la découverte du réseau local !"), ex);
            }
        }

        /// <summary>
        /// Host must not be null, since ToLower runs outside the try block. Any loopback address
        /// among the DNS results counts, and resolution errors give false.
        /// </summary>
        public static bool IsLocalHost(string Host)
        {
            if ((Host == "127.0.0.1") || (Host.ToLower() == "localhost") || (Host == "::1"))
                return true;
            try
            {
                IPAddress[] DnsResults = Dns.GetHostAddresses(Host);
                foreach (IPAddress IP in DnsResults)
                {
                    if (IPAddress.IsLoopback(IP))
                        return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Also true when a resolved address equals a unicast address on any local interface.
        /// Errors from enumeration or DNS give false.
        /// </summary>
        public static bool IsLocalMachine(string Host)
        {
            if ((Host == "127.0.0.1") || (Host.ToLower() == "localhost") || (Host == "::1"))
                return true;
            try
            {
                NetworkInterface[] AllNiCs = NetworkInterface.GetAllNetworkInterfaces();
                IPAddress[] DnsResults = Dns.GetHostAddresses(Host);

                foreach (IPAddress IP in DnsResults)
                {
                    if (IPAddress.IsLoopback(IP))
                        return true;

                    foreach (NetworkInterface Device in AllNiCs)
                        foreach (UnicastIPAddressInformation UnicastAdrInfo in Device.GetIPProperties().UnicastAddresses)
                            if (UnicastAdrInfo.Address.Equals(IP))
                                return true;
                }
            }
            catch { }

            return false;
        }

        public static bool TestIPBlock(IPAddress IP, string Class, int CIDR)
        {
            BitArray HostAddress = new BitArray(IP.GetAddressBytes());
            BitArray ClassAddress = new BitArray(IPAddress.Parse(Class).GetAddressBytes());
            BitArray SubnetMask = new BitArray(HostAddress.Length, false);

            // BitArray stores each byte least significant bit first: prefix bits start at bit 7 of each byte
            for (int i = 0; i < CIDR && i < SubnetMask.Length; i++)
                SubnetMask.Set((i / 8) * 8 + (7 - i % 8), true);

            if (CompareBA(HostAddress.And(SubnetMask), ClassAddress))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Lengths that differ give false; rounding the byte count up covers a trailing partial
        /// byte.
        /// </summary>
        private static bool CompareBA(BitArray A1, BitArray A2)
        {
            if (A1.Length != A2.Length)
                return false;

            int SizeBytes = Convert.ToInt32(Math.Ceiling((double)A1.Length / 8));
            byte[] A1Bytes = new byte[SizeBytes];
            byte[] A2Bytes = new byte[SizeBytes];

            A1.CopyTo(A1Bytes, 0);
            A2.CopyTo(A2Bytes, 0);

            for (int i = 0; i < SizeBytes; i++)
                if (A1Bytes[i] != A2Bytes[i])
                    return false;

            return true;
        }

        /// <summary>
        /// Writes each whole byte in decimal, joined by dots; an empty array gives an empty string.
        /// </summary>
        public static string BitArrayToIpString(BitArray BitArray)
        {
            byte[] Bytes = new byte[BitArray.Length / 8];
            BitArray.CopyTo(Bytes, 0);

            StringBuilder IPString = new StringBuilder();
            foreach (byte b in Bytes)
            {
                IPString.Append(".");
                IPString.Append(b);
            }
            if (IPString.Length > 0)
                IPString.Remove(0, 1);
            return IPString.ToString();
        }

        /// <summary>
        /// True for loopback; for IPv4 in 169.254/16, 192.168/16, 172.16/12 or 10/8; and for IPv6
        /// link-local or site-local addresses. Each DNS result is checked until one matches, and
        /// errors give false.
        /// </summary>
        public static bool IsLocalNetwork(string Host)
        {
            if ((Host == "127.0.0.1") || (Host.ToLower() == "localhost") || (Host == "::1"))
                return true;
            try
            {
                IPAddress[] DnsResults = Dns.GetHostAddresses(Host);
                foreach (IPAddress IP in DnsResults)
                {
                    if (IPAddress.IsLoopback(IP))
                        return true;

                    if (IP.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (TestIPBlock(IP, "169.254.0.0", 16)
                            || TestIPBlock(IP, "192.168.0.0", 16)
                            || TestIPBlock(IP, "172.16.0.0", 12)
                            || TestIPBlock(IP, "10.0.0.0", 8))
                            return true;
                    }
                    else
                    {
                        if (IP.IsIPv6LinkLocal || IP.IsIPv6SiteLocal)
                            return true;
                    }

                }
            }
            catch { }
            return false;
        }
    }
}
