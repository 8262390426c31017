using System;
using System.Collections.Generic;
using RepMetier;
using RepGestionBase;
using DalvaFen;
using RepGestionBase.Replication;
using logger;


namespace norteRo.Metier.BaseSetup
{
    /// <summary>
    /// Gère les actions relatives aux métiers des Réglements.
    /// </summary>
    public class MetierReglement : CMetier
    {
        private TClassTable _Reglement = null;

        /// <summary>
        /// Constructeur du MetierReglement.
        /// </summary>
        public MetierReglement()
        {
            TransactionClient = false;
            // Unlike currencies and parities, payment methods are replicated as BLOQUANT.
            RepPriorities = DalvaFen.Constantes.RepPriorities.HighPriority;
        }




        /// <summary>
        /// Construction en mode Lecture/Ecriture de la classe principale du métier.
        /// </summary>
        /// <param name="Parent">Parent de la classe principale.</param>
        /// <returns>Classes principales du métier.</returns>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Reglement = new TClassTable(Parent, new Ref_Reglement(), ContexteCMetier);

            return new TClassTable[] { _Reglement };
        }
        #region classe Ref_Reglement
        /// <summary>
        /// Représente la table Reglement dans la hierarchie de l'objet Metier.
        /// </summary>
        [Serializable()]
        private class Ref_Reglement : TRefTable
        {
            /// <summary>
            /// Représente la table Reglement dans la hierarchie de l'objet
            /// Metier.
            /// </summary>
            public Ref_Reglement()
                : base("reglement")
            {
                base.EvConstruction +=
                    delegate(object sender, TRefTable.EventArgsConstruction e)
                    {
                        e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
                    };
            }
        }
        #endregion classe Ref_Reglement


        #region Accesseurs Monnaies-Paritees
        /// <summary>
        /// Renvoie le libelle du règlement.
        /// </summary>
        /// <returns>Libelle du règlement.</returns>
        public string GetReglementLibelle()
        {
            return (string)_Reglement["libelle"];
        }

        /// <summary>
        /// Renvoie le libelle court du règlement
        /// </summary>
        /// <returns>Libelle court du règlement.</returns>
        public string GetReglementLibelleCourt()
        {
            return (string)_Reglement["libellecourt"];
        }

        /// <summary>
        /// Renvoie le type de règlement.
        /// </summary>
        /// <returns>Type de règlement.</returns>
        public string GetReglementTypeReg()
        {
            return (string)_Reglement["type_reg"];
        }

        /// <summary>
        /// Renvoie la gestion de la remise à l'aveugle.
        /// </summary>
        /// <returns>Gestion de la remise à l'aveugle.</returns>
        public bool GetReglementRemiseAveugle()
        {
            // The cast assumes the column is never null.
            return (bool)_Reglement["remiseaveugle"];
        }

        /// <summary>
        /// Renvoie le numéro de la monnaie associée au règlement.
        /// </summary>
        /// <returns>Numéro de la monnaie.</returns>
        public object GetReglementNoMonnaies()
        {
            // Returned as an object because null is a valid value meaning no foreign currency;
            // IsMonnaies depends on that null.
            return _Reglement["no_monnaies"];
        }


        /// <summary>
        /// Renvoie le type de règlement issu du champ flag.
        /// </summary>
        /// <returns>Type de règlement.</returns>
        public ComportementReglement GetReglementTypeReglement()
        {
            // Only the bits inside TYPEREGLEMENT_MASQUE are kept, so the behaviour bits such as
            // DEPOT_ESPECE are removed from the result.
            return (ComportementReglement)(int)_Reglement["flag"] & ComportementReglement.Type_Reglement;
        }

        /// <summary>
        /// Renvoie le fla du champ comportementreglement.
        /// </summary>
        /// <returns>Comportement reglement.</returns>
        public ComportementReglement GetReglementComportementReglement()
        {
            // Returns all of flag, with the type bits and the behaviour bits together.
            return (ComportementReglement)(int)_Reglement["flag"];
        }

        /// <summary>
        /// Défini le libelle du règlement.
        /// </summary>
        /// <param name="Libelle">Libelle du règlement.</param>
        public void SetReglementLibelle(string Libelle)
        {
            _Reglement["libelle"] = Libelle.Trim().ToLower();
        }

        /// <summary>
        /// Défini le libelle court du règlement.
        /// </summary>
        /// <param name="LibelleCourt">Libelle court du règlement.</param>
        public void SetReglementLibelleCourt(string LibelleCourt)
        {
            _Reglement["libellecourt"] = LibelleCourt.Trim().ToLower();
        }

        /// <summary>
        /// Défini le type de réglement.
        /// </summary>
        /// <param name="Type_Reg">Type de réglement.</param>
        public void SetReglementTypeReg(string Type_Reg)
        {
            _Reglement["type_reg"] = Type_Reg.Trim().ToLower();
        }


