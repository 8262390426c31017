using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using LoadResources;

namespace AvTextBox
{
    /// <summary>
    /// UserControl contenant une ComboBox affichant les langues ou codes nationaux supportes.
    /// </summary>
    public class AvLangage : MelnoBex.VUserControl, IComparer<CultureInfo>
    {
        private MelnoBex.VComboBox vComboBox1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Permet d'indiquer le code linguistique selectionne
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedLangCode
        {
            // Goes through SelectedCulture, so this returns the application's fallback tag when
            // nothing is selected.
            get { return SelectedCulture.IetfLanguageTag; }
            set
            {
                // The lookup ignores case. A null value throws. A tag that matches no entry leaves
                // the current selection unchanged and raises no event.
                string LangToFind = value.ToLower();
                foreach (LangInfo Item in vComboBox1.Items)
                {
                    if (Item.Info.IetfLanguageTag.ToLower() == LangToFind)
                    {
                        vComboBox1.SelectedItem = Item;
                        break;
                    }
                }
            }
        }

        SelectedCultureChangedEventHandler l = null;
        /// <summary>
        /// Evenement survenant lorsque le langage selectionne est changé par l'utilisateur
        /// </summary>
        public event SelectedCultureChangedEventHandler SelectedCultureChanged
        {
            // Listeners are kept in a private delegate field so they can be invoked directly in
            // vComboBox1_SelectedIndexChanged.
            add { l = (SelectedCultureChangedEventHandler)Delegate.Combine(l, value); }
            remove { l = (SelectedCultureChangedEventHandler)Delegate.Remove(l, value); }
        }
        /// <summary>
        /// Prototype de l'evenement de changement de culture
        /// </summary>
        /// <param name="Source">Instance du controle ayant deleche l'evenement</param>
        /// <param name="CultureSelected">Culture selectionnee</param>
        public delegate void SelectedCultureChangedEventHandler(AvLangage Source, CultureInfo CultureSelected);
        /// <summary>
        /// Indique le type de culture que doit afficher ce control.
        /// </summary>
        public enum AvLangageType
        {
            /// <summary>
            /// Langues supportées
            /// </summary>
            [Description("Langues supportées")]
            RensarenLanguages,
            /// <summary>
            /// Régions supportées
            /// </summary>
            [Description("Régions supportées")]
            RensarenRegions,
            /// <summary>
            /// Codes ISO supportés
            /// </summary>
            [Description("Codes ISO supportés")]
            SystemCodesISO
        }
        private AvLangageType _TypeCultures=AvLangageType.RensarenLanguages;
        /// <summary>
        /// Indique le type de culture que doi afficher ce control.
        /// </summary>
        public AvLangageType TypeList
        {
            get { return _TypeCultures; }
            set
            {
                _TypeCultures = value;
                // Rebuilds the whole list each time the type is set, even when the value is
                // unchanged, and preselects again from the current language or culture.
                SearchCultures();
            }
        }
        /// <summary>
        /// Culture actuellement selectionnee
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo SelectedCulture
        {
            get
            {
                CultureInfo Ci = null;
                // With no selection (an empty list or no match found), this falls back to the
                // application's current language or culture rather than returning null.
                if (vComboBox1.SelectedItem!=null) Ci = (vComboBox1.SelectedItem as LangInfo).Info;
                if (Ci == null)
                {
                    switch (_TypeCultures)
                    {
                        case AvLangageType.RensarenLanguages:
                            Ci = LoadPack.CurrentLangage;
                            break;
                        case AvLangageType.RensarenRegions:
                        case AvLangageType.SystemCodesISO:
                            Ci = LoadPack.CurrentCulture;
                            break;
                    }
                }
                return Ci;
            }
        }

