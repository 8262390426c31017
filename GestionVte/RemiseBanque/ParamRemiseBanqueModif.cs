/*
 * Edits one bank deposit header and sends every write as replication instructions, not as direct
 * SQL. LoadingData reads the row for _Reference through a SQLDirectReader callback into an object
 * array, and DataLoaded copies that array into the controls. PrepareSaving builds an insert on
 * creation, with nested updates for the lines given to SetBrowseContext, or an update on
 * modification. WritingData sends these instructions to the replicator. DeletingData first
 * collects updates that detach the linked lines, then reuses WritingData to send them.
 */
namespace GestionVte.RemiseBanque
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using AvControl;
    using DesignProgress;
    using LienSGBDM;
    using LoadResources;
    using ObnoTor;
    using RepGestionBase.Replication;
    using RepGestionSQL;
    using TemplateRecord;
    using MelnoBex;

    /// <summary>
    /// Fiche d'une remise en banque (table entremisebanque) : compte bancaire, date, code et
    /// libellé. Ouverte par la saisie des remises (SaisieRemiseBanque) avec, pour contexte, les
    /// numéros des lignes remisebanque cochées : à l'enregistrement de la création, ces lignes
    /// sont rattachées à la nouvelle remise.
    /// </summary>
    public class ParamRemiseBanqueModif : RecordObjectControl
    {
        private VGroupBox vGroupMain;
        private VLabel vLabelCompte;
        private AvTextBox.AvRechFile avCompte;
        private VLabel vLabelDate;
        private AvDate avDate;
        private VLabel vLabelCode;
        private VTextBox vCode;
        private VLabel vLabelLibelle;
        private VTextBox vLibelle;

        /// <summary>Numéros des lignes remisebanque à rattacher (contexte donné par la saisie).</summary>
        private List<string> _Lignes = new List<string>();

        /// <summary>L'heure de la remise lue, que la date choisie garde.</summary>
        private TimeSpan _Heure = TimeSpan.Zero;

        public ParamRemiseBanqueModif()
        {
            InitializeComponent();
            // A new deposit starts on today's date; for an existing deposit, DataLoaded replaces
            // this with the stored value.
            avDate.Date = DateTime.Today;
        }

        protected override string GetSQLTableName()
        {
            return "entremisebanque";
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'une remise en banque");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'une remise en banque");
        }

        public override void SetBrowseContext(object Data)
        {
            // A null or non-list context gives an empty list, so a creation then inserts only the
            // header.
            _Lignes = Data as List<string> ?? new List<string>();
        }

        protected override bool CheckData()
        {
            // The bank account is the only required field; returning false stops the save, and the
            // hotspot is placed on the account box.
            if (avCompte.Choix == "")
            {
                new VCtrlHotSpot(avCompte, 150994945);
                return false;
            }
            return true;
        }

        protected override object PrepareSaving(ref bool Cancel)
        {
            Fields fields = new Fields();
            fields.Add(new Field("no_comptebanque", avCompte.Choix));
            // The day is taken from the control and the time from _Heure. On creation _Heure is
            // zero, so the deposit is stored at midnight. A deposit read as the 3rd at 14:30 and
            // moved to the 5th is written as the 5th at 14:30.
            fields.Add(new Field("date", DalvaFen.StringSQL.FormatSQLDateTime(avDate.Date.Date + _Heure)));
            fields.Add(new Field("code_remise", vCode.Text));
            fields.Add(new Field("libelle", vLibelle.Text));
            Instructions instructions = new Instructions();
            if (_CreationMode)
            {
                // Les lignes cochées reçoivent le numéro de la remise créée (no_entremisebanque).
                InstructionInsert entete = new InstructionInsert("entremisebanque", fields);
                // The line updates are nested inside the header insert, so they are sent as part
                // of it; with no lines, the insert is sent alone.
                foreach (string No_RemiseBanque in _Lignes)
                    entete.Instructions.Add(new InstructionUpdate("remisebanque", new Fields(), No_RemiseBanque));
                instructions.Add(entete);
            }
            else
                instructions.Add(new InstructionUpdate("entremisebanque", fields, Convert.ToString(_Reference)));
            return instructions;
        }

        protected override void WritingData(Traitment WritingTraitment, object Data)
        {
            // Used for both saving and deleting: any answer code other than OK is thrown as a
            // RepException that carries the replicator's message.
            RepClient.RepMessage message = SGBDM.SendToReplicateur(WritingTraitment, (Instructions)Data);
            if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepGestionBase.RepException(message);
        }

        /// <summary>
        /// Supprime les remises (mises en quarantaine, GestionBase.Delete.EntRemiseBanque) ; leurs chèques et cartes
        /// (lignes remisebanque) sont détachés, de nouveau proposés à la saisie des remises.
        /// </summary>
        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions instructions = new Instructions();
            SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions);
            // The callback runs inside reader.Execute, so instructions is only filled once that
            // call returns. reference and Quarantaine are read at the same index, so they must be
            // parallel arrays.
            reader.RawTraitement += delegate(SQLDirectReader Reader)
            {
                for (int i = 0; i < reference.Length; i++)
                {
                    using (System.Data.IDbCommand Commande = Reader.SQLConnection.CreateCommand())
                    {
                        // The line numbers are cast to text because they are used as the keys of
                        // the instructions.
                        Commande.CommandText = "SELECT CAST(no_remisebanque AS text) FROM remisebanque WHERE no_entremisebanque = CAST(@p0 AS int8)";
                        System.Data.IDbDataParameter Parametre = Commande.CreateParameter();
                        Parametre.ParameterName = "p0";
                        Parametre.Value = Convert.ToString(reference[i]);
                        Commande.Parameters.Add(Parametre);
                        using (System.Data.IDataReader Lecture = Commande.ExecuteReader())
                            while (Lecture.Read())
                                instructions.Add(new InstructionUpdate("remisebanque", new Field[] { new Field("no_entremisebanque", "%nil%") }, Lecture.GetString(0)));
                    }
                    instructions.Add(GestionBase.Delete.EntRemiseBanque(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
                }
            };
            reader.Execute(DeleteTraitment);
            // The whole batch, with the detach updates and the deletions for every selected
            // deposit, goes to the replicator in a single call.
            WritingData(DeleteTraitment, instructions);
        }

        protected override object LoadingData(Traitment ReadingTraitment)
        {
            object[] Donnees = null;
            SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions);
            reader.RawTraitement += delegate(SQLDirectReader Reader)
            {
                using (System.Data.IDbCommand Commande = Reader.SQLConnection.CreateCommand())
                {
                    // The LEFT JOIN with COALESCE returns an empty account name when no
                    // comptebanque row matches, while the account number is still read.
                    Commande.CommandText = "SELECT er.no_comptebanque, COALESCE(cb.nom, ''), er.date, er.code_remise, er.libelle FROM entremisebanque AS er LEFT JOIN comptebanque AS cb ON (cb.no_comptebanque = er.no_comptebanque) WHERE er.no_entremisebanque = CAST(@p0 AS int8)";
                    System.Data.IDbDataParameter Parametre = Commande.CreateParameter();
                    Parametre.ParameterName = "p0";
                    Parametre.Value = Convert.ToString(_Reference);
                    Commande.Parameters.Add(Parametre);
                    using (System.Data.IDataReader Lecture = Commande.ExecuteReader())
                        if (Lecture.Read())
                            Donnees = new object[] { Convert.ToString(Lecture.GetValue(0)), Lecture.GetString(1), Lecture.GetDateTime(2), Lecture.GetString(3), Lecture.GetString(4) };
                }
            };
            reader.Execute(ReadingTraitment);
            return Donnees;
        }

        protected override void DataLoaded(object LoadedData)
        {
            object[] Donnees = LoadedData as object[];
            // When nothing was loaded, the controls keep the values set by the constructor.
            if (Donnees == null) return;
            avCompte.FixeValeur((string)Donnees[0], (string)Donnees[1]);
            avDate.Date = (DateTime)Donnees[2];
            // PrepareSaving uses only the day part of avDate, so the stored time of day is kept
            // here and added back when saving.
            _Heure = ((DateTime)Donnees[2]).TimeOfDay;
            vCode.Text = (string)Donnees[3];
            vLibelle.Text = (string)Donnees[4];
        }

        private void InitializeComponent()
        {
            this.vGroupMain = new MelnoBex.VGroupBox();
            this.vLabelCompte = new MelnoBex.VLabel();
            this.avCompte = new AvTextBox.AvRechFile();
            this.vLabelDate = new MelnoBex.VLabel();
            this.avDate = new ObnoTor.AvDate();
            this.vLabelCode = new MelnoBex.VLabel();
            this.vCode = new MelnoBex.VTextBox();
            this.vLabelLibelle = new MelnoBex.VLabel();
            this.vLibelle = new MelnoBex.VTextBox();
            this.vGroupMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupMain
            // 
            this.vGroupMain.Controls.Add(this.vLabelCompte);
            this.vGroupMain.Controls.Add(this.avCompte);
            this.vGroupMain.Controls.Add(this.vLabelDate);
            this.vGroupMain.Controls.Add(this.avDate);
            this.vGroupMain.Controls.Add(this.vLabelCode);
            this.vGroupMain.Controls.Add(this.vCode);
            this.vGroupMain.Controls.Add(this.vLabelLibelle);
            this.vGroupMain.Controls.Add(this.vLibelle);
            this.vGroupMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(320, 130);
            this.vGroupMain.TabIndex = 0;
            this.vGroupMain.Text = "Remise en banque";
            // 
            // vLabelCompte
            // 
            this.vLabelCompte.AutoSize = true;
            this.vLabelCompte.Location = new System.Drawing.Point(6, 24);
            this.vLabelCompte.Name = "vLabelCompte";
            this.vLabelCompte.Text = "&Compte bancaire";
            // 
            // avCompte
            // 
            this.avCompte.Location = new System.Drawing.Point(110, 20);
            this.avCompte.Name = "avCompte";
            this.avCompte.Size = new System.Drawing.Size(200, 21);
            this.avCompte.TabIndex = 1;
            this.avCompte.TableToUse = AvTextBox.AvRechFile.table.CompteBanque;
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.Location = new System.Drawing.Point(6, 51);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Text = "&Date";
            // 
            // avDate
            // 
            this.avDate.Location = new System.Drawing.Point(110, 47);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(120, 21);
            this.avDate.TabIndex = 2;
            // 
            // vLabelCode
            // 
            this.vLabelCode.AutoSize = true;
            this.vLabelCode.Location = new System.Drawing.Point(6, 78);
            this.vLabelCode.Name = "vLabelCode";
            this.vLabelCode.Text = "C&ode";
            // 
            // vCode
            // 
            this.vCode.Location = new System.Drawing.Point(110, 74);
            this.vCode.Name = "vCode";
            this.vCode.Size = new System.Drawing.Size(120, 20);
            this.vCode.TabIndex = 3;
            // 
            // vLabelLibelle
            // 
            this.vLabelLibelle.AutoSize = true;
            this.vLabelLibelle.Location = new System.Drawing.Point(6, 105);
            this.vLabelLibelle.Name = "vLabelLibelle";
            this.vLabelLibelle.Text = "&Libellé";
            // 
            // vLibelle
            // 
            this.vLibelle.Location = new System.Drawing.Point(110, 101);
            this.vLibelle.Name = "vLibelle";
            this.vLibelle.Size = new System.Drawing.Size(200, 20);
            this.vLibelle.TabIndex = 4;
            // 
            // ParamRemiseBanqueModif
            // 
            this.Controls.Add(this.vGroupMain);
            this.Name = "ParamRemiseBanqueModif";
            this.Size = new System.Drawing.Size(320, 130);
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
