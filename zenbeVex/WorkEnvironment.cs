/*
 * Holds the working data for one criterion of a transfer: its model, the criterion, the size grid,
 * the tax lists per country of the known shops, and the articles grouped by shop.
 * SetupForNoCritmod loads these through a single reader callback, and IsSanitized reports whether
 * that load found a usable criterion. Afterwards the instance serves lookups by shop and size.
 * AssumeExistsArticleR creates receiving articles on demand, and StockAdjust moves quantities
 * between shops. All of these work on the same in-memory dictionary of articles per shop.
 */
using System;
using System.Collections.Generic;

using InfosReaders;
using RepGestionSQL;
using GestionBase.ClassWrite;
using TemplateObjet;

namespace zenbeVex
{
    public class WorkEnvironment
    {
        /// <summary>
        /// Set by the load callback; Grille_Taille stays null when the criterion is not found.
        /// </summary>
        public SModele Modele;
        public SCritMod CritMod;
        public TGrille_Taille Grille_Taille;

        private InfosMagasins _Magasins = null;

        /// <summary>
        /// Shop number to its articles, both loaded ones and those created by AssumeExistsArticleR.
        /// </summary>
        private Dictionary<String, List<InfosArticle>> _Dico_NoMag_Articles = new Dictionary<string, List<InfosArticle>>();
        /// <summary>
        /// Country number to the tax list of the model's tax group at the transfer date.
        /// </summary>
        private Dictionary<String, LTaxes> _Dico_NoPays_Taxes = new Dictionary<string, LTaxes>();

        public readonly ManageTransfert ManageTransfert;

        public WorkEnvironment(InfosMagasins magasins, ManageTransfert manageTransfert)
        {
            ManageTransfert = manageTransfert;
            AssumeMagasins(magasins);
        }

        public InfosMagasins Magasins
        {
            get
            {
                return _Magasins;
            }
        }

        /// <summary>
        /// False until a load finds the criterion, because the callback stops before the size grid
        /// when it is missing.
        /// </summary>
        public bool IsSanitized
        {
            get
            {
                return Modele != null && CritMod != null && Grille_Taille != null;
            }
        }

        public static WorkEnvironment CreateForNoCritmod(ProgressTraitment loadTraitment, ISqlConnectionsPool sqlPool, InfosMagasins Magasins,
            ManageTransfert manageTransfert, String noCritmod)
        {
            WorkEnvironment environment = new WorkEnvironment(Magasins, manageTransfert);
            environment.SetupForNoCritmod(loadTraitment, sqlPool, noCritmod);
            return environment;
        }

        public void SetupForNoCritmod(ProgressTraitment loadTraitment, ISqlConnectionsPool sqlPool, String noCritmod)
        {
            SQLDirectReader Query = new SQLDirectReader(sqlPool);
            // The criterion number reaches readmodele_RawTraitement through ContextData.
            Query.ContextData = noCritmod;
            Query.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readmodele_RawTraitement);
            Query.Execute(loadTraitment);
        }

        private void readmodele_RawTraitement(SQLDirectReader Reader)
        {
            this.Modele = SModele.CreateModeleOnCritmod((String) Reader.ContextData, Reader);
            Reader.CancelCheck();
            this.CritMod = Modele.CritMods.RetClassWrite((String) Reader.ContextData);
            Reader.CancelCheck();

            // An empty No_Interne is treated as not found, leaving CritMod null and the rest
            // unloaded.
            if (CritMod.No_Interne == "")
                CritMod = null;

            if (CritMod == null)
                return;

            Reader.CancelCheck();
            Grille_Taille = TGrille_Taille.CreateGrille_Taille(Modele.No_Grille_Taille, Reader);
            Reader.CancelCheck();

            _Dico_NoPays_Taxes = new Dictionary<string, LTaxes>();
            // Each country from GetPays gets the model's tax group, taken at the transfer date.
            foreach (InfosPays pays in _Magasins.GetPays())
                _Dico_NoPays_Taxes.Add(pays.NoPays, LGroupe_Taxe.CreateOnGroupe_Taxe(Modele.No_Groupe_Taxe, pays.NoPays, ManageTransfert.DateTransfert, Reader).Taxes);

            InfosArticle[] articles = InfosArticle.CreateFromBase(Reader, Reader.SQLConnection, CritMod, Magasins, _Dico_NoPays_Taxes.Values, Grille_Taille);
            foreach (InfosArticle article in articles)
            {
                // Articles are appended to each shop's list without clearing the dictionary first.
                if (!_Dico_NoMag_Articles.ContainsKey(article.Magasin.NoMagasin))
                    _Dico_NoMag_Articles.Add(article.Magasin.NoMagasin, new List<InfosArticle>());
                _Dico_NoMag_Articles[article.Magasin.NoMagasin].Add(article);
            }
        }

