/*
 * Shows application journals in a split window: the upper list holds journal headers, and
 * selecting one loads its lines into the lower list. Each read runs in a Traitment whose
 * processing step fills a row list through Lire and whose completion step copies the rows into the
 * list view. ControlErreur lets another screen open the window on the single journal written by a
 * server update. It does so only when that journal reached warning level, unless Toujours is set.
 * It also sets _NoLogApplicatif, which the Load handler uses as its filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using RepClient;
using ObnoTor;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using TemplateObjet;

namespace LogApplicatif
{
    /// <summary>
    /// Journaux du système : liste des journaux (table logapplicatif) et, pour le journal
    /// sélectionné, ses lignes (table detlog).
    /// </summary>
    public class ListeLog : VForm
    {
        private SplitContainer _Split;
        private ListView _Journaux;
        private ListView _Lignes;

        /// <summary>
        /// Journal à afficher seul (0 : tous les journaux).
        /// </summary>
        private long _NoLogApplicatif = 0;

        public ListeLog()
        {
            InitializeComponent();
            _Journaux.SelectedIndexChanged += new EventHandler(_Journaux_SelectedIndexChanged);
            // Journals are read on Load, so a _NoLogApplicatif set by ControlErreur before Show is
            // taken into account.
            Load += new EventHandler(ListeLog_Load);
        }

        private void InitializeComponent()
        {
            _Split = new SplitContainer();
            _Journaux = new ListView();
            _Lignes = new ListView();
            _Split.SuspendLayout();
            SuspendLayout();

            _Journaux.Dock = DockStyle.Fill;
            _Journaux.View = View.Details;
            _Journaux.FullRowSelect = true;
            _Journaux.HideSelection = false;
            _Journaux.MultiSelect = false;
            _Journaux.Columns.Add(LoadPack.Translate("Date"), 130);
            _Journaux.Columns.Add(LoadPack.Translate("Titre"), 400);
            _Journaux.Columns.Add(LoadPack.Translate("Magasin"), 80);
            _Journaux.Columns.Add(LoadPack.Translate("Caisse"), 60);

            _Lignes.Dock = DockStyle.Fill;
            _Lignes.View = View.Details;
            _Lignes.FullRowSelect = true;
            _Lignes.Columns.Add(LoadPack.Translate("Heure"), 130);
            _Lignes.Columns.Add(LoadPack.Translate("Niveau"), 90);
            _Lignes.Columns.Add(LoadPack.Translate("Message"), 600);

            _Split.Dock = DockStyle.Fill;
            _Split.Orientation = Orientation.Horizontal;
            _Split.Panel1.Controls.Add(_Journaux);
            _Split.Panel2.Controls.Add(_Lignes);

            ClientSize = new System.Drawing.Size(800, 500);
            Controls.Add(_Split);
            Text = LoadPack.Translate("Journaux du système");
            _Split.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Lit la réponse du serveur à une mise à jour : quand le journal qu'elle a écrit
        /// (logapplicatif) contient un avertissement ou une erreur, ou quand Toujours est vrai,
        /// ce journal est affiché devant Parent.
        /// </summary>
        public void ControlErreur(RepMessage Message, Form Parent, bool Toujours)
        {
            // StrErr holds XML returns per table; the logapplicatif entry is the journal the
            // update wrote, and without one nothing is shown.
            NoReturns Retours = SerializableXml<NoReturns>.LoadFromXML(Message.StrErr);
            NoReturn Log = Retours.ReturnNoReturn("logapplicatif");
            if (Log == null) return;
            _NoLogApplicatif = Log.No_Interne;
            // Levels are compared as numeric Typeligne values, so a journal whose highest line is
            // below Warning stays hidden unless Toujours is set.
            if (!Toujours && NiveauMaximum(_NoLogApplicatif) < (int)Typeligne.Warning) return;
            Owner = Parent;
            Show();
        }

        private int NiveauMaximum(long NoLogApplicatif)
        {
            // A journal without lines gives max(type) as DBNull, so its level stays 0.
            int Niveau = 0;
            Traitment T = new Traitment(LoadPack.Translate("Lecture du journal"));
            T.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                object Resultat = Lire(Source, "SELECT max(type) FROM detlog WHERE no_logapplicatif = @no", NoLogApplicatif, null);
                if (Resultat != null && Resultat != DBNull.Value) Niveau = Convert.ToInt32(Resultat);
            };
            // The procedure writes the captured Niveau, which is read only after Execute returns.
            T.Execute();
            return Niveau;
        }

        void ListeLog_Load(object sender, EventArgs e)
        {
            List<object[]> Rows = new List<object[]>();
            Traitment T = new Traitment(LoadPack.Translate("Lecture des journaux"));
            T.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // With a number set, only that journal is listed; otherwise all journals are read
                // newest first, and the @no parameter that Lire still adds is unused.
                if (_NoLogApplicatif != 0)
                    Lire(Source, "SELECT no_logapplicatif, datetime, titre, no_magasin, caisse FROM logapplicatif WHERE no_logapplicatif = @no", _NoLogApplicatif, Rows);
                else
                    Lire(Source, "SELECT no_logapplicatif, datetime, titre, no_magasin, caisse FROM logapplicatif ORDER BY datetime DESC", 0, Rows);
            };
            T.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // On error the list is left as it was.
                if (Error != null) return;
                _Journaux.BeginUpdate();
                _Journaux.Items.Clear();
                foreach (object[] Row in Rows)
                {
                    ListViewItem Item = new ListViewItem(new string[] { Convert.ToString(Row[1]), Convert.ToString(Row[2]), Convert.ToString(Row[3]), Convert.ToString(Row[4]) });
                    // The number is stored as a long because the selection handler unboxes Tag
                    // with a (long) cast, which fails on any other type.
                    Item.Tag = Convert.ToInt64(Row[0]);
                    _Journaux.Items.Add(Item);
                }
                _Journaux.EndUpdate();
                // Selecting the first journal raises SelectedIndexChanged, which loads its lines.
                if (_Journaux.Items.Count > 0) _Journaux.Items[0].Selected = true;
            };
            T.BeginExecute(this);
        }

        void _Journaux_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection also raises the event, and the lines are then left as they
            // are.
            if (_Journaux.SelectedItems.Count == 0) return;
            long No = (long)_Journaux.SelectedItems[0].Tag;
            List<object[]> Rows = new List<object[]>();
            Traitment T = new Traitment(LoadPack.Translate("Lecture du journal"));
            T.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                Lire(Source, "SELECT datetime, type, message FROM detlog WHERE no_logapplicatif = @no ORDER BY datetime, no_detlog", No, Rows);
            };
            T.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error != null) return;
                _Lignes.BeginUpdate();
                _Lignes.Items.Clear();
                // The stored type is cast to Typeligne and its name translated; a value outside
                // the enum shows its digits.
                foreach (object[] Row in Rows)
                    _Lignes.Items.Add(new ListViewItem(new string[] { Convert.ToString(Row[0]), LoadPack.Translate(((Typeligne)Convert.ToInt32(Row[1])).ToString()), Convert.ToString(Row[2]) }));
                _Lignes.EndUpdate();
            };
            T.BeginExecute(this);
        }

        /// <summary>
        /// Exécute Sql avec @no = No ; remplit Rows quand il est donné, sinon rend la première valeur.
        /// </summary>
        private static object Lire(Traitment Source, string Sql, long No, List<object[]> Rows)
        {
            // The pooled connection is handed back by Delock in finally, even when the command
            // throws.
            ContexteFrontEnd Ctx = new ContexteFrontEnd(Source);
            IDbConnection cnx = Ctx.Pool.GetConnection(Source);
            try
            {
                using (IDbCommand cmd = cnx.CreateCommand())
                {
                    cmd.CommandText = Sql;
                    IDbDataParameter p = cmd.CreateParameter();
                    p.ParameterName = "@no";
                    p.Value = No;
                    cmd.Parameters.Add(p);
                    // Without a row list, the first value is returned; otherwise each row becomes
                    // an object array in SELECT column order, which is how callers index Row[0],
                    // Row[1] and so on.
                    if (Rows == null) return cmd.ExecuteScalar();
                    using (IDataReader Reader = cmd.ExecuteReader())
                        while (Reader.Read())
                        {
                            object[] Row = new object[Reader.FieldCount];
                            Reader.GetValues(Row);
                            Rows.Add(Row);
                        }
                    return null;
                }
            }
            finally
            {
                Ctx.Pool.Delock(cnx);
            }
        }
    }
}
