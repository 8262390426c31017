using System;

namespace SetupRensaren.Utilitaire
{
    /// <summary>
    /// Règles du pare-feu windows (ouverture de ports), posées par la commande netsh
    /// </summary>
    public class XpFirewallRules
    {
        public enum Protocol
        {
            TCP,
            UDP
        }

        public enum Mode
        {
            Enable,
            Disable
        }

        public enum Scope
        {
            All,
            Subnet
        }

        /// <summary>
        /// Ouvre (ou ferme) un port du pare-feu sous le nom donné
        /// </summary>
        public void SetPort(Protocol Proto, int Port, Mode PortMode, Scope PortScope, string Name)
        {
            Utils.ExexcuteCmdAsRoot(String.Format("netsh firewall set portopening protocol={0} port={1} name=\"{2}\" mode={3} scope={4}",
                Proto == Protocol.TCP ? "TCP" : "UDP",
                Port,
                Name.Replace("\"", "'"),
                PortMode == Mode.Enable ? "ENABLE" : "DISABLE",
                PortScope == Scope.All ? "ALL" : "SUBNET"));
        }
    }
}
