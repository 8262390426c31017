using System;
using System.Windows.Forms;
using Browse;
using Listes;
using LoadResources;
using ObnoTor.FormFlottante;
using TemplateRecord.Block;

namespace CronDesigner
{
    /// <summary>
    /// Onglet ajouté à la fiche d'un profil (BaseSetup.ParamProfilsModif) : les tâches
    /// automatisées appartenant à ce profil (crontab.no_profil).
    /// </summary>
    public class CronTabUserList : TabForm
    {
        private Browse.Browse browse;

        public CronTabUserList()
        {
            browse = new Browse.Browse();
            browse.Columns.AddRange(new BColumnHeader[] {
                Colonne("ct.Libelle", "Nom de la tâche", 200),
                Colonne("ct.operation", "Tâche", 150),
                Colonne("UPPER(ct.nextexecution)", "Prochaine exécution", 130),
                Colonne("UPPER(ct.lastexecution)", "Dernière exécution", 130) });
            browse.SqlAddTable = "crontab AS ct";
            browse.SqlChampDeReference = "ct.no_crontab";
            browse.TypeFormSaisie = "CronDesigner.CronTabRecord, CronDesigner";
            browse.Dock = DockStyle.Fill;
            Controls.Add(browse);
            Titre = LoadPack.Translate("Tâches automatisées");
        }

        private BrowseColumnHeader Colonne(string ChampSQL, string Texte, int Largeur)
        {
            BrowseColumnHeader Header = new BrowseColumnHeader();
            Header.ChampSQL = ChampSQL;
            Header.Text = LoadPack.Translate(Texte);
            Header.Width = Largeur;
            Header.ListView = browse;
            return Header;
        }

        public override void OnPluginInserted(Form Form)
        {
            base.OnPluginInserted(Form);
            // La fiche du profil (dans sa fenêtre) donne son métier une fois chargé : son numéro filtre la liste.
            object Fiche = Form is IBrowseRecordFormTemplateContainer ? ((IBrowseRecordFormTemplateContainer)Form).GetContain() : Form;
            if (Fiche is IGetMetier)
                ((IGetMetier)Fiche).EvMetierInit += delegate(object sender, EventArgData e)
                {
                    string NoProfil = ((IGetMetier)Fiche).Metier.RetourRef();
                    // Un profil en création n'a pas encore de numéro (''), comparé en texte.
                    browse.SqlAddWhere = "CAST(ct.no_profil AS varchar) = '" + (NoProfil ?? "").Replace("'", "''") + "'";
                    browse.GeneListe();
                };
        }
    }
}
