using System;
using System.Collections.Generic;
using RepMetier;
using RepGestionBase;
using RepGestionBase.Replication;
using DalvaFen;


namespace norteRo.Metier.BaseSetup
{
    /// <summary>
    /// Gère les actions relatives aux métiers des Sociétés.
    /// </summary>
    public class MetierSociete : CMetier
    {
        /// <summary>
        /// Set only by NewClass. The save handler and every accessor assume it is already built.
        /// </summary>
        private TClassTable _Societe;

        /// <summary>
        /// Constructeur du MetierSociete.
        /// </summary>
        public MetierSociete()
        {
            // Only this business object opens a client transaction, so the log below is queued
            // before the commit inside that same save.
            TransactionClient = true;
            RepPriorities = DalvaFen.Constantes.RepPriorities.LowPriority; ;
            // This runs only when an existing company row had its cheque payee changed; creating a
            // row never writes a log.
            EvApresSauvegardeAvantCommit +=
              delegate(Object sender, ContexteMetierNoReturnsEventArgs e)
              {
                  if ((!_Societe.IsCreation) &&
                       _Societe.IsGetModificationChamp("ordrecheque"))
                  {
                      // With no subscriber, the log is still written but with an empty message.
                      string Message = "";

                      if (EvLogChangementOrdre != null)
                      {
                          EventArgsLogChangementOrdre Evenement =
                              new EventArgsLogChangementOrdre(e.ContexteMetier,
                              (string)_Societe["ordrecheque"], Convert.ToString(_Societe["no_societe"]),
                              (string)_Societe.GetOldValue("ordrecheque"), (string)_Societe["nom"]);

                          // The subscriber builds the log text and hands it back through
                          // RetMessage, which is read only after the call returns.
                          EvLogChangementOrdre(this, Evenement);
                          Message = Evenement.RetMessage;
                      }

                      // The row is filed under today's local date, while its Datetime field
                      // records the current UTC time.
                      InstInsToLog Log = new InstInsToLog(DateTime.Today, e.ContexteMetier.RepNoMagasin,
                          e.ContexteMetier.RepCaisse, RepGestionBase.Utilitaire.TypeLogApplicatif.LOG_APPLICATIF_BDD, new Field[] 
                          {new Field("Datetime", StringSQL.FormatSQLDateTime(DateTime.UtcNow)),
                          new Field("type", ((int)RepGestionBase.Utilitaire.Typeligne.Information).ToString()),
                          new Field("TypeMessage", ((int)RepGestionBase.Utilitaire.TypeMessage.String).ToString()),
                          new Field("Message", Message)});

                      Instructions InsLog = new Instructions();
                      InsLog.Add(Log);

                      // The log is sent with no priority and in parallel, and its return value is
                      // added to e.NoReturns for the caller.
                      e.NoReturns.Add(e.ContexteMetier.
                        SendToReplicateur(InsLog, DalvaFen.Constantes.RepPriorities.LowPriority, DalvaFen.Constantes.JobTypes.Replication, new string[0]));
                  }

              };
        }


        /// <summary>
        /// Construction en mode Lecture/Ecriture de la classe principale du métier.
        /// </summary>
        /// <param name="Parent">Parent de la classe principale.</param>
        /// <returns>Classes principales du métier.</returns>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Societe = new TClassTable(Parent, new Ref_Societe(), ContexteCMetier);

            return new TClassTable[] { _Societe };
        }
        #region classe Ref_Societe
        /// <summary>
        /// Représente la table Societe dans la hierarchie de l'objet Metier.
        /// </summary>
        [Serializable()]
        private class Ref_Societe : TRefTable
        {
            /// <summary>
            /// Représente la table Societe dans la hierarchie de l'objet
            /// Metier.
            /// </summary>
            public Ref_Societe()
                : base("societe")
            {
                base.EvConstruction +=
                    delegate(object sender, TRefTable.EventArgsConstruction e)
                    {
                        e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
                    };
            }
        }
        #endregion classe Ref_Societe


