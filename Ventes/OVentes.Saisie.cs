using System;
using DesignProgress;
using GestionBase.ClassWrite;
using DalvaFen;
using LienSGBDM;
using Parametre;
using RepGestionSQL;
using TemplateObjet;

namespace Ventes
{
    public partial class OVentes
    {
        /// <summary>
        /// Lit en tâche de fond ce que Lecture rend (dans le thread du traitement), puis le
        /// passe à Suite dans celui de la fenêtre.
        /// </summary>
        private void _Lire(Func<SQLDirectReader, object> Lecture, Action<object> Suite)
        {
            if (!ActionModification) return;
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
                Reader.RawTraitement += delegate(SQLDirectReader R) { R.ContextReturnData = Lecture(R); };
                Reader.Execute(Source);
                Source.ContextReturnData = Reader.ContextReturnData;
            };
            traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error != null) return;
                Suite(Source.ContextReturnData);
                _FenetreVente.ValeurRecherche = "";
                AfficheDebit(_DebitEncours);
                _FenetreVente.ControlRecherche.Focus();
            };
            traitment.BeginExecute(_FenetreVente.GetForm());
        }

        /// <summary>
        /// Le vendeur No_Vendeur vend la ligne choisie, ou, sans ligne choisie, le débit.
        /// </summary>
        private void ChangeVendeur(string No_Vendeur)
        {
            _Lire(delegate(SQLDirectReader R) { return LVendeur.CreateOnVendeur(No_Vendeur, R); },
                delegate(object Lu)
                {
                    LVendeur Vendeur = (LVendeur)Lu;
                    if (_FenetreVente.ListDetvte.SelectValide())
                        ((TDetVte)_FenetreVente.ListDetvte.GetChampDeReference(_FenetreVente.ListDetvte.Selected)).SetVendeur(Vendeur);
                    else
                        _DebitEncours.SetVendeur(Vendeur);
                });
        }

        /// <summary>
        /// La carte No_Carte devient la carte du débit.
        /// </summary>
        private void ChangeCarte(string No_Carte)
        {
            _Lire(delegate(SQLDirectReader R) { return LCartes.CreateOnCarte(No_Carte, R); }, _ChangeCarte);
        }

        /// <summary>
        /// La carte du client No_Membre devient la carte du débit ; sans carte, le client est celui du débit.
        /// </summary>
        private void ChangeClient(string No_Membre)
        {
            _Lire(delegate(SQLDirectReader R)
                {
                    LMembre Membre = new LMembre();
                    Membre.Traitment = R;
                    Membre.Read("membre.no_membre = CAST(@p0 AS int8)", No_Membre);
                    return new object[] { LCartes.CreateOnMembre(No_Membre, R), Membre };
                },
                delegate(object Lu)
                {
                    _ChangeCarte(((object[])Lu)[0]);
                    if (InfoVente.Membre == null) InfoVente.Membre = (LMembre)((object[])Lu)[1];
                });
        }

        private void _ChangeCarte(object Lu)
        {
            LCartes Cartes = (LCartes)Lu;
            InfoVente.Carte = Cartes.Count > 0 ? Cartes[0] : null;
            InfoVente.Membre = InfoVente.Carte != null ? InfoVente.Carte.Membre : null;
            _DebitEncours.SetCarte(InfoVente.Carte);
            _ListeControleCarte();
        }

        /// <summary>
        /// Le bon No_Bon est rendu en règlement du débit, pour son montant.
        /// </summary>
        private void AddBon(string No_Bon)
        {
            _Lire(delegate(SQLDirectReader R)
                {
                    TBon Bon = TBon.CreateOnBon(No_Bon, R);
                    return new object[] { Bon, TReglement.CreateOnCR(ComportementReglement.BonCadeaux, ComportementReglement.Encaissement, InfoVente.Date_Vte, R) };
                },
                delegate(object Lu)
                {
                    // Un bon déjà rendu (compté par 070 InstMajBon) ne règle pas un second débit
                    if (((TBon)((object[])Lu)[0]).N_Retour > 0)
                    {
                        System.Windows.Forms.MessageBox.Show(_FenetreVente.GetForm(), LoadResources.LoadPack.Translate("Ce bon a déjà été utilisé !"),
                            LoadResources.LoadPack.Translate("Bon"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Sans mode de règlement « bon cadeau » dans la base, le bon n'est pas pris
                    if (!((TReglement)((object[])Lu)[1]).ReadOk())
                    {
                        System.Windows.Forms.MessageBox.Show(_FenetreVente.GetForm(), LoadResources.LoadPack.Translate("Aucun mode de règlement « bon cadeau » n'existe : le bon ne peut pas régler le débit."),
                            LoadResources.LoadPack.Translate("Bon"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                    TModReg ModReg = new TModReg();
                    ModReg.No_LigVte = _DebitEncours.No_Interne;
                    ModReg.SetReglement((TReglement)((object[])Lu)[1]);
                    ModReg.SetBonRetour((TBon)((object[])Lu)[0]);
                    ModReg.Rg = ((TBon)((object[])Lu)[0]).Montant;
                    _DebitEncours.ModRegs.Add(ModReg);
                });
        }

        /// <summary>
        /// Une ligne sans article dans la sous-famille No_Sous_Famille, dont le prix se saisit.
        /// </summary>
        private void AddSousFamille(string No_Sous_Famille)
        {
            _Lire(delegate(SQLDirectReader R)
                {
                    TDetVte DetVte = new TDetVte();
                    DetVte.SetSousFamille(VSous_Famille.CreateToSousFamille(No_Sous_Famille, InfoVente.No_Pays, InfoVente.Date_Vte, R));
                    DetVte.SetTaxes(InfoVente.Date_Vte, InfoVente.No_Magasin, R);
                    return DetVte;
                },
                delegate(object Lu)
                {
                    TDetVte DetVte = (TDetVte)Lu;
                    DetVte.No_LigVte = _DebitEncours.No_Interne;
                    DetVte.SetVendeur(InfoVente.Vendeur);
                    DetVte.Heure = DateTime.Now;
                    DetVte.QT_Vte = 1;
                    _DebitEncours.DetVtes.Add(DetVte);
                });
        }

        /// <summary>
        /// La carte prépayée lue : vendue, elle règle le débit de sa valeur ; sinon le débit la
        /// vend à sa valeur.
        /// </summary>
        private void AddCarteInterne(LectureCodeBarres.QueVeuxTu.RetourCarteInterne Carte)
        {
            _Lire(delegate(SQLDirectReader R)
                {
                    return new object[] { TCP_Carte.CreateCP_Carte(Carte.No_CP_Carte, R), TReglement.CreateOnCR(ComportementReglement.CarteInterne, InfoVente.Date_Vte, R) };
                },
                delegate(object Lu)
                {
                    TCP_Carte CP_Carte = (TCP_Carte)((object[])Lu)[0];
                    if (Carte.Vendue)
                    {
                        TModReg ModReg = new TModReg();
                        ModReg.No_LigVte = _DebitEncours.No_Interne;
                        ModReg.SetReglement((TReglement)((object[])Lu)[1]);
                        ModReg.SetCP_Carte(CP_Carte);
                        ModReg.Rg = Math.Min(Carte.Valeur, _TotalDebit);
                        _DebitEncours.ModRegs.Add(ModReg);
                    }
                    else
                    {
                        TDetVte DetVte = new TDetVte();
                        DetVte.No_LigVte = _DebitEncours.No_Interne;
                        DetVte.Code = Carte.Code;
                        DetVte.SetVendeur(InfoVente.Vendeur);
                        DetVte.Heure = DateTime.Now;
                        DetVte.QT_Vte = 1;
                        DetVte.PV = Carte.Valeur;
                        DetVte.PVT = Carte.Valeur;
                        // Une carte vendue n'est pas taxée
                        DetVte.SetTaxes(new LTaxes());
                        _DebitEncours.DetVtes.Add(DetVte);
                    }
                });
        }

        #region Contrôle de la carte
        /// <summary>
        /// Les lignes du débit qui ouvrent droit à l'avantage de la carte (Carte, magasin
        /// no_magasin) selon les codes et les sous-familles qu'elle retient.
        /// </summary>
        private void Verif_Carte_1_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            _Debit.ListeControleCarte(Source, SGBDM.ListeConnexions, CurrentUser.Params, Carte, no_magasin, InfoVente.Date_Vte);
        }

        private void Verif_Carte_1_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error != null) return;
            if (_Promo != null) _Promo.ValidePromo();
            _CalCulCarte();
        }

        private void Verif_Carte_2_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            _Debit.ListeControleCarte(Source, SGBDM.ListeConnexions, CurrentUser.Params, InfoVente.Carte, InfoVente.No_Magasin, InfoVente.Date_Vte);
        }

        private void Verif_Carte_2_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            Verif_Carte_1_TraitmentComplete(Source, Error, ref ExceptionHandled);
        }
        #endregion
    }
}
