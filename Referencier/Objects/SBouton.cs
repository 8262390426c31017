using System;
using System.Windows.Forms;
using Listes;
using mellaNia.Common;

namespace Referencier.Objects
{
    /// <summary>
    /// Editor of the Bouton options (TypeParam.Bouton): a button that opens the dialog the option's
    /// TagBouton names, the rounding of the option, a mapping window of the profile, the EDI analyser.
    /// The value is the row's object[] with the InfoParam at index 0, as for the other S* editors.
    /// </summary>
    public class SBouton : EditBoxSaisie
    {
        private object[] _Data = null;
        private MelnoBex.VButton _Bouton = new MelnoBex.VButton();

        /// <summary>Profile whose mappings the Ref_* buttons open (set by the profile record)</summary>
        public string No_Param_Referencier = "";

        public SBouton()
        {
            _Edit.ReadOnly = true;
            _Bouton.Text = "...";
            _Bouton.Width = 24;
            _Bouton.Dock = DockStyle.Right;
            _Bouton.Click += new EventHandler(_Bouton_Click);
            Controls.Add(_Bouton);
            _Bouton.BringToFront();
        }

        public override object Donnee
        {
            get { return _Data; }
            set
            {
                _Data = (object[])value;
                if (_Data != null) base.Donnee = TemplateObjet.EnumDescription.ReturnDescription(TagBouton.Return((_Data[0] as InfoParam).OptionImportion));
            }
        }

        private void _Bouton_Click(object sender, EventArgs e)
        {
            if (_Data == null) return;
            InfoParam Info = (InfoParam)_Data[0];
            switch (TagBouton.Return(Info.OptionImportion))
            {
                case TBouton.Arrondi:
                    if (!(Info.Donnee is TemplateObjet.ParamsControl.TypeParametre.Arrondi)) Info.Donnee = OptionImp.DefDefautArrondi();
                    using (ObnoTor.VForm Fenetre = new ObnoTor.VForm())
                    {
                        Parametrage.Controls.ControlArrondi Arrondi = new Parametrage.Controls.ControlArrondi();
                        Arrondi.Arrondi = (TemplateObjet.ParamsControl.TypeParametre.Arrondi)Info.Donnee;
                        Arrondi.Dock = DockStyle.Fill;
                        Fenetre.Text = LoadResources.LoadPack.Translate("Type d'arrondi");
                        Fenetre.ClientSize = new System.Drawing.Size(300, 200);
                        Fenetre.Controls.Add(Arrondi);
                        Fenetre.ShowDialog(FindForm() as ObnoTor.VForm);
                        Info.Donnee = Arrondi.Arrondi;
                    }
                    break;
                case TBouton.Ref_Marque: _Mappage(new TableRef.RefMarque()); break;
                case TBouton.Ref_Collection: _Mappage(new TableRef.RefCollection()); break;
                case TBouton.Ref_Magasin: _Mappage(new TableRef.RefMagasin()); break;
                case TBouton.Ref_Saison: _Mappage(new TableRef.RefSaison()); break;
                case TBouton.Ref_Sous_Famille: _Mappage(new TableRef.RefRFS()); break;
                case TBouton.Ref_Categorie1: _Mappage(new TableRef.RefCategorie1()); break;
                case TBouton.Ref_Categorie2: _Mappage(new TableRef.RefCategorie2()); break;
                case TBouton.Ref_Categorie3: _Mappage(new TableRef.RefCategorie3()); break;
                case TBouton.Ref_Categorie4: _Mappage(new TableRef.RefCategorie4()); break;
                case TBouton.ParamEDI:
                    new EDI.ParametrageEDI().Show();
                    break;
            }
        }

        /// <summary>The mapping window, on the mappings of the profile once it is saved</summary>
        private void _Mappage(TableRef.RefMappage Fenetre)
        {
            if (No_Param_Referencier != "") Fenetre.Filtre(No_Param_Referencier);
            Fenetre.Show();
        }
    }
}
