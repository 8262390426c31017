/*
 * Dialog that lets the user choose the USB printer for a TOptionUSB. At construction the combo box
 * gets a translated "Aucun" entry, then the entries from ListeDriverUSB, which reads the Windows
 * registry. The constructor taking an option then preselects its stored DiversUSB. Valider copies
 * the selected text back into that same option object, so the caller sees the change in the
 * instance it passed; Annuler closes without touching it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Microsoft.Win32;

using LoadResources;

using Port.OpenPort;

namespace Port
{
    public partial class SaisieParamUSB : ObnoTor.VForm
    {
        #region Champs privates

        /// <summary>
        /// Option being edited. Only the constructor taking a TOptionUSB sets it, and vOk_Click
        /// writes into it.
        /// </summary>
        private TOptionUSB _OptionUSB = null;

        #endregion

        #region Constructeur

        public SaisieParamUSB()
        {
            InitializeComponent();
            // The placeholder is always index 0. The option constructor falls back to it when the
            // stored name is not among the listed entries.
            vComboBox1.Items.Add(LoadResources.LoadPack.Translate("Aucun"));
            foreach (string p in ListeDriverUSB())
                vComboBox1.Items.Add(p);
        }

        public SaisieParamUSB(TOptionUSB OptionUSB) : this()
        {
            _OptionUSB = OptionUSB;
            // Setting SelectedItem to a value absent from Items selects nothing on a new form, so
            // SelectedItem stays null and the comparison below fails. That happens, for example,
            // for a device path that is not currently available, and the placeholder is selected
            // instead.
            vComboBox1.SelectedItem = _OptionUSB.DiversUSB;
            if ((string)vComboBox1.SelectedItem != _OptionUSB.DiversUSB)
                vComboBox1.SelectedIndex = 0;
        }

        #endregion

        #region Méthodes privates

        private void vAnnule_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void vOk_Click(object sender, EventArgs e)
        {
            // Stores the displayed text as it is, so choosing the first entry stores the
            // translated placeholder text.
            _OptionUSB.DiversUSB = (string)vComboBox1.SelectedItem;
            this.Close();
        }

        #endregion

        #region Méthodes statiques

        /// <summary>
        /// Builds the choice list from two passes under HKEY_LOCAL_MACHINE, opening each key in a
        /// try and closing it in a finally. A failure reading a value is swallowed and the value
        /// counts as empty. Entries are either driver descriptions or device paths, and
        /// USB.NamePort can match both kinds back to a port.
        /// </summary>
        public static List<string> ListeDriverUSB()
        {
            List<string> ListPrinterUSB = new List<string>();
            RegistryKey regKeyEnumUSBPRINT = null;
            try
            {
                // First pass reads USBPRINT\<device>\<instance>. Each non-empty DeviceDesc is
                // added once; IndexOf skips the same description seen under another instance.
                regKeyEnumUSBPRINT = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USBPRINT");
                if (regKeyEnumUSBPRINT != null)
                {
                    foreach (string sKeyPrinter in regKeyEnumUSBPRINT.GetSubKeyNames())
                    {
                        RegistryKey regSubKeyPrinter = null;
                        try
                        {
                            regSubKeyPrinter = regKeyEnumUSBPRINT.OpenSubKey(sKeyPrinter);
                            foreach (string sKeyPrinter2 in regSubKeyPrinter.GetSubKeyNames())
                            {
                                RegistryKey regSubKeyPrinter2 = null;
                                try
                                {
                                    regSubKeyPrinter2 = regSubKeyPrinter.OpenSubKey(sKeyPrinter2);
                                    string DeviceDesc = "";
                                    try { DeviceDesc = (string)regSubKeyPrinter2.GetValue("DeviceDesc", ""); } catch { }
                                    if ((DeviceDesc != "") && (ListPrinterUSB.IndexOf(DeviceDesc) < 0))
                                        ListPrinterUSB.Add(DeviceDesc);
                                }
                                finally { if (regSubKeyPrinter2 != null) regSubKeyPrinter2.Close(); }
                            }
                        }
                        finally { if (regSubKeyPrinter != null) regSubKeyPrinter.Close(); }
                    }
                }
            }
            finally { if (regKeyEnumUSBPRINT != null) regKeyEnumUSBPRINT.Close(); }

            RegistryKey regKeyEnumUSB = null;
            try
            {
                // Second pass reads devices under Enum\USB whose Service equals "usbprint",
                // ignoring case.
                regKeyEnumUSB = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB");
                if (regKeyEnumUSB != null)
                {
                    foreach (string sKey in regKeyEnumUSB.GetSubKeyNames())
                    {
                        RegistryKey regSubKey = null;
                        try
                        {
                            regSubKey = regKeyEnumUSB.OpenSubKey(sKey);
                            foreach (string sKey2 in regSubKey.GetSubKeyNames())
                            {
                                RegistryKey regSubKey2 = null;
                                try
                                {
                                    regSubKey2 = regSubKey.OpenSubKey(sKey2);
                                    string Service = "";
                                    try { Service = (string)regSubKey2.GetValue("Service", ""); } catch { }
                                    if (Service.ToLower() == "usbprint")
                                    {
                                        RegistryKey regDeviceParameters = null;
                                        try
                                        {
                                            regDeviceParameters = regSubKey2.OpenSubKey("Device Parameters");
                                            string SymbolicName = "";
                                            // A missing Device Parameters key makes GetValue throw
                                            // inside the try. The name then stays empty and the
                                            // device is skipped.
                                            try { SymbolicName = (string)regDeviceParameters.GetValue("SymbolicName", ""); } catch { }
                                            if (SymbolicName != "")
                                            {
                                                // Keeps the text up to and including the first '}'
                                                // and drops its first four characters, e.g.
                                                // "abcdPATH}rest" gives "PATH}". Only paths that
                                                // IsPortAvailable reports available with a \\.\
                                                // prefix are listed, without a duplicate check.
                                                string[] sSplitSymbolicName = SymbolicName.Split(new char[] { '}' });
                                                SymbolicName = sSplitSymbolicName[0] + "}";
                                                if (xPort.IsPortAvailable("\\\\.\\" + SymbolicName.Substring(4)) == xPort.PortStatus.available)
                                                    ListPrinterUSB.Add(SymbolicName.Substring(4));
                                            }
                                        }
                                        finally { if (regDeviceParameters != null) regDeviceParameters.Close(); }
                                    }
                                }
                                finally { if (regSubKey2 != null) regSubKey2.Close(); }
                            }
                        }
                        finally { if (regSubKey != null) regSubKey.Close(); }
                    }
                }
            }
            finally { if (regKeyEnumUSB != null) regKeyEnumUSB.Close(); }

            // Descriptions come first, then device paths, each in registry enumeration order.
            return ListPrinterUSB;
        }

        #endregion
    }
}