        public void AssumeMagasins(InfosMagasins Magasins)
        {
            this._Magasins = Magasins;
        }

        public InfosMagasin GetMagasin(String NoMagasin)
        {
            return _Magasins.GetByNo(NoMagasin);
        }

        public bool IsThereDepot()
        {
            foreach (InfosMagasin magasin in _Magasins)
                if (magasin.IsDepot)
                    return true;
            return false;
        }

        public List<InfosArticle> GetArticlesForMagasin(String NoMagasin)
        {
            if (_Dico_NoMag_Articles.ContainsKey(NoMagasin))
                return _Dico_NoMag_Articles[NoMagasin];
            else
                return new List<InfosArticle>();
        }

        /// <summary>
        /// Linear scan matching the size's No_Interne; returns null when the shop has no article of
        /// that size.
        /// </summary>
        public InfosArticle GetArticleForMagasinAndTaille(String NoMagasin, String NoTaille)
        {
            if(_Dico_NoMag_Articles.ContainsKey(NoMagasin))
            {
                foreach (InfosArticle article in GetArticlesForMagasin(NoMagasin))
                    if (article.Taille.No_Interne == NoTaille)
                        return article;
            }
            return null;
        }

        /// <summary>
        /// Returns the receiving article if present. Otherwise it builds one from the emitting
        /// article, with an empty No_Article, the receiving shop and that shop's country taxes, and
        /// registers it so later lookups find it. Returns null when both articles are null.
        /// </summary>
        public InfosArticle AssumeExistsArticleR(InfosArticle articleR, InfosArticle articleE, InfosMagasin magasinR)
        {
            if (articleR != null)
                return articleR;
            else if (articleE == null)
                return null;
            else
            {
                InfosArticle nouvelArticle = new InfosArticle();
                nouvelArticle.Critmod = articleE.Critmod;
                nouvelArticle.Magasin = magasinR;
                nouvelArticle.No_Article = "";
                nouvelArticle.Taille = articleE.Taille;

                if (_Dico_NoPays_Taxes.ContainsKey(magasinR.Pays.NoPays))
                    nouvelArticle.Taxes = _Dico_NoPays_Taxes[magasinR.Pays.NoPays];
                else
                    nouvelArticle.Taxes = new LTaxes();

                RepGestionBase.Utilitaire.OptionTra.InfoOptionTra optionTra = ManageTransfert._OptionTra.ReturnInfo(articleE.Magasin.NoMagasin, nouvelArticle.Magasin.NoMagasin);
                // Prices are copied only when the option for this shop pair enables it, with PA
                // scaled by CoefPA, e.g. 10 with 1.5 gives 15; otherwise prices keep their
                // defaults.
                if (optionTra.UseChgPrix)
                {
                    nouvelArticle.PA = articleE.PA * ManageTransfert.CoefPA;
                    nouvelArticle.PAHC = articleE.PAHC;
                    nouvelArticle.PV = articleE.PV;
                }

                if (!_Dico_NoMag_Articles.ContainsKey(magasinR.NoMagasin))
                    _Dico_NoMag_Articles.Add(magasinR.NoMagasin, new List<InfosArticle>());
                _Dico_NoMag_Articles[magasinR.NoMagasin].Add(nouvelArticle);

                return nouvelArticle;
            }
        }

        /// <summary>
        /// Moves each detail's quantity from the emitting shop's article to the receiving shop's
        /// article of the same size. Both articles must exist, or the null lookup throws.
        /// </summary>
        public void StockAdjust(ManageTransfertLigne ligne)
        {
            foreach (ManageTransfertDetail detail in ligne)
            {
                GetArticleForMagasinAndTaille(ligne.NoMagasinE, detail.NoLibTaille).QteEnStock -= detail.QteATransferer;
                GetArticleForMagasinAndTaille(ligne.NoMagasinR, detail.NoLibTaille).QteEnStock += detail.QteATransferer;
            }
        }
    }
}
