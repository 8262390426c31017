/*
 * Moves the settings of one card option between this form's controls and the option object, in
 * both directions. _Affecte copies _OptionCarteSelect into the controls, and Implementation writes
 * the controls back into that same object. Each method then branches on whether the option is a
 * TRemise, a TFidelite or a TPoint. The two list-sizing helpers keep the threshold lists as long
 * as the tier-count fields. Implementation also serialises the option into the card type, stamps
 * the type's internal number on its selectors and relinks stores. It reads _OptionCarteSelect
 * without a null check, so an option must be selected before it runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MelnoBex;
using LienSGBDM.UIs;
using TemplateRecord;
using GestionBase.ClassWrite;
using GestionBase.Carte;
using TemplateObjet;
using RepGestionBase.Replication;
using Listes;
using AvControl;
using ExtractionWindow;
using System.Drawing;

namespace Clients.Carte
{
    public partial class ParamTypeCarteModif : RecordTClassWrite
    {
        /// <summary>
        /// Fills the controls from the selected option: first the fields every option has, then
        /// only the fields of its subtype.
        /// </summary>
        void _Affecte()
        {
            // With no option selected the controls keep whatever they showed before.
            if (_OptionCarteSelect == null)
                return;

            TOptionCarte Option = _OptionCarteSelect;

            avTypeCarte.SelectedItem = Option.ActionCarte;
            // The box is the inverse of EncodageDefaut: checked means the format typed in
            // vEncodage is used. Implementation inverts it back the same way.
            vCheckCodage.Checked = !Option.EncodageDefaut;
            vEncodage.Text = Option.FormatCode;
            vCheckAutoEdite.Checked = Option.AutoEditeEtiq;
            avValidite.SelectedItem = Option.Validite;
            vNumericNbj.ValueInt = Option.NbJour;
            vScriptDate.Text = Option.ScriptDate;
            vMessageFin.Text = Option.MessageFin;
            vCheckFiltre.Checked = Option.Filtre;
            extractComponent1.XMLFilter = Option.DonneeFiltre;
            vCheckSansSolde.Checked = Option.SansSolde;
            vCheckSansRemise.Checked = Option.SansRemise;
            vCheckCadeuxSup.Checked = Option.GenerationBon;
            vCheckArtErr.Checked = Option.ArtErr;
            vCheckAutoChange.Checked = Option.AutoModifValidite;
            // Implementation takes the same lock on controlArrondi1 around its read, so the two
            // transfers of Arrondi never overlap on that object.
            lock (controlArrondi1)
                controlArrondi1.Arrondi = Option.Arrondi;

            // Only one branch runs, so fields of the other subtypes keep their previous values on
            // screen.
            if (Option is TRemise)
            {
                vNumericRemise.Value = (Option as TRemise).PourcentageDefaut;
            }
            else if (Option is TFidelite)
            {
                TFidelite Fidelite = Option as TFidelite;

                avFideliteDeclancheur.SelectedItem = Fidelite.Declancheur;
                vFideliteRepate.Checked = Fidelite.Repeat;
                // The tier count is set before the lists are filled because
                // _Controle_listeFidelite sizes each list from this control. Set later, the lists
                // would be cut or padded to the previous count.
                vFidelitePaliers.ValueInt = Fidelite.NbPalier;
                vCheckCompteur.Checked = Fidelite.CompteurStrict;
                vCheckResetFidelite.Checked = Fidelite.Reset;
                // Each row holds its 1-based rank followed by the threshold, and Implementation
                // reads the value back from data[1].
                ListeFideliteSeuil.Items.Clear();
                for (int i = 0; i < Fidelite.Paliers.Count; i++)
                    ListeFideliteSeuil.Items.Add(new BListViewItem(i + 1, Fidelite.Paliers[i]));
                // Example: with NbPalier 3 and five stored thresholds, rows 4 and 5 are dropped.
                // With one stored threshold, rows 2 and 3 are added holding 0.
                _Controle_listeFidelite(ListeFideliteSeuil);

                vFideliteCadeaux.Checked = Fidelite.Cadeau;
                avFideliteAvantage.SelectedItem = Fidelite.Avantage;
                ListeFideliteCadeaux.Items.Clear();
                for (int i = 0; i < Fidelite.PointCadeaux.Count; i++)
                    ListeFideliteCadeaux.Items.Add(new BListViewItem(i + 1, Fidelite.PointCadeaux[i]));
                _Controle_listeFidelite(ListeFideliteCadeaux);

                // The list is given what _Selecteurs.CloneCadeaux returns, and Implementation
                // later passes the edited list to Objet.Selecteurs.
                TWListeFideliteCadeaux.ClassWrites = _Selecteurs.CloneCadeaux();
                TWListeFideliteCadeaux.GeneListeNonThread();

                ListFidelitePourcentage.Items.Clear();
                for (int i = 0; i < Fidelite.ListPourcentage.Count; i++)
                    ListFidelitePourcentage.Items.Add(new BListViewItem(i + 1, Fidelite.ListPourcentage[i]));
                _Controle_listeFidelite(ListFidelitePourcentage);
                ListFideliteMontant.Items.Clear();
                for (int i = 0; i < Fidelite.ListMontant.Count; i++)
                    ListFideliteMontant.Items.Add(new BListViewItem(i + 1, Fidelite.ListMontant[i]));
                _Controle_listeFidelite(ListFideliteMontant);

                vMessageTicket.Text = Fidelite.MessageTicket;

                TWListeFideliteArticle.ClassWrites = _Selecteurs.CloneArticle();
                TWListeFideliteArticle.GeneListeNonThread();

                // One Cheque flag is shown on two boxes. Only the box that belongs to the current
                // Avantage gets it, and the other is cleared. Implementation reads back only from
                // the box that matches.
                switch (Fidelite.Avantage)
                {
                    case Avantage.Montant:
                        vEnChequeMontant.Checked = Fidelite.Cheque;
                        vEnChequeP100.Checked = false;
                        break;
                    case Avantage.PourcentageTotal:
                    case Avantage.PourcentageDebit:
                        vEnChequeMontant.Checked = false;
                        vEnChequeP100.Checked = Fidelite.Cheque;
                        break;
                    default:
                        vEnChequeMontant.Checked = false;
                        vEnChequeP100.Checked = false;
                        break;
                }
            }
            else if (Option is TPoint)
            {
                TPoint Point = Option as TPoint;

                avPointDeclancheur.SelectedItem = Point.Declancheur;
                vPointRepate.Checked = Point.Repeat;
                vPointPaliers.ValueInt = Point.NbPalier;
                vNCreationCarte.ValueInt = Point.PointDefaut;
                vCheckResetPoint.Checked = Point.Reset;
                vCheckResetPointPoint.Checked = Point.ResetPoint;
                ListePointSeuil.Items.Clear();
                for (int i = 0; i < Point.Paliers.Count; i++)
                    ListePointSeuil.Items.Add(new BListViewItem(i + 1, Point.Paliers[i][0], Point.Paliers[i][1]));
                _Controle_listePoint(ListePointSeuil);

                vPointCadeaux.Checked = Point.Cadeau;
                vPointMontant.Checked = Point.Montant;
                vPointPourcentage.Checked = Point.Pourcentage;
                // Both boxes show the same Cheque flag. Implementation joins them with OR, so
                // checking either one sets it.
                vEnChequeCadeaux.Checked = Point.Cheque;
                vEnChequeCadeauxP.Checked = Point.Cheque;

                TWListePointCadeaux.ClassWrites = _Selecteurs.CloneCadeaux();
                TWListePointCadeaux.GeneListeNonThread();

                ListPointMontant.Items.Clear();
                for (int i = 0; i < Point.ListMontant.Count; i++)
                    ListPointMontant.Items.Add(new BListViewItem(Point.ListMontant[i][0], Point.ListMontant[i][1]));
                ListPointPourcentage.Items.Clear();
                for (int i = 0; i < Point.ListPourcentage.Count; i++)
                    ListPointPourcentage.Items.Add(new BListViewItem(Point.ListPourcentage[i][0], Point.ListPourcentage[i][1]));
            }
        }

        /// <summary>
        /// Trims rows from the end, or appends rows numbered Count + 1 with a zero value, until the
        /// list length equals vFidelitePaliers. An equal length leaves the list untouched, and a
        /// count of 0 empties it.
        /// </summary>
        void _Controle_listeFidelite(BListView liste)
        {
            if (liste.Items.Count > vFidelitePaliers.ValueInt)
            {
                while (liste.Items.Count > vFidelitePaliers.ValueInt)
                {
                    liste.Items.RemoveAt(liste.Items.Count - 1);
                }
            }
            else if (liste.Items.Count < vFidelitePaliers.ValueInt)
            {
                while (liste.Items.Count < vFidelitePaliers.ValueInt)
                {
                    liste.Items.Add(new BListViewItem(liste.Items.Count + 1, 0));
                }
            }
        }

        /// <summary>
        /// Same sizing as _Controle_listeFidelite but driven by vPointPaliers. Added rows carry two
        /// zero values to match the pair layout of point thresholds.
        /// </summary>
        void _Controle_listePoint(BListView liste)
        {
            if (liste.Items.Count > vPointPaliers.ValueInt)
            {
                while (liste.Items.Count > vPointPaliers.ValueInt)
                {
                    liste.Items.RemoveAt(liste.Items.Count - 1);
                }
            }
            else if (liste.Items.Count < vPointPaliers.ValueInt)
            {
                while (liste.Items.Count < vPointPaliers.ValueInt)
                {
                    liste.Items.Add(new BListViewItem(liste.Items.Count + 1, 0, 0));
                }
            }
        }

        /// <summary>
        /// Writes the controls back into the option held in _OptionCarteSelect, changing that
        /// object in place. It then updates the card type's label, serialised options, selectors
        /// and store links.
        /// </summary>
        protected override void Implementation(TClassWrite TModule)
        {
            // A module that is not a TTypeCarte makes this cast throw InvalidCastException.
            TTypeCarte Objet = (TTypeCarte)TModule;

            TOptionCarte Option = _OptionCarteSelect;

            Option.ActionCarte = (TypeCarte)avTypeCarte.SelectedItem;
            Option.EncodageDefaut = !vCheckCodage.Checked;
            Option.FormatCode = vEncodage.Text;
            Option.AutoEditeEtiq = vCheckAutoEdite.Checked;
            Option.Validite = (Validite)avValidite.SelectedItem;
            Option.NbJour = vNumericNbj.ValueInt;
            Option.ScriptDate = vScriptDate.Text;
            Option.MessageFin = vMessageFin.Text;
            Option.Filtre = vCheckFiltre.Checked;
            Option.DonneeFiltre = extractComponent1.XMLFilter;
            Option.SansSolde = vCheckSansSolde.Checked;
            Option.SansRemise = vCheckSansRemise.Checked;
            Option.GenerationBon = vCheckCadeuxSup.Checked;
            Option.ArtErr = vCheckArtErr.Checked;
            Option.AutoModifValidite = vCheckAutoChange.Checked;
            lock (controlArrondi1)
                Option.Arrondi = controlArrondi1.Arrondi;

            if (Option is TRemise)
            {
                (Option as TRemise).PourcentageDefaut = vNumericRemise.Value;
            }
            else if (Option is TFidelite)
            {
                TFidelite Fidelite = Option as TFidelite;

                Fidelite.Declancheur = (Declancheur)avFideliteDeclancheur.SelectedItem;
                Fidelite.Repeat = vFideliteRepate.Checked;
                Fidelite.NbPalier = vFidelitePaliers.ValueInt;
                Fidelite.CompteurStrict = vCheckCompteur.Checked;
                Fidelite.Reset = vCheckResetFidelite.Checked;
                // Each list is cleared and rebuilt from the rows in their current order.
                // Convert.ToDecimal turns a null cell into 0 and throws FormatException on text
                // that is not a number.
                Fidelite.Paliers.Clear();
                for (int i = 0; i < ListeFideliteSeuil.Items.Count; i++)
                    Fidelite.Paliers.Add(Convert.ToDecimal(ListeFideliteSeuil.Items[i].data[1].donnee));

                Fidelite.Cadeau = vFideliteCadeaux.Checked;
                Fidelite.Avantage = (Avantage)avFideliteAvantage.SelectedItem;
                Fidelite.PointCadeaux.Clear();
                for (int i = 0; i < ListeFideliteCadeaux.Items.Count; i++)
                    Fidelite.PointCadeaux.Add(Convert.ToDecimal(ListeFideliteCadeaux.Items[i].data[1].donnee));

                Fidelite.ListPourcentage.Clear();
                for (int i = 0; i < ListFidelitePourcentage.Items.Count; i++)
                    Fidelite.ListPourcentage.Add(Convert.ToDecimal(ListFidelitePourcentage.Items[i].data[1].donnee));
                Fidelite.ListMontant.Clear();
                for (int i = 0; i < ListFideliteMontant.Items.Count; i++)
                    Fidelite.ListMontant.Add(Convert.ToDecimal(ListFideliteMontant.Items[i].data[1].donnee));

                Fidelite.MessageTicket = vMessageTicket.Text;

                // The two edited selector lists become the card type's gift and item selectors.
                Objet.Selecteurs.Implementation(TWListeFideliteCadeaux.ClassWrites,
                                                        TWListeFideliteArticle.ClassWrites);

                // Cheque comes from the box that matches the chosen Avantage. Any other Avantage
                // stores false, whatever either box shows.
                switch (Fidelite.Avantage)
                {
                    case Avantage.Montant:
                        Fidelite.Cheque = vEnChequeMontant.Checked;
                        break;
                    case Avantage.PourcentageTotal:
                    case Avantage.PourcentageDebit:
                        Fidelite.Cheque = vEnChequeP100.Checked;
                        break;
                    default:
                        Fidelite.Cheque = false;
                        break;
                }
            }
            else if (Option is TPoint)
            {
                TPoint Point = Option as TPoint;

                Point.Declancheur = (Declancheur)avPointDeclancheur.SelectedItem;
                Point.Repeat = vPointRepate.Checked;
                Point.NbPalier = vPointPaliers.ValueInt;
                Point.PointDefaut = vNCreationCarte.ValueInt;
                Point.Reset = vCheckResetPoint.Checked;
                Point.ResetPoint = vCheckResetPointPoint.Checked;

                Point.Paliers.Clear();
                for (int i = 0; i < ListePointSeuil.Items.Count; i++)
                {
                    // Each threshold row becomes a two-item list, in the same order _Affecte reads
                    // it back with [0] and [1].
                    List<decimal> Paliers = new List<decimal>();
                    Paliers.Add(Convert.ToDecimal(ListePointSeuil.Items[i].data[1].donnee));
                    Paliers.Add(Convert.ToDecimal(ListePointSeuil.Items[i].data[2].donnee));
                    Point.Paliers.Add(Paliers);
                }
                Point.Cadeau = vPointCadeaux.Checked;
                Point.Montant = vPointMontant.Checked;
                Point.Pourcentage = vPointPourcentage.Checked;
                // Either box being checked is enough to set Cheque.
                Point.Cheque = vEnChequeCadeaux.Checked || vEnChequeCadeauxP.Checked;
                Point.ListMontant.Clear();
                for (int i = 0; i < ListPointMontant.Items.Count; i++)
                {
                    List<decimal> Montants = new List<decimal>();
                    // These rows have no rank, so the pair is read from data[0] and data[1] rather
                    // than from data[1] and data[2].
                    Montants.Add(Convert.ToDecimal(ListPointMontant.Items[i].data[0].donnee));
                    Montants.Add(Convert.ToDecimal(ListPointMontant.Items[i].data[1].donnee));
                    Point.ListMontant.Add(Montants);
                }
                Point.ListPourcentage.Clear();
                for (int i = 0; i < ListPointPourcentage.Items.Count; i++)
                {
                    List<decimal> Montants = new List<decimal>();
                    Montants.Add(Convert.ToDecimal(ListPointPourcentage.Items[i].data[0].donnee));
                    Montants.Add(Convert.ToDecimal(ListPointPourcentage.Items[i].data[1].donnee));
                    Point.ListPourcentage.Add(Montants);
                }
                // Points only carry a gift selector list, so no item list is passed here.
                Objet.Selecteurs.Implementation(TWListePointCadeaux.ClassWrites);
            }

            Objet.Libelle = vLibelle.Text;
            // Serialises the option only after every field above has been written. Anything
            // assigned to Option after this line would not be saved. A type without options yet
            // (a new one) gets them even unchanged.
            string Xml = new SerialiseurOption(Option).ToXml();
            if (Xml != _ParamObjectCharge || string.IsNullOrEmpty(Objet.ParamObject)) Objet.ParamObject = Xml;

            // This runs after the selector lists were replaced, so newly added selectors get this
            // card type's internal number too.
            string No_TypeCarte = Objet.No_Interne;
            foreach (TSelecteur Select in Objet.Selecteurs)
            {
                Select.No_TypeCarte = No_TypeCarte;
            }

            // Store links are rebuilt from scratch when the chosen stores are not the linked ones.
            // If no store is selected, the card type is left linked to no store.
            List<string> Magasins = avMultiMagasin.GetListMags();
            // Order is ignored in this comparison. Example: chosen stores {A, B} and linked {B, A}
            // give equal counts, and each link is found in the chosen list, so nothing is rebuilt.
            bool MemesMagasins = Magasins.Count == Objet.CarteMagasins.Count;
            foreach (TCarteMagasin Lien in Objet.CarteMagasins)
                MemesMagasins &= Magasins.Contains(Lien.No_Magasin);
            // This return ends the method. Every earlier step has already been written, so only
            // the store relinking is skipped.
            if (MemesMagasins) return;
            Objet.CarteMagasins.Clear();
            foreach (string No_Magasin in Magasins)
            {
                TCarteMagasin carteMagasin = new TCarteMagasin();
                carteMagasin.No_Magasin = No_Magasin;
                carteMagasin.No_TypeCarte = No_TypeCarte;
                Objet.CarteMagasins.Add(carteMagasin);
            }
        }

        /// <summary>
        /// Hands the reference and quarantine value to GestionBase.Delete.TypeCarte and returns the
        /// Instruction it gives back to the caller.
        /// </summary>
        protected override Instruction InstructionDelete(string reference, string Quarantaine)
        {
            return GestionBase.Delete.TypeCarte(reference, Quarantaine);
        }
    }
}
