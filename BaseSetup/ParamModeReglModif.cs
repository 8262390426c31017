/*
 * Edits one payment method of the reglement table. The base record form loads or creates a
 * MetierReglement, DataLoaded copies it into the controls, PrepareData copies the controls back,
 * and CheckData maps its error codes onto controls. ComportementReglement values below Remise are
 * single-bit behaviours ticked freely in the list; values from Remise on are payment types, at
 * most one ticked. Change handlers keep the card box, the currency box and the list's type rows
 * consistent.
 */
using System;
using System.Windows.Forms;

using RepMetier;
using DalvaFen;
using RepGestionSQL;
using RepGestionBase;
using LienSGBDM;
using TemplateRecord;
using logger;
using LoadResources;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
	public partial class ParamModeReglModif : RecordMetier
	{
        /// <summary>
        /// Set by ModificationMetier or CreationMetier; PrepareData, DataLoaded and CheckData use
        /// it, so one of those must run first.
        /// </summary>
        private MetierReglement _MetierReglement = null;

		public ParamModeReglModif()
		{
			InitializeComponent();			
			// Chaque comportement et type du mode se coche dans sa liste ; le mode n'a qu'un type
			bColumnHeader1.CheckBox = true;
			// Ticking a type row makes Type untick every other type. The card box is then resynced
			// from the flags: ticking CarteCredit ticks vCarte, and ticking another type unticks
			// it.
			bListView1.EvCheckBoxChange += delegate(object sender, Listes.EventArgsCheckBox e)
			{
				foreach (Listes.BListViewItem Ligne in e.Items)
					if (Ligne.data[0].Check == CheckState.Checked && (int)Ligne.data[1].donnee >= (int)ComportementReglement.Remise)
						Type((ComportementReglement)Ligne.data[1].donnee);
				vCarte.Checked = (Comportement() & ComportementReglement.Type_Reglement) == ComportementReglement.CarteCredit;
			};
		}

		/// <summary>Comportements proposés : chaque bit sous les types, et chaque type</summary>
		static bool Propose(ComportementReglement Comportement)
		{
			int Valeur = (int)Comportement;
			// Below Remise only single bits pass: 4 gives 4 & 3 = 0 and is kept, while 6 gives 6 &
			// 5 = 4 and is dropped. From Remise on, a value must lie inside the Type_Reglement
			// mask and not be the whole mask. Zero never passes.
			return Valeur != 0 && (Valeur < (int)ComportementReglement.Remise ? (Valeur & (Valeur - 1)) == 0
				: (Comportement & ~ComportementReglement.Type_Reglement) == 0 && Comportement != ComportementReglement.Type_Reglement);
		}

		/// <summary>La liste des comportements proposés, ceux de Flag cochés</summary>
		private void Comportements(ComportementReglement Flag)
		{
			// The list is rebuilt from scratch; column 1 of each row holds the enum value that
			// Comportement and Type read back.
			bListView1.Items.Clear();
			foreach (ComportementReglement Comportement in Enum.GetValues(typeof(ComportementReglement)))
				if (Propose(Comportement))
				{
					Listes.BListViewItem Ligne = new Listes.BListViewItem(TemplateObjet.EnumDescription.ReturnDescription(Comportement), Comportement);
					// A type row is ticked only when Flag's type part equals it exactly, so Flag 0
					// ticks nothing.
					bool Coche = Comportement < ComportementReglement.Remise ? (Flag & Comportement) != 0 : (Flag & ComportementReglement.Type_Reglement) == Comportement;
					Ligne.data[0].Check = Coche ? CheckState.Checked : CheckState.Unchecked;
					bListView1.Items.Add(Ligne);
				}
			bListView1.Invalidate();
		}

		/// <summary>Les comportements cochés</summary>
		private ComportementReglement Comportement()
		{
			// ORing the ticked rows rebuilds the flag word; with nothing ticked it stays 0.
			ComportementReglement Flag = 0;
			foreach (Listes.BListViewItem Ligne in bListView1.Items)
				if (Ligne.data[0].Check == CheckState.Checked) Flag |= (ComportementReglement)Ligne.data[1].donnee;
			return Flag;
		}

		/// <summary>Coche le type Type seul (aucun avec 0)</summary>
		private void Type(ComportementReglement Type)
		{
			// Behaviour rows keep their state. No row holds 0, so Type(0) unticks every type.
			foreach (Listes.BListViewItem Ligne in bListView1.Items)
				if ((int)Ligne.data[1].donnee >= (int)ComportementReglement.Remise)
					Ligne.data[0].Check = (ComportementReglement)Ligne.data[1].donnee == Type ? CheckState.Checked : CheckState.Unchecked;
			bListView1.Invalidate();
		}

		protected override string GetSQLTableName()
		{
			return "reglement";
		}

		protected override string GetTitleOnCreate()
		{
			return LoadPack.Translate( "Création d'un mode de règlement" );
		}

		protected override string GetTitleOnUpdate()
		{
			return LoadPack.Translate( "Modification d'un mode de règlement" );
		}

        protected override  void OnOpeningCreation()
        {
            base.OnOpeningCreation();

            // The designer disables the type code field, so it is editable only on creation.
            schemaTextBoxAbrev.Enabled = true;
            // The designer ticks this box by default; a new method starts with no currency, and
            // Comportements(0) leaves every row unticked.
            vCheckBoxMonnaie.Checked = false;
            Comportements(0);
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            _MetierReglement = MetierReglement.LoadFromReglement( new ContexteFrontEnd( LoadingTraitment) , Convert.ToString(_Reference));
            return _MetierReglement;
        }

        protected override CMetier CreationMetier()
        {
            _MetierReglement = new MetierReglement();
            return _MetierReglement;
        }

        protected override void PrepareData()
        {
            base.PrepareData();

            _MetierReglement.SetReglementLibelle(schemaTextBoxLibelle.Text);
            _MetierReglement.SetReglementLibelleCourt(schemaTextBoxCourt.Text);
            _MetierReglement.SetReglementTypeReg(schemaTextBoxAbrev.Text);

            // The behaviour is what the list ticks (the card box ticks its type); the currency box
            // links the currency.
            if (vCheckBoxMonnaie.Checked)
                _MetierReglement.SetReglementNoMonnaies(avRechFileMonnaie.ChoixNo);
            else
            {
                // With the currency box unticked, no currency is linked.
                _MetierReglement.SetReglementNoMonnaies(null);
            }
            // The stored behaviour comes only from the list; vCarte counts only through the
            // CarteCredit row it ticks.
            _MetierReglement.SetReglementComportementReglement(Comportement());
            _MetierReglement.SetReglementRemiseAveugle(vCheckBox1.Checked);
        }

        protected override void DataLoaded(object LoadedData)
        {
            //Actualiser le titre de la fenetre
            vGroupMain.Text += " " + _MetierReglement.GetReglementLibelle();

            //Monnaie
            if (_MetierReglement.IsMonnaies())
            {
                vCheckBoxMonnaie.Checked = true;
                avRechFileMonnaie.ChoixNo = (long)_MetierReglement.GetReglementNoMonnaies(); 
            }
            else
                vCheckBoxMonnaie.Checked = false;

            schemaTextBoxAbrev.Text = _MetierReglement.GetReglementTypeReg();
            schemaTextBoxLibelle.Text = _MetierReglement.GetReglementLibelle();
            schemaTextBoxCourt.Text = _MetierReglement.GetReglementLibelleCourt();

            // The card case is read from the payment type; the list ticks the behaviours and the type.
            vCarte.Checked = _MetierReglement.GetReglementTypeReglement() == ComportementReglement.CarteCredit;
            // Comportements runs after vCarte is set, so the rebuilt list shows the stored flags
            // rather than whatever vCarte_CheckedChanged ticked in the old list.
            Comportements(_MetierReglement.GetReglementComportementReglement());

            vCheckBox1.Checked = _MetierReglement.GetReglementRemiseAveugle();
        }

        protected override bool CheckData()
        {
            // The callback gets the business check's error code: codes 1 and 2 mark a text box, 3
            // makes the currency lookup check its choice, 4 throws, and other codes do nothing
            // here.
            return _MetierReglement.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    case 1: new ObnoTor.VCtrlHotSpot(schemaTextBoxLibelle, 150994945); break;
                    case 2: new ObnoTor.VCtrlHotSpot(schemaTextBoxAbrev, 150994945); break;
                    case 3: avRechFileMonnaie.CheckMustExist(true); break;
                    case 4: throw new UEG_Exception(16777256, new object[0]);
                }
            });
        }

        private void vCheckBoxMonnaie_CheckedChanged(object sender, EventArgs e)
        {
            // The lookup is enabled only while the box is ticked. Unticking clears its choice, and
            // ticking unticks the card box, so card and currency are never both ticked.
            avRechFileMonnaie.Enabled = vCheckBoxMonnaie.Checked;
            if (vCheckBoxMonnaie.Checked == false)
            {
                avRechFileMonnaie.ResetObject();
            }
            else
                if (vCarte.Checked) vCarte.Checked = false;

        }

        /// <summary>
        /// Ticking the card makes CarteCredit the only type. Unticking clears the type only while
        /// it is still CarteCredit, so a different type just picked in the list, which unticks the
        /// card, stays ticked.
        /// </summary>
        private void vCarte_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the card box disables the currency lookup and unchecks the currency box.
            if (avRechFileMonnaie.Enabled == true && vCarte.Checked == true)
            {
                avRechFileMonnaie.Enabled = false;
            }
            if (vCarte.Checked && vCheckBoxMonnaie.Checked) vCheckBoxMonnaie.Checked = false;
            // The card is the method's type
            if (vCarte.Checked)
                Type(ComportementReglement.CarteCredit);
            else if ((Comportement() & ComportementReglement.Type_Reglement) == ComportementReglement.CarteCredit)
                Type(0);
        }
    }
}