        /// <summary>
        /// Carries the old and new payee, the company number and name, and the context to the log
        /// subscriber. RetMessage is the only field the subscriber can write.
        /// </summary>
        public class EventArgsLogChangementOrdre : EventArgs
        {
            public readonly string NewOrdre="";
            public readonly string No_Societe = "";
            public readonly string OldOrdre = "";
            public readonly string RaisonSociale = "";
            public readonly ContexteMetier ContexteMetier = null;
            public string RetMessage = "";

            public EventArgsLogChangementOrdre(ContexteMetier ContexteMetier, string NewOrdre, string No_Societe, string OldOrdre, string RaisonSociale)
            {
                this.NewOrdre = NewOrdre;
                this.No_Societe = No_Societe;
                this.OldOrdre = OldOrdre;
                this.RaisonSociale = RaisonSociale;
                this.ContexteMetier = ContexteMetier;
            }
        }
        public event EventHandler<EventArgsLogChangementOrdre> EvLogChangementOrdre = null;


        #region Accesseurs Monnaies-Paritees
        /// <summary>
        /// Renvoie la désignation de la société.
        /// </summary>
        /// <returns>Désignation de la société.</returns>
        public string GetSocietesNom()
        {
            return (string)_Societe["nom"];
        }


        /// <summary>
        /// Renvoie l'adresse de la société.
        /// </summary>
        /// <returns>Adresse de la société.</returns>
        public string GetSocietesAdresse1()
        {
            return (string)_Societe["adresse1"];
        }

        
        /// <summary>
        /// Renvoie le complément d'adresse 1 de la société.
        /// </summary>
        /// <returns>Complément d'adresse 1 de la société.</returns>
        public string GetSocietesAdresse2()
        {
            return (string)_Societe["adresse2"];
        }


        /// <summary>
        /// Renvoie le complément d'adresse 2 de la société.
        /// </summary>
        /// <returns>Complément d'adresse 2 de la société.</returns>
        public string GetSocietesAdresse3()
        {
            return (string)_Societe["adresse3"];
        }


        /// <summary>
        /// Renvoie le code postal de la société.
        /// </summary>
        /// <returns>Code postal de la société.</returns>
        public string GetSocietesCodePostal()
        {
            return (string)_Societe["code_postal"];
        }


        /// <summary>
        /// Renvoie la ville de la société.
        /// </summary>
        /// <returns>Ville de la société.</returns>
        public string GetSocietesVille()
        {
            return (string)_Societe["ville"];
        }


        /// <summary>
        /// Renvoie le numéro du pays de la société.
        /// </summary>
        /// <returns>Numéro du pays de la société.</returns>
        public long GetSocietesNoPays()
        {
            // Null reads as 0; ListCheckData depends on this getter.
            object oValue = _Societe["no_pays"];
            if (oValue == null)
                return 0;

            return (long)oValue;
        }


        /// <summary>
        /// Renvoie le numéro de téléphone de la société.
        /// </summary>
        /// <returns>Numéro de téléphone de la société.</returns>
        public string GetSocietesTel1()
        {
            return (string)_Societe["tel1"];
        }


        /// <summary>
        /// Renvoie le numéro de fax de la société.
        /// </summary>
        /// <returns>Numéro de fax de la société.</returns>
        public string GetSocietesFax()
        {
            return (string)_Societe["fax"];
        }


        /// <summary>
        /// Renvoie la date d'exercice de la société.
        /// </summary>
        /// <returns>Date d'exercice de la société.</returns>
        public DateTime GetSocietesDateExercice()
        {
            // A null exercise date reads as today's local date, so an empty row never throws here.
            object oValue = _Societe["date_exercice"];
            if (oValue == null)
                return DateTime.Now.Date;

            return ((DateTime)oValue).Date;
        }

        /// <summary>
        /// Renvoie l'adresse courriel de la société.
        /// </summary>
        /// <returns>adresse courriel de la société.</returns>
        public string GetSocietesMail1()
        {
            return (string)_Societe["mail1"];
        }

        /// <summary>
        /// Renvoie l'adresse web de la société.
        /// </summary>
        /// <returns>adresse web de la société.</returns>
        public string GetSocietesWeb1()
        {
            return (string)_Societe["web1"];
        }

        /// <summary>
        /// Renvoie le numéro siret de la société.
        /// </summary>
        /// <returns>numéro siret de la société.</returns>
        public string GetSocietesSiret()
        {
            return (string)_Societe["siret"];
        }