        private void SearchCultures()
        {
            // Clearing the items resets the selection first, so the handler runs with no selected
            // item whenever the list is refilled after already having a selection.
            vComboBox1.Items.Clear();
            List<CultureInfo> ci = new List<CultureInfo>();
            switch (_TypeCultures)
            {
                case AvLangageType.RensarenLanguages:
                    ci.AddRange(LoadPack.NeutralCultures); 
                    break;
                case AvLangageType.RensarenRegions:
                    ci.AddRange(LoadPack.FormatCultures); 
                    break;
                case AvLangageType.SystemCodesISO:
                    // Unlike the other two types, this takes every specific culture known to the
                    // system rather than a list supplied by LoadPack.
                    ci.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
                    break;
            }
            ci.Sort(this);
            LangInfo li;
            //Ajout des langages a la comboBox
            foreach (CultureInfo Lang in ci)
            {
                li = new LangInfo(Lang);
                vComboBox1.Items.Add(li);
                if (_TypeCultures == AvLangageType.RensarenLanguages)
                {
                    // Languages are matched only on the two-letter ISO name, so the last entry in
                    // sorted order that shares it stays selected. Regions and ISO codes are
                    // matched on the full IETF tag.
                    if (Lang.TwoLetterISOLanguageName == LoadPack.CurrentLangage.TwoLetterISOLanguageName)
                        vComboBox1.SelectedItem = li;
                }
                else
                {
                    if (Lang.IetfLanguageTag == LoadPack.CurrentCulture.IetfLanguageTag)
                        vComboBox1.SelectedItem = li;
                }
            }
        }

        class LangInfo
        {
            //Culture associee a l'element 
            public CultureInfo Info = null;
            //Constructeur
            public LangInfo(CultureInfo Info)
            {
                this.Info = Info;
            }

            public override string ToString()
            {
                return Info.DisplayName;
            }
        }

        private void vComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Raised for every index change, including the ones SearchCultures causes while
            // filling the list and when SelectedLangCode is set. If the selection is cleared
            // (index -1), SelectedItem is null and no event is raised.
            if (l != null && vComboBox1.SelectedItem != null) l(this, (vComboBox1.SelectedItem as LangInfo).Info);
        }

        public AvLangage()
        {
            InitializeComponent();
            // The list is filled at construction time with the default type, RensarenLanguages, and
            // is filled again if TypeList is changed afterwards.
            SearchCultures();
        }

        #region IComparer<CultureInfo> Membres
        /// <summary>
        /// Sorts by DisplayName with the current culture's string comparison, so the list order
        /// follows the UI culture at the time SearchCultures runs. A null DisplayName or null
        /// culture in the source list throws here.
        /// </summary>
        public int Compare(CultureInfo x, CultureInfo y)
		{
			return x.DisplayName.CompareTo(y.DisplayName);
		}
		#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.vComboBox1 = new MelnoBex.VComboBox();
            this.SuspendLayout();
            // 
            // vComboBox1
            // 
            this.vComboBox1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.vComboBox1.BackColor_ligne2 = SystemColors.Window;
            this.vComboBox1.Dock = DockStyle.Fill;
            this.vComboBox1.DrawMode = DrawMode.OwnerDrawFixed;
            this.vComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.vComboBox1.ForeColor_ligne1 = SystemColors.WindowText;
            this.vComboBox1.ForeColor_ligne2 = SystemColors.WindowText;
            this.vComboBox1.FormattingEnabled = true;
            this.vComboBox1.Location = new Point(0, 0);
            this.vComboBox1.MaximumSize = new Size(4000, 0);
            this.vComboBox1.MinimumSize = new Size(100, 0);
            this.vComboBox1.Name = "vComboBox1";
            this.vComboBox1.Size = new Size(139, 21);
            this.vComboBox1.TabIndex = 0;
            this.vComboBox1.SelectedIndexChanged += new EventHandler(this.vComboBox1_SelectedIndexChanged);
            // 
            // AvLangage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vComboBox1);
            this.MaximumSize = new Size(4000, 21);
            this.MinimumSize = new Size(100, 21);
            this.Name = "AvLangage";
            this.Size = new Size(139, 21);
            this.ResumeLayout(false);
        }
	}
}
