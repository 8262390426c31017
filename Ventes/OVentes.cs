/*
 * Decides which sale lines a customer card applies to, changes a line's quantity under a stock
 * authorization check, turns a search entry into an article, voucher, client, payment, sub-family,
 * seller or multiplier, and sums the tax of the current sale. Card control works in two stages.
 * The parameterless _ListeControleCarte gathers the criterion and sub-family numbers of undecided
 * lines and starts background treatments. The overload takes code, sub-family and gift lists,
 * marks each undecided line Oui or Non and sets its gift amount. A search entry goes from
 * Add(string, Control) through QueVeuxTu.Rechercher to the completion callback, which calls the
 * Add(RetourRecherche) dispatcher, _CodeBarresInexistant or an error hotspot. The card and
 * quantity paths call _Promo.ValidePromo before _CalCulCarte, and that recalculation runs only
 * while ActionModification is set.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Listes;
using DesignProgress;
using ExtractionWindow;
using Filters;
using GestionVte.Lot.GestionPromo;
using GestionBase.ClassWrite;
using GestionBase.Carte;
using GestionVteBis.Cartepaiement;
using Parametre;
using Port;
using logger;
using DalvaFen;
using AvControl;
using ObnoTor;
using quaveZa;
namespace Ventes
{
    public partial class OVentes
    {
        #region Fonctions internes
        /// <summary>
        /// Entry point of card control: with no usable card it cancels the card bonus; with a card
        /// that filters by article it queues background checks; otherwise it revalidates promotions
        /// and recalculates the card directly.
        /// </summary>
        private void _ListeControleCarte()
        {
            // A card counts only when it is present and IsValide accepts it for the sale's store
            // and date; any other case falls to the else branch, which cancels the bonus.
            if (InfoVente.Carte != null && InfoVente.Carte.IsValide(InfoVente.No_Magasin, InfoVente.Date_Vte))
            {
                TTypeCarte type = InfoVente.Carte.TypeCarte;
                string listeCrit = "";

                // Lines are checked one by one when the card type has a filter or is a fidelity
                // card whose advantage depends on the article; the same test is repeated in the
                // overload below.
                if (type.OptionCarte.Filtre || ((type.OptionCarte as TFidelite) != null && (type.OptionCarte as TFidelite).Avantage == Avantage.SelonArticle))
                {
						string querie = "";
						string SqlFilter = "";
                    List<string> listecode = new List<string>();
                    FrontEndFilterComponent Filter = new FrontEndFilterComponent();
                    // The XML filter is loaded only when the card type has Filtre set, so a
                    // SelonArticle fidelity card without a filter keeps the component's default
                    // filter.
                    if (type.OptionCarte.Filtre) Filter.XMLFilter = type.OptionCarte.DonneeFiltre;

                    listeCrit = "";
						  string listSFamille = "";
                    // Builds two comma-prefixed lists from lines that are still undecided and not
                    // in quarantine; lines already marked Oui or Non keep their earlier decision.
                    foreach (TDetVte detvte in _DebitEncours.DetVtes)
							{
								if (detvte.OptionCarte != TDetVte.TOptionCarte.Inconnue || detvte.Quarantaine == TypeQuarantaine.Quarantaine)
								{
									continue;
								}
								// Only real criterion numbers are kept; the empty string and the
								// "%nil%" marker are both skipped.
								if (detvte.No_Critmod != "" && detvte.No_Critmod != "%nil%")
								{
									listeCrit += ", " + detvte.No_Critmod;
								}
								// A line with no article code (null, empty or "%nil%") is checked
								// by its sub-family instead, when one is set.
								if ((detvte.Code == null || detvte.Code == "" || detvte.Code == "%nil%") && detvte.No_Sous_Famille != "%nil%")
								{
									listSFamille += ", " + detvte.No_Sous_Famille;
								}
							}
							if (listeCrit.Length > 0)
							{
								// Drops the leading ", " separator, e.g. ", 12, 15" becomes "12,
								// 15", which is inserted into the IN clause.
								listeCrit = listeCrit.Substring(2);
								querie = string.Format("SELECT co.code FROM code AS co LEFT JOIN critcode AS cc ON(co.no_code = cc.no_code) LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) WHERE cc.no_critmod IN ({0})", listeCrit);
								// The filter component is given the base query, and any SQL
								// condition it returns is appended with AND.
								Filter.FilterQuery(querie);
								SqlFilter = Filter.SQLFilter;
								if (SqlFilter != "")
								{
									querie = querie + " AND " + SqlFilter;
								}
								//Liste de remplissage Carte
								listSA = new Dictionary<string, TypeSA>();			//Code
								listecode = new List<string>();							//No_Code
								// Resets the code and gift lists and stores a clone of the card
								// and the store number in fields before the background treatment
								// starts.
								Carte = (LCarte)InfoVente.Carte.Clone();				//Info Carte
								no_magasin = InfoVente.No_Magasin;						//Numéro de magasin


								// The code check runs through a Traitment tied to the sale window;
								// the Verif_Carte_1 handlers carry on from here.
								Traitment thread = new Traitment();
								thread.TraitmentProc += new Traitment.TraitmentEventHandler(Verif_Carte_1_TraitmentProc);
								thread.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Verif_Carte_1_TraitmentComplete);
								thread.BeginExecute(_FenetreVente.GetForm());
							}
					// This block is independent of the criterion block, so both treatments can be
					// started for the same sale. When both lists are empty, neither starts and
					// this branch calls neither ValidePromo nor _CalCulCarte.
					if (listSFamille.Length > 0)
					{
						listSFamille = listSFamille.Substring(2);
						querie = string.Format("SELECT sf.no_sous_famille FROM sous_famille AS sf WHERE sf.no_sous_famille IN ({0})", listSFamille);
						Filter.FilterQuery(querie);
						SqlFilter = Filter.SQLFilter;
						if (SqlFilter != "")
						{
							querie = querie + " AND " + SqlFilter;
						}
						//Liste de remplissage Carte
						listeSFam = null;

						// Starts the sub-family check with the Verif_Carte_2 handlers after
						// listeSFam has been cleared to null.
						Traitment thread = new Traitment();
						thread.TraitmentProc += new Traitment.TraitmentEventHandler(Verif_Carte_2_TraitmentProc);
						thread.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Verif_Carte_2_TraitmentComplete);
						thread.BeginExecute(_FenetreVente.GetForm());
					}
                }
                else
                {
                    // Without per-article filtering, promotions are validated first and the card
                    // amounts are recalculated afterwards.
                    _Promo.ValidePromo();
                    _CalCulCarte();
                }
            }
            else
            {
                // Reached when there is no card or the card is not valid for this store and date.
                _DebitEncours.AnnuleBonnusCarte();
            }
        }

        //Simple calcul
        private void _ListeControleCarte(List<string> Listecode, List<string> ListeSFam , Dictionary<string, TypeSA> ListeSA)
        {
            // Only undecided, non-quarantined lines are processed. A null Listecode or ListeSFam
            // places no restriction on the matching lines, and when the card type does not filter,
            // each processed line is accepted with no gift data.
            TTypeCarte type = InfoVente.Carte.TypeCarte;

            foreach (TDetVte Det in _DebitEncours.DetVtes)
            {
                if (Det.OptionCarte != TDetVte.TOptionCarte.Inconnue || Det.Quarantaine == TypeQuarantaine.Quarantaine)
                {
                    continue;
                }
                TypeSA Donnee = null;
					 bool ValideCad = true;
                if (type.OptionCarte.Filtre || ((type.OptionCarte as TFidelite) != null && (type.OptionCarte as TFidelite).Avantage == Avantage.SelonArticle))
                {
                    // A line with a code whose article cannot be read is refused unless the card
                    // type's ArtErr option lets it through.
                    if (Det.Code != "" && Det.Code != "%nil%" && !Det.Article.ReadOk())
                    {
                        if (!type.OptionCarte.ArtErr) ValideCad = false;
                    }
                    else if (Det.Code != "" && Det.Code != "%nil%")
                    {
                        // Leading zeros and surrounding spaces are removed before the lookup, e.g.
                        // "000123" becomes "123", so the list entries must be in that form.
                        string code = Det.Code.TrimStart(new Char[] { '0' }).Trim();
								if (Listecode != null)
								{
									if (Listecode.IndexOf(code) < 0)
									{
										ValideCad = false;
									}
								}
								// Gift data is looked up with the same trimmed code; a code
								// missing from ListeSA leaves Donnee null.
								if (ListeSA != null && ListeSA.ContainsKey(code))
								{
									Donnee = ListeSA[code];
								}
							}
							else if (ListeSFam != null)
							{
								// Lines without a code are accepted only when their sub-family
								// number is in ListeSFam.
								if (ListeSFam.IndexOf(Det.No_Sous_Famille) < 0)
								{
									ValideCad = false;
								}
                    }
                }

					 // An accepted line becomes Oui and an excluded line becomes Non, so a later
					 // pass skips it.
					 if (ValideCad)
					 {
						 Det.OptionCarte = TDetVte.TOptionCarte.Oui;
						 if (Donnee != null)
						 {
							 // A type of -1 means the amount comes straight from the gift entry;
							 // any other value is an index into the card type's selectors.
							 if (Donnee.type == -1)
							 {
								 Det.MontantCadeaux = Donnee.Donnee;
								 Det.TypeMC = -1;
							 }
							 else
							 {
								 TSelecteur select = InfoVente.Carte.TypeCarte.Selecteurs[Donnee.type];
								 // Only the Montant_Cumule and Montant_Condition selectors set the
								 // amount and type; for other selector types MontantCadeaux and
								 // TypeMC keep their previous values.
								 switch (select.Type)
								 {
									 case TypeSelecteur.Montant_Cumule:
										 Det.MontantCadeaux = select.Donnee;
										 Det.TypeMC = Donnee.type;
										 break;
									 case TypeSelecteur.Montant_Condition:
										 Det.MontantCadeaux = select.Donnee;
										 Det.TypeMC = Donnee.type;
										 break;
								 }
							 }
						 }
						 else
						 {
							 // An accepted line with no gift entry has its gift amount cleared.
							 Det.TypeMC = -1;
							 Det.MontantCadeaux = 0;
						 }
					 }
					 else
					 {
						 Det.OptionCarte = TDetVte.TOptionCarte.Non;
						 Det.MontantCadeaux = 0;
						 Det.TypeMC = -1;
					 }
				}

				// After every line has been decided, promotions are validated first and the card
				// amounts are recalculated afterwards.
				_Promo.ValidePromo();
				_CalCulCarte();
		}
        /// <summary>
        /// Recalculates the card advantages on the current sale using the card, store, date, RF
        /// payment and configured number of decimals, then refreshes the HTML information.
        /// </summary>
        private void _CalCulCarte()
        {

            // Outside modification mode this does nothing, so neither the card totals nor the
            // display change.
            if (ActionModification)
            {
                _DebitEncours.CalCulCarte(InfoVente.Carte, InfoVente.No_Magasin, InfoVente.Date_Vte, InfoVente.ReglementRF, CurrentUser.Params.Comportement.TailleDecimal);
                InformationHtml();
            }
        }

        private bool _ReturnCalCulBonus()
        {
            // With no current sale there is no bonus to compute, so the answer is false.
            if (_DebitEncours == null) return false;
            return _DebitEncours.ReturnCalCulBonus();
        }
        #endregion

        #region Gestion Global de la variation d'articles
        /// <summary>
        /// Permet de changer le facteur de la ligne de vente.
        /// L'utilisateur devra posséder les droits Multiplicateur de Vente
        /// </summary>
        /// <param name="facteur">
        /// facteur d'incrémentation. Si le facteur correspond à 0 il y a suppression de la ligne par défaut 
        /// Si le facteur correspond a 1 il y a incrémentation de la ligne vente de 1 la quantité actuelle.
        /// Si le facteur correspond a -1 il y a décrémentation de la ligne vente de 1 la quantité actuelle.
        /// </param>
        public void ChangeFactorisation(int facteur)
        {

            // Acts only when a line is selected in the sale grid; otherwise the call does nothing.
            Browse.BrowseClassWrites Bdetvte = _FenetreVente.ListDetvte;
            if (Bdetvte.SelectValide())
            {
                TDetVte det = (TDetVte)Bdetvte.ChampDeReference;

                // Both rights start as the sale multiplier right but are used only when a stock
                // warning sets erreur; with no warning the change is applied without calling
                // VBVerrou.
                IOLicence.CSTRights Right = IOLicence.CSTRights.MULTIPLICATEUR_VENTE;
                IOLicence.CSTRights SubRight = Right;// droit verrou sur le multiplicateur de vente
                int erreur = 0;

                #region Verification de l'avertissement de stock
                // Stock defaults to 1, so a line whose article cannot be read, a line being
                // deleted or an article missing from _DicStock never raises a warning.
                int Stock = 1;
                if (det.Article.ReadOk() && det.MAJ != DalvaFen.OpMaj.Suppression && _DicStock.ContainsKey(det.Article.No_Interne))
                {
                    // Adds the line's current quantity to the stored figure, e.g. a stored -2 plus
                    // a quantity of 2 gives 0, and with a positive facteur that asks for the
                    // sale-without-stock right.
                    Stock = _DicStock[det.Article.No_Interne] + det.QT_Vte;
                }

                if (Stock <= 0 && facteur > 0)
                {
                    Right = IOLicence.CSTRights.Autorisation_VteSansStock;
                    SubRight = IOLicence.CSTRights.Question_VteSansStock;
                    erreur = 150995038;
                }
                #endregion

                // The OK delegate receives the values passed after the delegates (det and facteur)
                // and applies the change; the cancel delegate passes them to _CancelVente.
                if (erreur != 0)
                {
                    RepGestionBase.Utilitaire.MessageLog.MsgLogin Message = new RepGestionBase.Utilitaire.MessageLog.MsgLogin();
                    Message.Caisse = InfoVente.Caisse;
                    Message.CodeMagasin = InfoVente.Code_Magasin;
                    Message.Date = InfoVente.Date_Vte;
                    Message.Nofication = true;
                    // on demande le droit
                    if (!VBVerrou.Autorisation(Right, SubRight, _FenetreVente.GetForm(), Message,
                        delegate(object[] Parametre) // SI OK
                        {
                            // Parametre[0] is the line and Parametre[1] the factor, in the order
                            // they are passed to Autorisation below.
                            _ChangeFactorisation(Parametre[0], Parametre[1]);
                        },
                        delegate(object[] Parametre) // SI ANNULATION
                        {
                            _CancelVente(Parametre);
                        },
                        det, facteur))
                    {
                        // on place le curseur d'erreur dans la zone de recherche.
                        new VCtrlHotSpot(_FenetreVente.ControlRecherche, erreur);
                    }
                }
                else
                {
                    // No warning: the change is applied at once.
                    _ChangeFactorisation(det, facteur);
                }
            }
        }

        private void _ChangeFactorisation(params object[] Parametre)
        {
            TDetVte det = (TDetVte)Parametre[0];
            int facteur = (int)Parametre[1];
            // The factor is assigned to the line quantity, so the line takes the value of facteur.
            det.QT_Vte = facteur;
            // The order matters: lines are updated, the search field is cleared, promotions are
            // validated before the card is recalculated, and only then are the sale and the
            // display refreshed.
            _Action(_DebitEncours.DetVtes);
            _FenetreVente.ValeurRecherche = "";
            _Promo.ValidePromo();
            _CalCulCarte();
            AfficheDebit(_DebitEncours);
            _AddAfficheur(det);
        }
        /// <summary>
        /// Surcharge de la méthode Add pour pouvoir utiliser des Articles avec les named Shortcuts
        /// </summary>
        /// <param name="Recherche">Donnée à rechercher</param>
        /// <param name="control">Control recueillant cette information</param>
        public void Add(string Recherche, System.Windows.Forms.Control control)
        {
            // The search runs through QueVeuxTu; its result arrives later in
            // _Traitment_TraitmentComplete_Add and not on return from this method.
            LectureCodeBarres.QueVeuxTu QueVeuxTu = new LectureCodeBarres.QueVeuxTu(control, _FenetreVente.GetForm(), new DesignProgress.Traitment.TraitmentCompleteEventHandler(_Traitment_TraitmentComplete_Add));


            // on renseigne le numero du magasin
            QueVeuxTu.No_Magasin = InfoVente.No_Magasin;
            // The prepaid card plug parameters are added so that the search can recognise those
            // cards.
            QueVeuxTu.ParamsPlug.AddRange(_CartePrePayee.ReturnParamPlug());
            // on effectue la recherche
            System.Windows.Forms.SendKeys.Flush();
            // SendKeys.Flush, called just before, processes the pending window messages before the
            // search starts.
            QueVeuxTu.Rechercher(Recherche);

            // on appelle la suite avec la fonction défini à l'initiation


        }
        /// <summary>
        /// Fonctions appelée par le control de recherche (key words)
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Error"></param>
        /// <param name="ExceptionHandled"></param>
        private void _Traitment_TraitmentComplete_Add(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Nothing is done here when the search fails; ExceptionHandled is left unchanged.
            if (Error == null) // tout c'est passé comme promis
            {
                LectureCodeBarres.QueVeuxTu QueVeuxTu = (LectureCodeBarres.QueVeuxTu)Source.ContextReturnData;

                // Several matches open the ambiguity window; the chosen entry goes through the
                // same Add dispatcher as a single match.
                if (QueVeuxTu.Informations.Count > 1) // si il a plusieurs articles correspondant à la recherche
                {
                    LectureCodeBarres.Ambiguite frmAmbigus = new LectureCodeBarres.Ambiguite(QueVeuxTu.Informations);
                    frmAmbigus.EventSelect +=
                        delegate(object sender, LectureCodeBarres.EventArgsSelect e)
                        {
                            Add(e.Parametre);
                        }; ;

                    // on ferme la fenetre d'attente
                    Source.CloseProgressWindow();
                    // The waiting window is closed first so the ambiguity list can be shown over
                    // the sale window.
                    frmAmbigus.ShowOwned(_FenetreVente.GetForm()); // on affiche la liste des ambigus
                    _FenetreVente.ValeurRecherche = "";
                }
                else if (QueVeuxTu.Informations.Count == 1) // si il a 1 résultat
                {
                    Add(QueVeuxTu.Informations[0]); // on ajoute l'info
                }
                else // si il n'a pas d'information dessus
                {

                    // With no match, the next step depends on the search action: an action that
                    // shares any bit with the mask 23, or Indeterminer, may fall back to creating
                    // an unknown article; other actions only show an error.
                    if (((int)QueVeuxTu.Action & 23) != 0 || QueVeuxTu.Action == LectureCodeBarres.QueVeuxTu.TAction.Indeterminer)
                    {
                        // on vérifie si le code barre et correspond a un code barre valide
                        if (!LectureCodeBarres.ParamCodeBarres.OptionCodeBarres.VerifeAlpha)
                        {
                            if (TemplateObjet.API.FormatString.IsNumeric(QueVeuxTu.ChampRecherche))
                            {
                                // A numeric entry is first checked as EAN13; when the key is wrong
                                // the error shows the key computed from every digit but the last.
                                if (!TemplateObjet.API.Ean13.VerificationKey(QueVeuxTu.ChampRecherche))
                                {
                                    new VCtrlHotSpot(QueVeuxTu._Control, new UEG_Error(150994960, TemplateObjet.API.Ean13.CalCulKey(QueVeuxTu.ChampRecherche.Substring(0, QueVeuxTu.ChampRecherche.Length - 1)).ToString()));
                                }
                                else
                                {
                                    _CodeBarresInexistant(QueVeuxTu);
                                }
                            }
                            else // sinon
                            {
                                // Without alphanumeric codes enabled, a non-numeric entry is
                                // refused with the upper-cased text.
                                new VCtrlHotSpot(QueVeuxTu._Control, new UEG_Error(150994963, QueVeuxTu.ChampRecherche.ToUpper()));
                            }
                        }
                        else
                        {
                            if (TemplateObjet.API.FormatString.IsNumeric(QueVeuxTu.ChampRecherche))
                            {
                                if (!TemplateObjet.API.Ean13.VerificationKey(QueVeuxTu.ChampRecherche))
                                {
                                    new VCtrlHotSpot(QueVeuxTu._Control, new UEG_Error(150994960, TemplateObjet.API.Ean13.CalCulKey(QueVeuxTu.ChampRecherche.Substring(0, QueVeuxTu.ChampRecherche.Length - 1)).ToString()));
                                }
                                else
                                {
                                    _CodeBarresInexistant(QueVeuxTu);
                                }
                            }
                            else
                            {
                                // With VerifeAlpha set, a non-numeric entry is treated as an
                                // unknown barcode rather than refused.
                                _CodeBarresInexistant(QueVeuxTu);
                            }
                        }
                    }
                    else
                    {
                        // For the other actions a numeric entry with a valid key is still refused,
                        // so no article is created.
                        if (TemplateObjet.API.FormatString.IsNumeric(QueVeuxTu.ChampRecherche))
                        {
                            if (!TemplateObjet.API.Ean13.VerificationKey(QueVeuxTu.ChampRecherche))
                            {
                                new VCtrlHotSpot(QueVeuxTu._Control, new UEG_Error(150994960, TemplateObjet.API.Ean13.CalCulKey(QueVeuxTu.ChampRecherche.Substring(0, QueVeuxTu.ChampRecherche.Length - 1)).ToString()));
                            }
                            else
                            {
                                new VCtrlHotSpot(QueVeuxTu._Control, new UEG_Error(150994963, QueVeuxTu.ChampRecherche.ToUpper()));
                            }
                        }
                        else
                        {
                            new VCtrlHotSpot(QueVeuxTu._Control, new UEG_Error(150994963, QueVeuxTu.ChampRecherche.ToUpper()));
                        }
                    }

                    // Once no match is found, the search field is enabled again and focus returns
                    // to the control that started the search.
                    _FenetreVente.ControlRecherche.Enabled = true;

                    QueVeuxTu._Control.Focus();
                }


            }
        }
        /// <summary>
        /// Fonction appelée lorsque le code barre n'existe pas
        /// </summary>
        /// <param name="queVeuxTu"></param>
        private void _CodeBarresInexistant(LectureCodeBarres.QueVeuxTu queVeuxTu)
        {
            // Un code du codage des cartes de fidélité (29…) qui ne trouve pas de client n'est pas un article : il est refusé
            string Carte = DalvaFen.CodageCodeBar.Carte.Substring(0, DalvaFen.CodageCodeBar.Carte.IndexOf(DalvaFen.CodageCodeBar.BaliseId));
            // The prefix is the part of the card coding before its id marker; a 13-character entry
            // with that prefix is refused and not created as an article.
            if (queVeuxTu.ChampRecherche.Length == 13 && queVeuxTu.ChampRecherche.StartsWith(Carte))
            {
                new VCtrlHotSpot(queVeuxTu._Control, new UEG_Error(150994963, queVeuxTu.ChampRecherche));
                return;
            }
            // si il n'est pas permis de saisir un article inexistant
            if (InfoVente.OptionsVente.RefuserLesArticleInexistant)
            {
                // The store option can forbid unknown articles; then the error is shown on the
                // search field and nothing is added.
                new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994986); // on indique l'erreur
            }
            else
            {
                // on fabrique la fiche manuellement
                LectureCodeBarres.QueVeuxTu.RetourArticle Article = new LectureCodeBarres.QueVeuxTu.RetourArticle();
                // The manual article has no criterion or size ("%nil%") and uses the typed text as
                // its code, keeping the search action.
                Article.TypeInformation = LectureCodeBarres.QueVeuxTu.TypeInformation.Article;
                Article.Action = queVeuxTu.Action;
                Article.No_CritMod = "%nil%";
                Article.No_LibTaille = "%nil%";
                Article.Code = queVeuxTu.ChampRecherche;

                // on appelle la fonction généré
                Add(Article);
            }
        }
        /// <summary>
        /// Méthode privé de discrimination des différentes méthodes de la class.
        /// </summary>
        /// <param name="Params"></param>
        private void Add(LectureCodeBarres.QueVeuxTu.RetourRecherche Params)
        {
            // Sends each kind of search result to the matching sale action; a value not listed
            // here is ignored.
            switch (Params.TypeInformation)
            {
                case LectureCodeBarres.QueVeuxTu.TypeInformation.Article:
                    LectureCodeBarres.QueVeuxTu.RetourArticle Article = (LectureCodeBarres.QueVeuxTu.RetourArticle)Params;
                    // Articles are always added with a quantity of 1 and a 0 argument, whatever
                    // the search returned.
                    AddArticle(Article.No_CritMod, Article.No_LibTaille,Article.Code, Article.Action, 1, 0, Article.Tag, Article.Stock, Article.Quarantaine);
                    break;
                case LectureCodeBarres.QueVeuxTu.TypeInformation.Bon:
                    LectureCodeBarres.QueVeuxTu.RetourBon Bon = (LectureCodeBarres.QueVeuxTu.RetourBon)Params;
                    AddBon(Bon.No_Bon);
                    break;
                case LectureCodeBarres.QueVeuxTu.TypeInformation.CarteInterne:
                    LectureCodeBarres.QueVeuxTu.RetourCarteInterne Carte = (LectureCodeBarres.QueVeuxTu.RetourCarteInterne)Params;
                    AddCarteInterne(Carte);
                    break;
                case LectureCodeBarres.QueVeuxTu.TypeInformation.Client:
                    LectureCodeBarres.QueVeuxTu.RetourClient Client = (LectureCodeBarres.QueVeuxTu.RetourClient)Params;
                    // A member number takes priority; the card number is used only when the member
                    // number is null or empty.
                    if (Client.No_Membre != null && Client.No_Membre != "")
                    {
                        ChangeClient(Client.No_Membre);
                    }
                    else
                    {
                        ChangeCarte(Client.No_Carte);
                    }

                    break;
                case LectureCodeBarres.QueVeuxTu.TypeInformation.Reglement:
                    LectureCodeBarres.QueVeuxTu.RetourReglement Reglement = (LectureCodeBarres.QueVeuxTu.RetourReglement)Params;
                    AddReglement(Reglement.No_Reglement);
                    break;
                case LectureCodeBarres.QueVeuxTu.TypeInformation.Sous_famille:
                    LectureCodeBarres.QueVeuxTu.RetourSousFamille SousFamille = (LectureCodeBarres.QueVeuxTu.RetourSousFamille)Params;
                    AddSousFamille(SousFamille.No_Sous_Famille);
                    break;
                case LectureCodeBarres.QueVeuxTu.TypeInformation.Vendeur:
                    LectureCodeBarres.QueVeuxTu.RetourVendeur Vendeur = (LectureCodeBarres.QueVeuxTu.RetourVendeur)Params;
                    ChangeVendeur(Vendeur.No_Vendeur);
                    break;
                case LectureCodeBarres.QueVeuxTu.TypeInformation.Action:
                    LectureCodeBarres.QueVeuxTu.RetourAction Action = (LectureCodeBarres.QueVeuxTu.RetourAction)Params;
                    // Only the multiplier action is handled; the result is cast to
                    // RetourMultiplicateur and its factor is sent to ChangeFactorisation.
                    switch (Action.Action)
                    {
                        case LectureCodeBarres.QueVeuxTu.TAction.Multiplicateur:
                            LectureCodeBarres.QueVeuxTu.RetourMultiplicateur Facteur = (LectureCodeBarres.QueVeuxTu.RetourMultiplicateur)Params;
                            ChangeFactorisation(Facteur.Facteur);
                            break;
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Returns the total tax of the sale, rounded up by _DeviceSup when the configuration asks
        /// for it.
        /// </summary>
        private decimal _CalCulDetaxe()
        {
            decimal Valeur = 0;
            // Article discounts are recalculated with the card and number of decimals before the
            // lines are summed.
            _DebitEncours.Calcule_Remise_Article(CurrentUser.Params.Comportement.TailleDecimal, InfoVente.Carte);
            foreach (TDetVte Det in _DebitEncours.DetVtes)
            {
                // Quarantined lines do not count toward the tax total.
                if (Det.Quarantaine == TypeQuarantaine.Quarantaine)
                {
                    continue;
                }
                Valeur += Det.Taxe_Reel;
            }

            // on vérifie si les options du fichier de configuration demande d'arrondir la taxe
            if (ParamVente.OptionVente.DetaxeSup)
            {
                // Rounding applies to the total and not to each line; with no counted line the sum
                // passed in is 0.
                Valeur = _DeviceSup(Valeur);
            }

            return Valeur;
        }
    }
}
