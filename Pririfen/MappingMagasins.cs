/*
 * Edits a list of partner-code-to-store pairs in a fixed 440×95 panel. A list box sits on the
 * left; on the right are a 5-character code box, a store lookup and Add and Remove buttons. The
 * private _Mapping list holds the pairs. The Mapping property hands out and takes copies, and its
 * setter rebuilds the list box, so each row's index matches its entry's index in the list. Both
 * buttons read Mapping, change that copy and assign it back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using piu_Pririfen;

namespace Pririfen
{
    /// <summary>
    /// Correspondance des magasins du partenaire et des nôtres (CronArgsPririfen.MapMagasin), que
    /// les trois tâches Pririfen (046) partagent : la liste « code partenaire ↔ magasin », le code
    /// (5 caractères, dans les noms des fichiers) et le magasin à ajouter, le choix à retirer.
    /// </summary>
    public class MappingMagasins : VUserControl
    {
        private ListBox listBoxMapping;
        private VTextBox vTextBoxCode;
        private AvTextBox.AvRechFile avMagasin;
        private List<CronArgsPririfen.MapMagasin> _Mapping = new List<CronArgsPririfen.MapMagasin>();

        public MappingMagasins()
        {
            listBoxMapping = new ListBox();
            listBoxMapping.Name = "listBoxMapping";
            // The right column at x 256 stacks the code box (top 0), the store lookup (25), Add
            // (51) and Remove (76).
            listBoxMapping.SetBounds(0, 0, 250, 95);
            Controls.Add(listBoxMapping);
            vTextBoxCode = new VTextBox();
            vTextBoxCode.Name = "vTextBoxCode";
            vTextBoxCode.MaxLength = 5;
            vTextBoxCode.SetBounds(256, 0, 60, 20);
            Controls.Add(vTextBoxCode);
            avMagasin = new AvTextBox.AvRechFile();
            avMagasin.Name = "avMagasin";
            avMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            avMagasin.SetBounds(256, 25, 180, 21);
            Controls.Add(avMagasin);
            AddBouton("vButtonAjouter", "Ajouter", 51).Click += new EventHandler(vButtonAjouter_Click);
            AddBouton("vButtonSupprimer", "Supprimer", 76).Click += new EventHandler(vButtonSupprimer_Click);
            Size = new System.Drawing.Size(440, 95);
        }

        private VButton AddBouton(string Nom, string Libelle, int Haut)
        {
            VButton Bouton = new VButton();
            Bouton.Name = Nom;
            Bouton.Text = LoadPack.Translate(Libelle);
            Bouton.SetBounds(256, Haut, 80, 22);
            Controls.Add(Bouton);
            return Bouton;
        }

        /// <summary>Les correspondances saisies</summary>
        public List<CronArgsPririfen.MapMagasin> Mapping
        {
            // Callers get a copy: changes they make reach neither _Mapping nor the list box until
            // they are assigned back.
            get { return new List<CronArgsPririfen.MapMagasin>(_Mapping); }
            set
            {
                // The incoming list is copied, so later changes to the caller's list are not seen.
                // A null value throws from the List constructor.
                _Mapping = new List<CronArgsPririfen.MapMagasin>(value);
                listBoxMapping.Items.Clear();
                foreach (CronArgsPririfen.MapMagasin Mapp in _Mapping)
                {
                    InfosReaders.InfosMagasin Magasin = LienSGBDM.SGBDM.Magasins.GetByNo(Mapp.No_Magasin);
                    // Each row reads "code ↔ store label". When the store is not found or has no
                    // label, its number is shown instead, as in "AB123 ↔ 004".
                    listBoxMapping.Items.Add(Mapp.Mapping + " ↔ " + (Magasin != null && Magasin.Libelle != null ? Magasin.Libelle : Mapp.No_Magasin));
                }
            }
        }

        /// <summary>
        /// Le code et le magasin saisis : le code (5 caractères) remplace une correspondance de même code.
        /// </summary>
        private void vButtonAjouter_Click(object sender, EventArgs e)
        {
            string Code = vTextBoxCode.Text.Trim();
            // After trimming, the code must be exactly 5 characters; "AB12" or an empty box is
            // handed to VCtrlHotSpot, and nothing changes.
            if (Code.Length != 5)
            {
                new ObnoTor.VCtrlHotSpot(vTextBoxCode, 0x9000001);
                return;
            }
            // If the store lookup's CheckMustExist(true) fails, the list is left unchanged.
            if (!avMagasin.CheckMustExist(true)) return;
            List<CronArgsPririfen.MapMagasin> Liste = Mapping;
            // Any pair with the same code (compared after trimming, case-sensitive) is dropped
            // first. So adding "AB123" for store 7 while "AB123" maps to store 3 replaces it. One
            // store may still appear under several codes, and the new pair goes to the end.
            Liste.RemoveAll(m => m.Mapping.Trim() == Code);
            CronArgsPririfen.MapMagasin Mapp = new CronArgsPririfen.MapMagasin();
            Mapp.Mapping = Code;
            Mapp.No_Magasin = avMagasin.Choix;
            Liste.Add(Mapp);
            // Assigning back rebuilds the list box; the code box is cleared, while the store
            // choice stays.
            Mapping = Liste;
            vTextBoxCode.Text = "";
        }

        private void vButtonSupprimer_Click(object sender, EventArgs e)
        {
            // With no row selected (-1), nothing happens. Otherwise the selected row index is also
            // the entry's index in _Mapping, because the setter adds rows in list order.
            if (listBoxMapping.SelectedIndex < 0) return;
            List<CronArgsPririfen.MapMagasin> Liste = Mapping;
            Liste.RemoveAt(listBoxMapping.SelectedIndex);
            Mapping = Liste;
        }
    }
}
