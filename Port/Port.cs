/*
 * Builds process-wide defaults that map each port type to a set of type-name strings for print
 * jobs, and defines the payload classes for the port data and error events. ParamPort creates one
 * AssemblyPort per TypePortParam value when it is constructed and fills every slot with the same
 * defaults. The static OptionPort instance is built once, when the type is first used. The
 * event-args classes each carry a single untyped object, which stays null unless the one-argument
 * constructor supplies it.
 */
using System;
using logger;

namespace Port
{
    public class ParamPort
    {
        /// <summary>
        /// The array length is the number of TypePortParam values, and slots are later addressed by
        /// (int)TypePort. The enum values must therefore run from 0 to Length-1, or the indexing
        /// throws IndexOutOfRangeException.
        /// </summary>
        public AssemblyPort[] Assembly = new AssemblyPort[Enum.GetValues(typeof(TypePortParam)).Length];

        public ParamPort()
        {
            // Every slot gets its own AssemblyPort first, because _DefautPlug writes into the
            // existing entries and would fail on a null slot.
            for(var i = 0;i<Assembly.Length;i++)
                Assembly[i] = new AssemblyPort();
            foreach (TypePortParam TypePort in Enum.GetValues(typeof(TypePortParam)))
                _DefautPlug(TypePort);
        }

        /// <summary>
        /// Assigns the same defaults to the slot of any port type passed in. Each value has the
        /// form "Namespace.Type,Assembly", a type name qualified by its assembly; some values have
        /// a space after the comma.
        /// </summary>
        private void _DefautPlug(TypePortParam TypePort)
        {
            Assembly[(int)TypePort].Ticket = "ImpressionDirect.Ticket.TicketEpson,Rensaren.Core";
            Assembly[(int)TypePort].BandCaisse = "ImpressionDirect.BandeCaisse.BandeCaisseEpson,Rensaren.Core";
            Assembly[(int)TypePort].Tiroir = "ImpressionDirect.Tiroir.TiroirEpson,Rensaren.Core";
            Assembly[(int)TypePort].Cheque = "ImpressionDirect.Cheque.ChequeEpson,Rensaren.Core";
            Assembly[(int)TypePort].Facturette = "ImpressionDirect.Facturette.FacturetteEpson,Rensaren.Core";
            Assembly[(int)TypePort].Z = "ImpressionDirect.Z.ZEpson,Rensaren.Core";
            Assembly[(int)TypePort].MessageTiroir = "ImpressionDirect.BandeCaisse.MessageTiroirEpson,Rensaren.Core";
            Assembly[(int)TypePort].FondCaisse = "ImpressionDirect.BandeCaisse.MessageFondCaisseEpson,Rensaren.Core";
            Assembly[(int)TypePort].RemiseBanque = "ImpressionDirect.BandeCaisse.MessageRemiseBanqueEpson,Rensaren.Core";
            Assembly[(int)TypePort].Aveugle = "ImpressionDirect.BandeCaisse.MessageRBAveugle,Rensaren.Core";
            Assembly[(int)TypePort].DebutTicket = "ImpressionDirect.Ticket.DebutTicket,Rensaren.Core";
            Assembly[(int)TypePort].Bon = "ImpressionDirect.Ticket.PBon,Rensaren.Core";
            Assembly[(int)TypePort].BonCD = "ImpressionDirect.Ticket.PBonCD,Rensaren.Core";
            Assembly[(int)TypePort].EditSaisieBarre = "ImpressionDirect.SaisieBar.EditSaisieBarre,Rensaren.Core";
            Assembly[(int)TypePort].EtiquetteBons = "ImpressionDirect.Eltron.EltronBon, Rensaren.Core";
            Assembly[(int)TypePort].EtiquetteClient = "ImpressionDirect.Eltron.EltronCli, Rensaren.Core";
            Assembly[(int)TypePort].EtiquetteCarteInterne = "ImpressionDirect.Eltron.EltronCarteInterne, Rensaren.Core";
            Assembly[(int)TypePort].EditionDesVente = "ImpressionDirect.Edition.EditionDesVente, Rensaren.Core";
            Assembly[(int)TypePort].MessageDefectueux = "ImpressionDirect.Edition.EMessageDefectueux, Rensaren.Core";
            Assembly[(int)TypePort].TestImpressionTicket = "ImpressionDirect.Ticket.TestImpressionTicket, Rensaren.Core";
            Assembly[(int)TypePort].TestImpressionEltron = "ImpressionDirect.Eltron.TestImpressionEltron, Rensaren.Core";
            Assembly[(int)TypePort].TicketCartePrePayer = "ImpressionDirect.Ticket.TicketCartePrePayer, Rensaren.Core";
        }

        /// <summary>
        /// Shared default instance, created with the type's static initialisation, so its defaults
        /// are in place before any caller reads it.
        /// </summary>
        public static ParamPort OptionPort = new ParamPort();
    }

    /// <summary>
    /// Holds one type-name string per kind of print job. Every field starts as an empty string
    /// until ParamPort fills it.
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
        /// Untyped payload for the data-received event; it is null when the parameterless
        /// constructor is used.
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
        /// Untyped error payload; it is null when the parameterless constructor is used.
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
