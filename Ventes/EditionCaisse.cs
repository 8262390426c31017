namespace Ventes
{
    using System.Collections.Generic;
    using System.Threading;
    using DesignProgress;
    using GestionBase.ClassWrite;
    using ImpressionDirect;
    using Port;
    using TemplateObjet;

    /// <summary>
    /// Le débit validé que les éditions de fin de débit impriment ; _MutexEdition garde le port
    /// de caisse pour une édition à la fois.
    /// </summary>
    public class ValidationCaisseType1
    {
        public object _MutexEdition = null;
        public TLigVte ligvte = null;
    }

    /// <summary>
    /// Ticket de caisse du débit validé, imprimé sur le port ticket (ParamIDirect).
    /// </summary>
    public class EditionCaisse
    {
        public ValidationCaisseType1 validationCaisse = null;
        public OptionVente optionVente = null;
        public BaseSetup.Ticket ticket = null;
        /// <summary>Cartes prépayées vendues dans le débit (no_cp_carte).</summary>
        public List<string> listecarte = null;

        /// <summary>
        /// Traitement du ticket : ContextData porte le débit, ses options et le modèle du ticket.
        /// </summary>
        public void Proc(Traitment Source, ProgressStats Stats)
        {
            lock (validationCaisse._MutexEdition)
            {
                ParamIDirect.OptionIDirect.PortTicket.PrintTicket((TLigVte)Source.ContextDatas[0], (OptionVente)Source.ContextDatas[1], Source);
            }
        }
    }

    /// <summary>
    /// Chèque imprimé pour un règlement en espèces contre bon.
    /// </summary>
    public class EditionCarte
    {
        public TModReg modreg = null;
        public EditionCaisse editionCaisse = null;
        public ValidationCaisseType1 validationCaisse = null;
        public AutoResetEvent[] autoEvents = null;
        public OptionCheque optionCheque = null;

        public void Proc_PrintTickett(Traitment Source, ProgressStats Stats)
        {
            try
            {
                lock (validationCaisse._MutexEdition)
                {
                    ParamIDirect.OptionIDirect.PortCheque.PrintCheque(optionCheque, Source);
                }
            }
            finally
            {
                autoEvents[0].Set();
            }
        }
    }

    /// <summary>
    /// Bon du règlement différé d'un règlement lié à une carte.
    /// </summary>
    public class EditionCarteDifferee
    {
        public TModReg modreg = null;
        public EditionCaisse editionCaisse = null;
        public ValidationCaisseType1 validationCaisse = null;
        public AutoResetEvent[] autoEvents2 = null;

        public void Proc_PrintTickettDiff(Traitment Source, ProgressStats Stats)
        {
            try
            {
                lock (validationCaisse._MutexEdition)
                {
                    ParamIDirect.OptionIDirect.PortTicket.PrintBonCD(modreg, editionCaisse.optionVente, Source);
                }
            }
            finally
            {
                autoEvents2[0].Set();
            }
        }
    }

    /// <summary>
    /// Ticket de chacune des cartes prépayées vendues dans le débit.
    /// </summary>
    public class EditionTicketPrepaye
    {
        public EditionCaisse editionCaisse = null;
        public ValidationCaisseType1 validationCaisse = null;
        public AutoResetEvent[] autoEvents2 = null;

        public void Proc_PrintTickettPrepaye(Traitment Source, ProgressStats Stats)
        {
            try
            {
                lock (validationCaisse._MutexEdition)
                {
                    foreach (string No_CP_Carte in editionCaisse.listecarte)
                    {
                        RepGestionSQL.SQLDirectReader Reader = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
                        TCP_Carte Carte = null;
                        Reader.RawTraitement += delegate(RepGestionSQL.SQLDirectReader R) { Carte = TCP_Carte.CreateCP_Carte(No_CP_Carte, R); };
                        Reader.Execute(Source);
                        ParamIDirect.OptionIDirect.PortTicket.TicketCartePrePayer(Carte, validationCaisse.ligvte, editionCaisse.optionVente, Source);
                    }
                }
            }
            finally
            {
                autoEvents2[0].Set();
            }
        }
    }
}