        /// <summary>
        /// Défini la gestion de la remise à l'aveugle.
        /// </summary>
        /// <param name="RemiseAveugle">Gestion de la remise à l'aveugle.</param>
        public void SetReglementRemiseAveugle(bool RemiseAveugle)
        {
            _Reglement["remiseaveugle"] = RemiseAveugle;
        }


        /// <summary>
        /// Défini le numéro de la monnaie associée au règlement.
        /// </summary>
        /// <param name="No_Monnaies">Numéro de la monnaie.</param>
        public void SetReglementNoMonnaies(object No_Monnaies)
        {
            // "is object" is false only for null, so null clears the currency and any other
            // non-long value raises error 16777378. A boxed int is rejected too.
            if (No_Monnaies is object)
            {
                if ((No_Monnaies is long))
                {
                    // Seul une valeur long est acceptée
                    _Reglement["no_monnaies"] = No_Monnaies;
                }
                else
                {
                    throw new UEG_Exception(16777378, LoadResources.LoadPack.Translate("La valeur de No_Monnaies ne peut être qu'un long ou null"));
                }
            }
            else
            {
              _Reglement["no_monnaies"]=null;
            }

        }
        /// <summary>
        /// Défini la valeur du fla du champ comportementreglement.
        /// </summary>
        /// <param name="ComportementReglement">Comportement reglement.</param>
        public void SetReglementComportementReglement(ComportementReglement ComportementReglement)
        {
            // The whole flag is replaced, so the caller must keep the type bits and the behaviour
            // bits together.
            _Reglement["flag"] = (int)ComportementReglement;
        }
        #endregion Accesseurs Monnaies-Reglementes


        /// <summary>
        /// Retourne si le règlement concerne une monnaies étrangère.
        /// </summary>
        /// <returns>Vrai la monnaies est gérée par la Parités.</returns>
        public bool IsMonnaies()
        {
            return (_Reglement["no_monnaies"] != null);
        }


        /// <summary>
        /// Charge l'objet Metier des Reglements à partir d'un numéro de Reglement.
        /// </summary>
        /// <param name="Contexte">Contexte Metier à utiliser.</param>
        /// <param name="No_Reglement">Numéro du Reglement à charger.</param>
        /// <returns>Objet Metier Reglement.</returns>
        public static MetierReglement LoadFromReglement(ContexteMetier Contexte, string No_Reglement)
        {
            long NoReglement;
            // Text that cannot be parsed gives 0, which loads no_reglement = 0.
            long.TryParse(No_Reglement, out NoReglement);

            MetierReglement Reglement = new MetierReglement();
            Reglement.Load(Contexte,
                new ChampWhere("reglement",
                    string.Format("reglement.no_reglement = {0}", NoReglement)));

            return Reglement;
        }


        /// <summary>
        /// Retourne les types d'erreurs possibles.
        /// </summary>
        /// <returns>Liste des types d'erreurs possibles.</returns>
        public override List<int> ListCheckData()
        {
            // Code 3 means the currency is set but equals 0. Code 4 means any DEPOT_ESPECE bit is
            // set, so that behaviour is always reported by this check.
            List<int> Lst = new List<int>();

            // Vérification du Libellé.
            if (GetReglementLibelle()=="")
                Lst.Add(1);

            // Vérification du type reglement.
            if (GetReglementTypeReg() == "")
                Lst.Add(2);

            // Vérification du Num Monnaies.
            if ((GetReglementNoMonnaies() != null) && ((long)GetReglementNoMonnaies() == 0))
                Lst.Add(3);

            // Vérification du comportement dépôt espèce.
            if ((GetReglementComportementReglement() & ComportementReglement.DEPOT_ESPECE) != 0)
                Lst.Add(4);


            return Lst;
        }


        /// <summary>
        /// Met à jour la remise à l'aveugle des règlements cochés et non cochés.
        /// </summary>
        public static void SetCheckRemiseAveugle(RepGestionBase.ContexteMetier ContexteMetier,
          List<string> No_Checks, List<string> No_NoChecks)
        {
            // Every row from both lists goes into one batch, sent sequentially and BLOQUANT. The
            // numbers are passed as text without being parsed here.
            Instructions Inst = new Instructions();
            foreach (string No_Reglement in No_Checks)
            {
                InsUpdateMagic i = new InsUpdateMagic("reglement", new Field[] { new Field("remiseaveugle", "true") },
                   No_Reglement);
                Inst.Add(i);
            }
            foreach (string No_Reglement in No_NoChecks)
            {
                InsUpdateMagic i = new InsUpdateMagic("reglement", new Field[] { new Field("remiseaveugle", "false") },
                   No_Reglement);
                Inst.Add(i);
            }
            // If both lists are empty, nothing is sent to the replicator.
            if (Inst.Count > 0)
            {
                ContexteMetier.SendToReplicateur(Inst, DalvaFen.Constantes.RepPriorities.HighPriority, DalvaFen.Constantes.JobTypes.Replication, null);
            }
        }


    }
}