        /// <summary>
        /// Renvoie l'ordre des cheques.
        /// </summary>
        /// <returns>ordre des cheques de la société.</returns>
        public string GetSocietesOrdreCheque()
        {
            return (string)_Societe["ordrecheque"];
        }

        /// <summary>
        /// Renvoie le numéro APE de la société.
        /// </summary>
        /// <returns>numéro APE de la société.</returns>
        public string GetSocietesCodeAPE()
        {
            return (string)_Societe["code_ape"];
        }

        /// <summary>
        /// Renvoie le numéro NAF de la société.
        /// </summary>
        /// <returns>numéro NAF de la société.</returns>
        public string GetSocietesCodeNAF()
        {
            return (string)_Societe["code_naf"];
        }

        /// <summary>
        /// Renvoie le numéro de TVA intracommunautaire de la société.
        /// </summary>
        /// <returns>numéro de TVA intracommunautaire de la société.</returns>
        public string GetSocietesCodeTVAIntraCommunautaire()
        {
            return (string)_Societe["tva_intra"];
        }


        /// <summary>
        /// Renvoie le numéro de séquence photo.
        /// </summary>
        /// <returns>numéro de séquence photo.</returns>
        public long GetSocietesNoSequencePhoto()
        {
            // Null reads as 0; SetSocietesNoSequencePhoto stores 0 back as null, so the two are
            // equivalent.
            object oValue = _Societe["no_sequencephoto"];
            if (oValue == null)
                return 0;

            return (long)oValue;
        }


        /// <summary>
        /// Défini la désignation de la société.
        /// </summary>
        /// <param name="Nom">Désignation de la société.</param>
        public void SetSocietesNom(string Nom)
        {
            // The name is lower-cased, but the address lines, siret, payee and the APE, NAF and
            // VAT codes keep their case and are only trimmed.
            _Societe["nom"] = Nom.Trim().ToLower();
        }


        /// <summary>
        /// Défini l'adresse de la société.
        /// </summary>
        /// <param name="Adresse1">Adresse de la société.</param>
        public void SetSocietesAdresse1(string Adresse1)
        {
            _Societe["adresse1"] = Adresse1.Trim();
        }


        /// <summary>
        /// Défini le complément d'adresse 1 de la société.
        /// </summary>
        /// <param name="Adresse2">Complément d'adresse 1 de la société.</param>
        public void SetSocietesAdresse2(string Adresse2)
        {
            _Societe["adresse2"] = Adresse2.Trim();
        }


        /// <summary>
        /// Défini le complément d'adresse 2 de la société.
        /// </summary>
        /// <param name="Adresse3">Complément d'adresse 2 de la société.</param>
        public void SetSocietesAdresse3(string Adresse3)
        {
            _Societe["adresse3"] = Adresse3.Trim();
        }


        /// <summary>
        /// Défini le code postal de la société.
        /// </summary>
        /// <param name="Code_Postal">Code postal de la société.</param>
        public void SetSocietesCodePostal(string Code_Postal)
        {
            _Societe["code_postal"] = Code_Postal.Trim().ToLower();
        }


        /// <summary>
        /// Défini la ville de la société.
        /// </summary>
        /// <param name="Ville">Ville de la société.</param>
        public void SetSocietesVille(string Ville)
        {
            _Societe["ville"] = Ville.Trim().ToLower();
        }


        /// <summary>
        /// Défini le numéro du pays de la société.
        /// </summary>
        /// <param name="No_Pays">Numéro du pays de la société.</param>
        public void SetSocietesNoPays(long No_Pays)
        {
            _Societe["no_pays"] = No_Pays;
        }


        /// <summary>
        /// Défini le numéro de téléphone de la société.
        /// </summary>
        /// <param name="Tel1">Numéro de téléphone de la société.</param>
        public void SetSocietesTel1(string Tel1)
        {
            _Societe["tel1"] = Tel1.Trim().ToLower();
        }


        /// <summary>
        /// Défini le numéro de fax de la société.
        /// </summary>
        /// <param name="Fax">Numéro de fax de la société.</param>
        public void SetSocietesFax(string Fax)
        {
            _Societe["fax"] = Fax.Trim().ToLower();
        }


