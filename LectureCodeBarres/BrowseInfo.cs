/*
 * Fills the rows of a result list for barcode and code searches. The constructor registers a
 * per-row handler that receives the source list, one RetourRecherche and the row being built. The
 * handler keeps the source object in a slot after the last visible column and puts the result type
 * in column 0. It then writes a type-specific description in column 1, using the current user's
 * settings for the article levels, decimals and name formats.
 */
using System;
using System.Collections.Generic;
using static LectureCodeBarres.QueVeuxTu;
using Listes;
using TemplateObjet.ParamsControl;

namespace LectureCodeBarres
{
    public class BrowseInfo : BrowseMem<RetourRecherche>
    {

        public BrowseInfo()
        {
            // Without this subscription the rows would be created with no type, no text and no
            // stored source object.
            this.AppelLigneParLigne += new TAppelLigneParLigne(BrowseInfo_AppelLigneParLigne);
        }


        private void BrowseInfo_AppelLigneParLigne(List<RetourRecherche> Liste, RetourRecherche DonneeDansListe, BListViewItem Ligne)
        {
            TypeInformation t = DonneeDansListe.TypeInformation;
            // The index equals the column count, one past the last visible column index, so the
            // source object rides along with the row without being shown.
            Ligne.data[this.Columns.Count].donnee = DonneeDansListe;
            // Column 0 receives the type wrapped in a one-element object array, not the bare enum
            // value.
            Ligne.data[0].donnee = new object[] {t};
            // The casts below rely on TypeInformation matching the runtime class; a mismatch
            // throws InvalidCastException. A type with no case here leaves column 1 unset.
            switch (t)
            {
                case TypeInformation.Article:
                    RetourArticle a = (RetourArticle)DonneeDansListe;
                    string txt = "";
                    // Pieces are appended in a fixed order: model code, label in parentheses with
                    // no space before it, the four levels, criterion label in parentheses, and
                    // size in brackets. For example, code A1, label Shirt, Niveau1 Red and size m
                    // give A1(Shirt) Red [M], before any change Style makes.
                    txt = TemplateObjet.API.FormatString.Style(a.Code_Modele);
                    if (a.LibelleModele != "")
                        txt += string.Format("({0})", TemplateObjet.API.FormatString.Style(a.LibelleModele));
                    // A level is shown only when the user's setting for it is not Jamais and the
                    // article has a non-empty value for it.
                    if (Parametre.CurrentUser.Params.Comportement.UNiveau1 != (int)PreParamsComportement.TypeUtilisation.Jamais && a.Niveau1 != "")
                        txt += " " + TemplateObjet.API.FormatString.Style(a.Niveau1);
                    if (Parametre.CurrentUser.Params.Comportement.UNiveau2 != (int)PreParamsComportement.TypeUtilisation.Jamais && a.Niveau2 != "")
                        txt += " " + TemplateObjet.API.FormatString.Style(a.Niveau2);
                    if (Parametre.CurrentUser.Params.Comportement.UNiveau3 != (int)PreParamsComportement.TypeUtilisation.Jamais && a.Niveau3 != "")
                        txt += " " + TemplateObjet.API.FormatString.Style(a.Niveau3);
                    if (Parametre.CurrentUser.Params.Comportement.UNiveau4 != (int)PreParamsComportement.TypeUtilisation.Jamais && a.Niveau4 != "")
                        txt += " " + TemplateObjet.API.FormatString.Style(a.Niveau4);
                    if (a.LibelleCrit != "")
                        txt += string.Format(" ({0})", TemplateObjet.API.FormatString.Style(a.LibelleCrit));
                    if (a.LibelleTaille != "")
                        txt += string.Format(" [{0}]", a.LibelleTaille.ToUpper());
                    Ligne.data[1].donnee = txt;
                    break;
                case TypeInformation.Reglement:
                    RetourReglement r= (RetourReglement)DonneeDansListe;
                    Ligne.data[1].donnee = TemplateObjet.API.FormatString.Style(r.Libelle);
                    break;
                case TypeInformation.Sous_famille:
                    RetourSousFamille f = (RetourSousFamille)DonneeDansListe;
                    Ligne.data[1].donnee = DalvaFen.ProcedureFormatage.PSousFamille(Parametre.CurrentUser.Params, f.Code_RFS, f.Libelle);
                    break;
                case TypeInformation.Vendeur:
                    RetourVendeur v = (RetourVendeur)DonneeDansListe;
                    Ligne.data[1].donnee = DalvaFen.ProcedureFormatage.NomVendeur(Parametre.CurrentUser.Params, Convert.ToString(v.Code_Vendeur), v.Nom, v.Premon);
                    break;
                case TypeInformation.Bon:
                    RetourBon b = (RetourBon)DonneeDansListe;
                    // CurrentInfo is read-only, so a clone is made before the currency symbol,
                    // separator and decimals are changed.
                    System.Globalization.NumberFormatInfo cInfoBon = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.CurrentInfo.Clone();
                    cInfoBon.CurrencySymbol = b.Symbole.Trim();
                    // With an empty group separator and TailleDecimal of 2, an amount of 1234.5
                    // prints as 1234 followed by the decimal separator and 50, with the symbol
                    // placed by the culture's currency pattern.
                    cInfoBon.CurrencyGroupSeparator = "";
                    cInfoBon.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
                    // The {2:D} specifier prints the validity date in the culture's long date
                    // pattern.
                    Ligne.data[1].donnee = string.Format(cInfoBon, "{0} d'un montant de {1:c} valable jusqu'au {2:D}", TemplateObjet.EnumDescription.ReturnDescription(b.Type_Bon), b.Montant, b.Date_Validite);
                    break;
                case TypeInformation.CarteInterne:
                    RetourCarteInterne c = (RetourCarteInterne)DonneeDansListe;
                    System.Globalization.NumberFormatInfo cInfoCarte = (System.Globalization.NumberFormatInfo)System.Globalization.NumberFormatInfo.CurrentInfo.Clone();
                    cInfoCarte.CurrencySymbol = c.SymboleMonataire.Trim();
                    cInfoCarte.CurrencyGroupSeparator = "";
                    cInfoCarte.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
                    Ligne.data[1].donnee = string.Format(cInfoCarte, "Carte pré-payée d'une valeur de {0:c} valable jusqu'au {1:D}", c.Valeur, c.Date_Validite);
                    break;
                case TypeInformation.Client:
                    RetourClient cl = (RetourClient)DonneeDansListe;
                    // A client with no card number shows name and city. A card with no member
                    // number shows only the card line. Otherwise both are shown. The card line
                    // prints Code, not No_Carte.
                    if (cl.No_Carte == null || cl.No_Carte == "")
                        Ligne.data[1].donnee = string.Format("{0} ({1})", DalvaFen.ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, cl.Nom, cl.Premon), cl.Ville);
                    else if (cl.No_Membre == null || cl.No_Membre == "")
                        Ligne.data[1].donnee = string.Format("Carte : {0}", cl.Code);
                    else
                        Ligne.data[1].donnee = string.Format("{0} ({1}) Carte : {2}", DalvaFen.ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, cl.Nom, cl.Premon), cl.Ville, cl.Code);
                    break;
            }
        }
    }

}
