/*
 * Shows a three-level check-box tree that the browse builds from rayon, famille and sous-famille
 * rows. Callers can read or set which level-3 entries are checked, matched by their displayed
 * text. _LecteurUneFois turns true only after the browse finishes its first build. GetSousFamille
 * and SetListSousFamille start a build if needed and pump messages until then. After every build,
 * ForceRFS reapplies the stored _SousFamille list to the check boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using ObnoTor;
using System.Resources;
using Listes;
using MelnoBex;
using Browse;
using utilitaires;

namespace AvControl
{
    public partial class AvRfsListe : VUserControl
    {
        /// <summary>
        /// Set in browse_ApresConstructionListe and never reset, so later calls skip both the extra
        /// build and the wait.
        /// </summary>
        private bool _LecteurUneFois = false;
        private List<string> _SousFamille = new List<string>();

        private VCtrlHotSpot _VCtrlHotSpot = null;

        public AvRfsListe()
        {
            InitializeComponent();
            this.browse.TreeFormat = new TTreeFormat(this.ParamRFS_TreeFormat);
        }

        void browse_EventAvantGesliste(object sender, EventArgs e)
        {
            this.browse.ActiveLimite = false;
        }

        /// <summary>
        /// Champ follows the ChampSQL order: code and label pairs at 0–5, numbers of the first two
        /// levels at 6–7, and their quarantine values at 8–9. Each label becomes the upper-case
        /// code plus the label with only its first letter capitalized, so "ab" with "FRUITS ROUGES"
        /// gives "AB Fruits rouges". A level with an empty code leaves its data entry null, its
        /// Reftree entry empty and its Quarantaine at "0".
        /// </summary>
        object[] ParamRFS_TreeFormat(object sender, object[] Champ, out object[] Reftree, out object[] Quarantaine)
        {
            string[] data = new string[3];
            string[] refTreeData = new string[3];
            string str;
            refTreeData[0] = "";
            refTreeData[1] = "";
            refTreeData[2] = "";
            Quarantaine = new string[3];
            Quarantaine[0] = "0";
            Quarantaine[1] = "0";
            Quarantaine[2] = "0";

            if (Champ[0].ToString().Length > 0)
            {
                str = Champ[1].ToString().ToLower();
                if (str.Length > 0)
                    str = str[0].ToString().ToUpper() + str.Substring(1);

                data[0] = Champ[0].ToString().ToUpper() + " " + str;
                if (Champ[6].ToString().Length > 0)
                    refTreeData[0] = Champ[6].ToString();

                if (Champ[8].ToString().Length > 0)
                    Quarantaine[0] = Champ[8].ToString();
            }

            if (Champ[2].ToString().Length > 0)
            {
                str = Champ[3].ToString().ToLower();
                if (str.Length > 0)
                    str = str[0].ToString().ToUpper() + str.Substring(1);
                data[1] = Champ[2].ToString().ToUpper() + " " + str;
                if (Champ[7].ToString().Length > 0)
                    refTreeData[1] = Champ[7].ToString();
                if (Champ[9].ToString().Length > 0)
                    Quarantaine[1] = Champ[9].ToString();
            }

            if (Champ[4].ToString().Length > 0)
            {
                str = Champ[5].ToString().ToLower();
                if (str.Length > 0)
                    str = str[0].ToString().ToUpper() + str.Substring(1);

                data[2] = Champ[4].ToString().ToUpper() + " " + str;
            }
            
            Reftree = refTreeData;
            return data;
        }

        public List<string> GetSousFamille()
         {
            if( !_LecteurUneFois )
                browse.GeneListe();

            // Sleep plus DoEvents lets the UI thread keep processing messages so the build can
            // finish and raise ApresConstructionListe. The caller blocks here until then.
            while (!_LecteurUneFois )
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
            }
            
            List<string> lstSousFam = new List<string>();
            if (browse.Items.Count > 0)
            {
                foreach (BListViewItem item in browse.Items.ListTree)
                {
                    //Si le niveau est Sous-Familles 
                    if (item.NiveauAbs == 3 && item.data[0].Check == CheckState.Checked)
                    {
                        lstSousFam.Add(item.data[1].Text);
                    }
                }
            }
            return lstSousFam;
        }

        public void SetListSousFamille(List<string> SousFamilles)
        {
            if (!_LecteurUneFois)
                browse.GeneListe();

            while (!_LecteurUneFois)
            {
                System.Threading.Thread.Sleep(10);
                Application.DoEvents();
            }
           
            // The caller's list is stored as given, so it also drives the checks reapplied after
            // any later rebuild.
            _SousFamille = SousFamilles;
            ForceRFS();
        }

        private void browse_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            // Checks are applied before the flag is set, so a waiting caller resumes with the tree
            // already reflecting _SousFamille. On the first build that list is empty, so every
            // level-3 entry starts unchecked.
            ForceRFS();
            _LecteurUneFois = true;
        }

        private void ForceRFS()
        {
            if (this.browse.Items.Count > 0)
            {
                foreach (BListViewItem item in this.browse.Items.ListTree)
                {
                    //Si le niveau est Sous-Familles 
                    if (item.NiveauAbs == 3)
                    {
                        if (this._SousFamille.IndexOf(item.data[1].Text) >= 0)
                            item.data[0].Check = CheckState.Checked;
                        else
                            item.data[0].Check = CheckState.Unchecked;
                    }
                }
            }

            // Assigns the collection back so the browse's Items setter runs after the check states
            // were changed in place.
            browse.Items = browse.Items;
            
        }

        /// <summary>
        /// Returns true, after showing a hotspot on this control, when no sous-famille is checked.
        /// Any hotspot from a previous call is closed first, so at most one stays open.
        /// </summary>
        public bool ControlSaisie()
        {
            if (this._VCtrlHotSpot != null)
            {
                this._VCtrlHotSpot.Close();
                this._VCtrlHotSpot = null;
            }
            if (this.GetSousFamille().Count == 0)
            {
                this._VCtrlHotSpot = new VCtrlHotSpot(this, 150994985);
                return true;
            }

            return false;
        }

        private void browse_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            // Any check change closes the hotspot left open by ControlSaisie.
            if (this._VCtrlHotSpot != null)
            {
                this._VCtrlHotSpot.Close();
                this._VCtrlHotSpot = null;
            }
        }

        private void AvRfsListe_Load(object sender, EventArgs e)
        {
            browse.GeneListe();
        }
    }
}