        /// <summary>
        /// Défini la date de l'exercice de la société.
        /// </summary>
        /// <param name="Date_Exercice">Date d'exercice de la société.</param>
        public void SetSocietesDateExercice(DateTime Date_Exercice)
        {
            _Societe["date_exercice"] = Date_Exercice.Date;
        }

        /// <summary>
        /// Défini l'adresse web de la société.
        /// </summary>
        /// <param name="Web1">adresse web de la société.</param>
        public void SetSocietesWeb1(string Web1)
        {
            _Societe["web1"] = Web1.Trim().ToLower();
        }

        /// <summary>
        /// Défini l'adresse courriel de la société.
        /// </summary>
        /// <param name="Mail1">adresse courriel de la société.</param>
        public void SetSocietesMail1(string Mail1)
        {
            _Societe["mail1"] = Mail1.Trim().ToLower();
        }

        /// <summary>
        /// Défini le siret de la société.
        /// </summary>
        /// <param name="Siret">siret de la société.</param>
        public void SetSocietesSiret(string Siret)
        {
            _Societe["siret"] = Siret.Trim();
        }

        /// <summary>
        /// Défini l'ordre des cheques de la société.
        /// </summary>
        /// <param name="OrdreCheque">Ordre des cheques de la société.</param>
        public void SetSocietesOrdreCheque(string OrdreCheque)
        {
            // The payee is only trimmed, so a change in case alone can count as a change and
            // trigger the log.
            _Societe["ordrecheque"] = OrdreCheque.Trim();
        }

        /// <summary>
        /// Défini le code APE de la société.
        /// </summary>
        /// <param name="value">Code APE de la société.</param>
        public void SetSocietesCodeAPE(string value)
        {
            _Societe["code_ape"] = value.Trim();
        }

        /// <summary>
        /// Défini le code NAF de la société.
        /// </summary>
        /// <param name="value">Code NAF de la société.</param>
        public void SetSocietesCodeNAF(string value)
        {
            _Societe["code_naf"] = value.Trim();
        }

        /// <summary>
        /// Défini le code TVA intracommunautaire de la société.
        /// </summary>
        /// <param name="value">Code TVA intracommunautaire de la société.</param>
        public void SetSocietesCodeTVAIntraCommunautaire(string value)
        {
            _Societe["tva_intra"] = value.Trim();
        }


        /// <summary>
        /// Défini le numéro de séquence photo de la société.
        /// </summary>
        /// <param name="No_SequencePhoto">numéro de séquence photo de la société.</param>
        public void SetSocietesNoSequencePhoto(long No_SequencePhoto)
        {
            // Zero is stored as null, so the column never holds 0.
            if (No_SequencePhoto == 0)
                _Societe["no_sequencephoto"] = null;
            else
                _Societe["no_sequencephoto"] = No_SequencePhoto;
        }
        #endregion Accesseurs Monnaies-Parites


        /// <summary>
        /// Charge l'objet Metier des Societes à partir d'un numéro Societes.
        /// </summary>
        /// <param name="Contexte">Contexte Metier à utiliser.</param>
        /// <param name="No_Societes">Numéro du Societes à charger.</param>
        /// <returns>Objet Metier Societes.</returns>
        public static MetierSociete LoadFromSocietes(ContexteMetier Contexte, string No_Societes)
        {
            long NoSocietes;
            // Text that cannot be parsed gives 0, which loads no_societe = 0.
            long.TryParse(No_Societes, out NoSocietes);

            MetierSociete Societes = new MetierSociete();
            Societes.Load(Contexte,
                new ChampWhere("societe",
                    string.Format("societe.no_societe = {0}", NoSocietes)));

            return Societes;
        }


        /// <summary>
        /// Retourne les types d'erreurs possibles.
        /// </summary>
        /// <returns>Liste des types d'erreurs possibles.</returns>
        public override List<int> ListCheckData()
        {
            List<int> Lst = new List<int>();

            // Vérification de la Désignation de la société.
            if (GetSocietesNom() == "")
                Lst.Add(1);

            // Code 2 means no country is set. Code 1 means the name is empty.
            if (GetSocietesNoPays() == 0)
                Lst.Add(2);

            return Lst;
        }
    }
}
