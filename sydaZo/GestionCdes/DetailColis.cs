/*
 * Tracks how many units of one customer order detail sit in a parcel and who prepared them, and
 * turns changes into a replication instruction. Two data snapshots are kept: the origin copy holds
 * the values as loaded and the current copy receives edits. Sauvegarde compares the two and
 * returns an insert for an unnumbered line, an update of only the changed fields, or null.
 * ChangeQty moves quantity between the parcel and the order detail's shipped quantity. UnBug
 * adjusts the quantity and then blocks any later ChangeQty.
 */
using System;

using DalvaFen;
using LoadResources;

namespace sydaZo.GestionCdes
{
    public class DetailColis
    {
        #region Propriétés

        /// <summary>
        /// An empty value means the line has not been stored yet, so Sauvegarde issues an insert.
        /// Only the loading constructor sets it.
        /// </summary>
        string _NoSiColisDet = "";
        public string NoDetailColis { get { return _NoSiColisDet; } }

        Colis _ParentColis = null;
        
        DetailLigneCommandeClient _DetailCdeClient = null;
        public DetailLigneCommandeClient DetailCdeClient { get { return _DetailCdeClient; } }
        public Colis Colis { get { return _ParentColis; } }

        /// <summary>
        /// Only the loading constructor writes the origin snapshot. A line built with the public
        /// constructor keeps the defaults here, and its empty number sends Sauvegarde down the
        /// insert path, which never reads this snapshot.
        /// </summary>
        DetailColisData _OriginData = new DetailColisData();
        DetailColisData _CurrentData = new DetailColisData();

        public InfosReaders.InfosProfil Preparateur { get { return _CurrentData.Preparateur; } set { _CurrentData.Preparateur = value; } }
        public int QteLiv { get { return _CurrentData.QteLiv; } }
        public DateTime DateBeep { get { return _CurrentData.DateBeep; } }

        /// <summary>
        /// UnBug sets this, and from then on every ChangeQty call throws.
        /// </summary>
        bool _DoNotPermitModifyColis = false;

        #endregion

        #region Construteurs

        /// <summary>
        /// Permet de créer un nouveau detail de colis
        /// </summary>
        public DetailColis(Colis Colis, DetailLigneCommandeClient DetailCdeClient)
        {
            _ParentColis = Colis;
            _DetailCdeClient = DetailCdeClient;
        }

        /// <summary>
        /// Utilisé par le colis lors du chargement des detailcolis !
        /// </summary>
        internal DetailColis(Colis Colis, string NoDetailColis, DetailLigneCommandeClient DetailCdeClient, InfosReaders.InfosProfil ProfilPreparateur, int QteLiv)
            : this(Colis, DetailCdeClient)
        {
            _NoSiColisDet = NoDetailColis;

            // Both snapshots start equal, so a freshly loaded line produces no update until
            // something changes.
            _CurrentData.QteLiv = QteLiv;
            _OriginData.QteLiv = QteLiv;

            _CurrentData.Preparateur = ProfilPreparateur;
            _OriginData.Preparateur = ProfilPreparateur;
        }

        #endregion

        #region Méthodes

        public RepGestionBase.Replication.Instruction Sauvegarde()
        {
          // Note: seul Colis doit appeler cette méthode, pour gérer les transactions

            if (_DetailCdeClient == null) throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "DetailCdeClient");
            if (_CurrentData.Preparateur == null) throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "ProfilPreparateur");

            // An unnumbered line becomes an insert carrying the parent parcel, the order detail,
            // the preparer and the quantity.
            if (_NoSiColisDet == "")
            {
                return new RepGestionBase.Replication.InstructionInsert("si_colisdet", new RepGestionBase.Replication.Field("no_si_colis", _ParentColis.NoColis), new RepGestionBase.Replication.Field("no_si_detcdecli", _DetailCdeClient.NoDetail), new RepGestionBase.Replication.Field("no_profil", _CurrentData.Preparateur.NoProfil), new RepGestionBase.Replication.Field("qte_liv", _CurrentData.QteLiv));
            }
            else
            {
                // Construction des champs
                RepGestionBase.Replication.Fields flds = new RepGestionBase.Replication.Fields();
                // Only fields that differ from the loaded values are sent. For example, QteLiv
                // loaded as 3 and now 5 gives a single qte_liv field. If nothing differs, the
                // method returns null and the caller has nothing to replicate. DateBeep is not
                // part of either instruction.
                if (_CurrentData.Preparateur.NoProfil != _OriginData.Preparateur.NoProfil) flds.Add(new RepGestionBase.Replication.Field("no_profil", _CurrentData.Preparateur.NoProfil));
                if (_CurrentData.QteLiv != _OriginData.QteLiv) flds.Add(new RepGestionBase.Replication.Field("qte_liv", _CurrentData.QteLiv));

                if (flds.Count > 0) return new RepGestionBase.Replication.InstructionUpdate("si_colisdet", flds, _NoSiColisDet);
                else return null;
            }
        }

        /// <summary>
        /// Méthode appellé quand un bug est arrivé lors de la sauvegarde 
        /// </summary>
        public void UnBug(int Qte)
        {
            // Adds Qte to the parcel quantity only, with no bound checks and no change to the
            // order detail's shipped quantity, unlike ChangeQty.
            _CurrentData.QteLiv = _CurrentData.QteLiv + Qte;
            _DoNotPermitModifyColis = true;
        }

        /// <summary>
        /// Permet de changer la quantité d'articles du colis : met à jour de même la données de l'articles !
        /// </summary>
        public void ChangeQty(int Qte)
        {
            if (_DoNotPermitModifyColis) throw new Exception(LoadPack.Translate("Vous ne pouvez pas modifier ce colis !"));
            if (_DetailCdeClient == null) throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire au changement du colis n'a pas été renseignée"), "DetailCdeClient");

            // Change la date et l'HD
            Preparateur = _ParentColis.Commande.CurrentProfil;
            
            // Test si il ne va pas se retrouver avec des chiffres négatifs !
            if (_CurrentData.QteLiv + Qte < 0) throw new ArgumentException(LoadPack.Translate("Vous ne pouvez pas retirer plus d'articles du colis qu'il n'y en a déjà !"), "Qte");
            // Qte is signed: a negative value removes units and a positive one adds them. With
            // QteLiv 2, Qte -3 fails the check above. With Qte_restante 4, Qte 5 fails here. The
            // preparer has already been reassigned above, so it stays changed even when one of
            // these checks throws.
            if (Qte > _DetailCdeClient.Qte_restante) throw new ArgumentException(LoadPack.Translate("Vous ne pouvez pas livrer plus d'articles que le client n'en a commandé !"), "Qte");

            // The parcel quantity and the order detail's shipped quantity move by the same amount,
            // which keeps them in step. For example, Qte -1 lowers both by one.
            _CurrentData.QteLiv = _CurrentData.QteLiv + Qte;
            _DetailCdeClient.Qte_exp = _DetailCdeClient.Qte_exp + Qte;
            // Records when the quantity last changed. Until the first change, it holds the class's
            // initial default.
            _CurrentData.DateBeep = DateTime.Now;
        }

        #endregion

        /// <summary>
        /// Holds the mutable values of a line. It is instantiated twice per line so that Sauvegarde
        /// can detect changes.
        /// </summary>
        private class DetailColisData
        {
            public int QteLiv = 0;
            public InfosReaders.InfosProfil Preparateur = null;
            public DateTime DateBeep = new DateTime(2001, 1, 1);
        }
    }
}
