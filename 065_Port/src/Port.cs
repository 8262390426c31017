using System;
using logger;

namespace Port
{
    /// <summary>
    /// Holds one AssemblyPort per TypePortParam value, indexed by the enum's numeric value.
    /// </summary>
    public class ParamPort
    {
        /// <summary>
        /// Sized to the number of TypePortParam values, so indexing by (int)TypePort needs the
        /// values to run from 0 to Length-1; a gap or a negative value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public AssemblyPort[] Assembly = new AssemblyPort[Enum.GetValues(typeof(TypePortParam)).Length];

        public ParamPort()
        {
            // Every slot must exist before _DefautPlug writes into it, or it throws
            // NullReferenceException.
            for(var i = 0;i<Assembly.Length;i++)
                Assembly[i] = new AssemblyPort();
            foreach (TypePortParam TypePort in Enum.GetValues(typeof(TypePortParam)))
                _DefautPlug(TypePort);
        }

        /// <summary>
        /// Gives every port type the same defaults, as "namespace.type, assembly" strings.
        /// </summary>
        private void _DefautPlug(TypePortParam TypePort)
        {
            Assembly[(int)TypePort].Ticket = "ImpressionDirect.Ticket.TicketEpson,ImpressionDirect";
            Assembly[(int)TypePort].BandCaisse = "ImpressionDirect.BandeCaisse.BandeCaisseEpson,ImpressionDirect";
            Assembly[(int)TypePort].Tiroir = "ImpressionDirect.Tiroir.TiroirEpson,ImpressionDirect";
            Assembly[(int)TypePort].Cheque = "ImpressionDirect.Cheque.ChequeEpson,ImpressionDirect";
            Assembly[(int)TypePort].Facturette = "ImpressionDirect.Facturette.FacturetteEpson,ImpressionDirect";
            Assembly[(int)TypePort].Z = "ImpressionDirect.Z.ZEpson,ImpressionDirect";
            Assembly[(int)TypePort].MessageTiroir = "ImpressionDirect.BandeCaisse.MessageTiroirEpson,ImpressionDirect";
            Assembly[(int)TypePort].FondCaisse = "ImpressionDirect.BandeCaisse.MessageFondCaisseEpson,ImpressionDirect";
            Assembly[(int)TypePort].RemiseBanque = "ImpressionDirect.BandeCaisse.MessageRemiseBanqueEpson,ImpressionDirect";
            Assembly[(int)TypePort].Aveugle = "ImpressionDirect.BandeCaisse.MessageRBAveugle,ImpressionDirect";
            Assembly[(int)TypePort].DebutTicket = "ImpressionDirect.Ticket.DebutTicket,ImpressionDirect";
            Assembly[(int)TypePort].Bon = "ImpressionDirect.Ticket.PBon,ImpressionDirect";
            Assembly[(int)TypePort].BonCD = "ImpressionDirect.Ticket.PBonCD,ImpressionDirect";
            Assembly[(int)TypePort].EditSaisieBarre = "ImpressionDirect.SaisieBar.EditSaisieBarre,ImpressionDirect";
            Assembly[(int)TypePort].EtiquetteBons = "ImpressionDirect.Eltron.EltronBon, ImpressionDirect";
            Assembly[(int)TypePort].EtiquetteClient = "ImpressionDirect.Eltron.EltronCli, ImpressionDirect";
            Assembly[(int)TypePort].EtiquetteCarteInterne = "ImpressionDirect.Eltron.EltronCarteInterne, ImpressionDirect";
            Assembly[(int)TypePort].EditionDesVente = "ImpressionDirect.Edition.EditionDesVente, ImpressionDirect";
            Assembly[(int)TypePort].MessageDefectueux = "ImpressionDirect.Edition.EMessageDefectueux, ImpressionDirect";
            Assembly[(int)TypePort].TestImpressionTicket = "ImpressionDirect.Ticket.TestImpressionTicket, ImpressionDirect";
            Assembly[(int)TypePort].TestImpressionEltron = "ImpressionDirect.Eltron.TestImpressionEltron, ImpressionDirect";
            Assembly[(int)TypePort].TicketCartePrePayer = "ImpressionDirect.Ticket.TicketCartePrePayer, ImpressionDirect";
        }

        /// <summary>
        /// Built by the static initializer, so all callers share and edit this one set of defaults.
        /// </summary>
        public static ParamPort OptionPort = new ParamPort();
    }

    /// <summary>
    /// Every field starts as an empty string, not null, so an unset plug-in reads as "".
    /// </summary>
    public class AssemblyPort
    {
        public String Ticket = "";
        public String BandCaisse = "";
        public String Tiroir = "";
        public String Cheque = "";
        public String Facturette = "";
        public String Z = "";
        public String MessageTiroir = "";
        public String FondCaisse = "";
        public String RemiseBanque = "";
        public String Aveugle = "";
        public String DebutTicket = "";
        public String Bon = "";
        public String BonCD = "";
        public String EditSaisieBarre = "";
        public String EtiquetteBons = "";
        public String EtiquetteClient = "";
        public String EtiquetteCarteInterne = "";
        public String EditionDesVente = "";
        public String MessageDefectueux = "";
        public String TestImpressionTicket = "";
        public String TestImpressionEltron = "";
        public String TicketCartePrePayer = "";
    }

    // DataReceivedPortEventhandler
    public class DataReceivedPortEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null when built with the parameterless constructor.
        /// </summary>
        public object Type = null;
        public DataReceivedPortEventArgs() { }

        public DataReceivedPortEventArgs(object Type)
            : this()
        {
            this.Type = Type;
        }
    }

    // ErreurPortEventhandler
    public class ErreurPortEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null when built with the parameterless constructor.
        /// </summary>
        public object Erreur = null;
        public ErreurPortEventArgs() { }

        public ErreurPortEventArgs(object Erreur)
            : this()
        {
            this.Erreur = Erreur;
        }
    }

}
