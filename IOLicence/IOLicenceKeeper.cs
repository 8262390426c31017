using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using LoadResources;

namespace IOLicence
{
    /// <summary>
    /// Attache d'une licence à une machine (keeper.xml du répertoire de licence) :
    /// <code>&lt;keeper computerid="..." licenceid="..." nur="..." /&gt;</code>
    /// La licence n'est utilisable que si ComputerID est celui de la machine (GetComputerID) et
    /// LicenceID celui de la licence chargée. NUR est le numéro unique du réplicateur.
    /// </summary>
    public class IOLicenceKeeper
    {
        private readonly string _ComputerID;
        private readonly string _LicenceID;
        private readonly int _NUR;

        private IOLicenceKeeper(string ComputerID, string LicenceID, int NUR)
        {
            _ComputerID = ComputerID;
            _LicenceID = LicenceID;
            _NUR = NUR;
        }

        public string ComputerID
        {
            get { return _ComputerID; }
        }

        public string LicenceID
        {
            get { return _LicenceID; }
        }

        public int NUR
        {
            get { return _NUR; }
        }

        /// <summary>
        /// Identifiant de cette machine : empreinte du nom de la machine et de l'identifiant
        /// système (machine-id sous Unix, MachineGuid sous Windows). "" s'il ne peut être lu.
        /// </summary>
        public static string GetComputerID()
        {
            string id = "";
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                {
                    foreach (string path in new string[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                        if (File.Exists(path))
                        {
                            id = File.ReadAllText(path).Trim();
                            if (id != "")
                                break;
                        }
                }
                else
                {
                    using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    using (RegistryKey key = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                    {
                        if (key != null)
                            id = Convert.ToString(key.GetValue("MachineGuid", "")).Trim();
                    }
                }
            }
            catch
            {
                id = "";
            }
            if (id == "")
                return "";
            return Md5Hash.HexaHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant() + "|" + id));
        }

        /// <summary>
        /// null si le fichier n'existe pas ; lève une exception s'il est illisible.
        /// </summary>
        public static IOLicenceKeeper LoadFromDisk(string FileName)
        {
            if (!File.Exists(FileName))
                return null;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(FileName);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "keeper")
                throw new Exception(LoadPack.Translate("Ce document n'est pas une attache de licence !"));
            return new IOLicenceKeeper(root.GetAttribute("computerid"), root.GetAttribute("licenceid"), Int32.Parse(root.GetAttribute("nur"), CultureInfo.InvariantCulture));
        }
    }
}
