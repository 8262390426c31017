using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AvTextBox;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepMetier;
using TemplateRecord;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un objet métier de la Base de travail (053 norteRo.Metier.BaseSetup) : un champ par
    /// setter de l'objet, posé par FicheCoordonnees dans vGroupMain, chaque erreur de son
    /// ListCheckData montrée sur le champ qu'elle vise.
    /// </summary>
    public abstract class FicheMetier : RecordMetier
    {
        readonly string _Table, _TitreCreation, _TitreModification;
        readonly Dictionary<int, Control> _Erreurs = new Dictionary<int, Control>();
        protected VGroupBox vGroupMain;

        protected FicheMetier(string Titre, int Colonnes, int Rangs, string Table, string TitreCreation, string TitreModification)
        {
            _Table = Table;
            _TitreCreation = TitreCreation;
            _TitreModification = TitreModification;
            SuspendLayout();
            vGroupMain = FicheCoordonnees.Groupe(Titre, Rangs);
            vGroupMain.Dock = DockStyle.Fill;
            Controls.Add(vGroupMain);
            Size = new Size(330 * Colonnes + 4, 30 + 26 * Rangs);
            Name = GetType().Name;
            ResumeLayout(false);
        }

        protected override string GetSQLTableName() { return _Table; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate(_TitreCreation); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate(_TitreModification); }

        /// <summary>Saisie sous son libellé, à la ligne Rang de la colonne Colonne ; les erreurs Erreurs se montrent sur elle</summary>
        protected T Champ<T>(int Colonne, int Rang, string Libelle, string Nom, T Saisie, params int[] Erreurs) where T : Control
        {
            FicheCoordonnees.Ajoute(vGroupMain, Colonne, Rang, Libelle, Nom, Saisie);
            foreach (int Erreur in Erreurs)
                _Erreurs[Erreur] = Saisie;
            return Saisie;
        }

        protected TextBox Texte(int Colonne, int Rang, string Libelle, string Nom, params int[] Erreurs)
        {
            return Champ(Colonne, Rang, Libelle, Nom, new TextBox(), Erreurs);
        }

        protected AvRechFile Choix(int Colonne, int Rang, string Libelle, string Nom, AvRechFile.table Table, params int[] Erreurs)
        {
            AvRechFile Recherche = new AvRechFile();
            Recherche.TableToUse = Table;
            return Champ(Colonne, Rang, Libelle, Nom, Recherche, Erreurs);
        }

        /// <summary>Un choix vide est l'absence de lien (null)</summary>
        protected static object Lien(AvRechFile Choix)
        {
            return Choix.ChoixNo == 0 ? null : Choix.ChoixNo;
        }

        protected static long No(object Lien)
        {
            return Lien == null ? 0 : Convert.ToInt64(Lien);
        }

        protected override bool CheckData()
        {
            return _Metier.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                Control Saisie;
                if (!_Erreurs.TryGetValue(e.Erreur, out Saisie))
                    return;
                // Un choix vide ou inconnu le dit lui-même ; sinon la bulle tombe sur le champ
                AvRechFile Recherche = Saisie as AvRechFile;
                if (Recherche == null || Recherche.CheckMustExist(true))
                    new VCtrlHotSpot(Saisie, 150994945);
            });
        }
    }
}
