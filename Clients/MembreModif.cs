/*
 * Edits one member of a client family, but the record it loads and writes is the whole family.
 * Loading builds the family from the member reference and keeps that member in _Membre. DataLoaded
 * first publishes the form to the tabs and then fills the boxes. CheckData refuses an empty name.
 * Implementation points _Membre at the member inside the family copy being written, lets the tabs
 * return their data, then copies the boxes into it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GestionBase.ClassWrite;
using LoadResources;
using MelnoBex;
using LienSGBDM.UIs;
using ObnoTor;
using ObnoTor.FormFlottante;
using RepGestionSQL;
using TemplateRecord;

namespace Clients
{
    /// <summary>
    /// Fiche d'un membre d'une famille client, ouverte depuis l'onglet des membres (ListeMembres) : son nom, son
    /// prénom, son identifiant, ses téléphones et son e-mail ; les onglets des plug-ins s'ajoutent à vTabFormConteneur.
    /// </summary>
    public class MembreModif : RecordTClassWrite
    {
        /// <summary>
        /// The family loaded around the member; it is the object returned as the written record.
        /// </summary>
        private TFamilleClient _FamilleClient = null;
        /// <summary>
        /// The edited member inside a family object; it is re-pointed at each write.
        /// </summary>
        internal TMembre _Membre = null;

        private ConteneurTabForm vTabFormConteneur;
        private VGroupBox vGroupMain;
        private VLabel vLabelIdent;
        private SchemaTextBox vTextBoxIdent;
        private VLabel vLabelNom;
        private SchemaTextBox vTextBoxNom;
        private VLabel vLabelPrenom;
        private SchemaTextBox vTextBoxPrenom;
        private VLabel vLabelTel;
        private SchemaTextBox vTextBoxTel1;
        private VLabel vLabelTel2;
        private SchemaTextBox vTextBoxTel2;
        private VLabel vLabelEMail;
        private SchemaTextBox vTextBoxEMail;

        public string Reference
        {
            // The record reference as text; Implementation uses it to find the member again.
            get { return Convert.ToString(_Reference); }
        }

        public MembreModif()
            : base()
        {
            InitializeComponent();
        }

        protected override string GetSQLTableName()
        {
            return "membre";
        }

        protected override TClassWrite ModificationTClassWrite(SQLDirectReader LoadingTraitment)
        {
            // The family is built from the member reference, and the member is then taken from its
            // Membres by the same reference.
            _FamilleClient = TFamilleClient.CreateFamilleClientToMembre(Convert.ToString(_Reference), LoadingTraitment);
            _Membre = _FamilleClient.Membres.RetClassWrite(Convert.ToString(_Reference));
            return _FamilleClient;
        }

        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'un membre");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'un membre");
        }

        protected override bool CheckData()
        {
            // Only an exactly empty name is refused; the field is marked with a hotspot and the
            // save stops.
            if (vTextBoxNom.Text == "")
            {
                new VCtrlHotSpot(vTextBoxNom, 150994945);
                return false;
            }
            return true;
        }

        protected override void DataLoaded(object LoadedData)
        {
            // Publishing comes before filling the boxes, so tabs receive this MembreModif as
            // context and filter on this member alone, not the whole family.
            vTabFormConteneur.PublishContextChanged(this);
            vTextBoxIdent.Text = _Membre.Ident;
            vTextBoxNom.Text = _Membre.Nom;
            vTextBoxPrenom.Text = _Membre.Prenom;
            vTextBoxTel1.Text = _Membre.Tel1;
            vTextBoxTel2.Text = _Membre.Tel2;
            vTextBoxEMail.Text = _Membre.Mail;
        }

        protected override void Implementation(TClassWrite TModule)
        {
            // La saisie va au membre de la copie de la famille qui sera écrite ; les onglets (mémo, ...) y rendent aussi la leur
            _Membre = ((TFamilleClient)TModule).Membres.RetClassWrite(Reference);
            // The tabs return their data before the member's own fields are set.
            vTabFormConteneur.ReturnControls(this);
            _Membre.Ident = vTextBoxIdent.Text;
            _Membre.Nom = vTextBoxNom.Text;
            _Membre.Prenom = vTextBoxPrenom.Text;
            _Membre.Tel1 = vTextBoxTel1.Text;
            _Membre.Tel2 = vTextBoxTel2.Text;
            _Membre.Mail = vTextBoxEMail.Text;
        }

        private static void Ligne(VGroupBox Groupe, VLabel Libelle, SchemaTextBox Saisie, string Nom, string Texte, int Colonne, int Rang)
        {
            // Column 1 shifts by 300 pixels and each row by 26; for example, column 1 row 2 puts
            // the label at (308, 72) and the box at (390, 70).
            Libelle.Location = new Point(8 + Colonne * 300, 20 + Rang * 26);
            Libelle.Name = "vLabel" + Nom;
            Libelle.Size = new Size(80, 20);
            Libelle.Text = Texte;
            Saisie.Location = new Point(90 + Colonne * 300, 18 + Rang * 26);
            Saisie.Name = "vTextBox" + Nom;
            Saisie.Size = new Size(200, 20);
            Groupe.Controls.Add(Libelle);
            Groupe.Controls.Add(Saisie);
        }

        private void InitializeComponent()
        {
            this.vTabFormConteneur = new ConteneurTabForm();
            this.vGroupMain = new VGroupBox();
            this.vLabelIdent = new VLabel();
            this.vTextBoxIdent = new SchemaTextBox();
            this.vLabelNom = new VLabel();
            this.vTextBoxNom = new SchemaTextBox();
            this.vLabelPrenom = new VLabel();
            this.vTextBoxPrenom = new SchemaTextBox();
            this.vLabelTel = new VLabel();
            this.vTextBoxTel1 = new SchemaTextBox();
            this.vLabelTel2 = new VLabel();
            this.vTextBoxTel2 = new SchemaTextBox();
            this.vLabelEMail = new VLabel();
            this.vTextBoxEMail = new SchemaTextBox();
            this.vGroupMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupMain
            // 
            Ligne(this.vGroupMain, this.vLabelIdent, this.vTextBoxIdent, "Ident", "Titre", 0, 0);
            Ligne(this.vGroupMain, this.vLabelNom, this.vTextBoxNom, "Nom", "Nom", 0, 1);
            Ligne(this.vGroupMain, this.vLabelPrenom, this.vTextBoxPrenom, "Prenom", "Prénom", 0, 2);
            Ligne(this.vGroupMain, this.vLabelTel, this.vTextBoxTel1, "Tel1", "Portable", 1, 0);
            Ligne(this.vGroupMain, this.vLabelTel2, this.vTextBoxTel2, "Tel2", "Bureau", 1, 1);
            Ligne(this.vGroupMain, this.vLabelEMail, this.vTextBoxEMail, "EMail", "E-mail", 1, 2);
            this.vLabelTel2.Name = "vLabelTel2";
            this.vGroupMain.Location = new Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new Size(620, 100);
            this.vGroupMain.TabStop = false;
            this.vGroupMain.Text = "Membre";
            // 
            // vTabFormConteneur
            // 
            this.vTabFormConteneur.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vTabFormConteneur.Location = new Point(0, 106);
            this.vTabFormConteneur.Name = "vTabFormConteneur";
            this.vTabFormConteneur.Size = new Size(620, 236);
            this.vTabFormConteneur.TabIndex = 1;
            // 
            // MembreModif
            // 
            this.Controls.Add(this.vGroupMain);
            this.Controls.Add(this.vTabFormConteneur);
            this.Name = "MembreModif";
            this.Size = new Size(620, 342);
            this.vGroupMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
