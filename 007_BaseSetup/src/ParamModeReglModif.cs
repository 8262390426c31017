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
        private MetierReglement _MetierReglement = null;

		public ParamModeReglModif()
		{
			InitializeComponent();			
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

            // The code field is disabled in the designer, so it can only be typed on creation.
            schemaTextBoxAbrev.Enabled = true;
            // The designer starts with the currency box checked; a new method starts without a
            // currency.
            vCheckBoxMonnaie.Checked = false;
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

            // A linked currency takes precedence: when it is checked, the card box is ignored and
            // the behaviour is Monnaie.
            if (vCheckBoxMonnaie.Checked)
            {
                _MetierReglement.SetReglementNoMonnaies(avRechFileMonnaie.ChoixNo);
                _MetierReglement.SetReglementComportementReglement( ComportementReglement.Devise );
            }
            else
            {
                // Without a currency the link is cleared, so an earlier currency does not survive
                // a save.
                _MetierReglement.SetReglementNoMonnaies(null);

                if( vCarte.Checked)
                    _MetierReglement.SetReglementComportementReglement(ComportementReglement.CarteCredit);
                else
                    _MetierReglement.SetReglementComportementReglement(0);

            }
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
                // The currency number is read only when the method is known to have one.
                avRechFileMonnaie.ChoixNo = (long)_MetierReglement.GetReglementNoMonnaies(); 
            }
            else
                vCheckBoxMonnaie.Checked = false;

            schemaTextBoxAbrev.Text = _MetierReglement.GetReglementTypeReg();
            schemaTextBoxLibelle.Text = _MetierReglement.GetReglementLibelle();
            schemaTextBoxCourt.Text = _MetierReglement.GetReglementLibelleCourt();

            // The card case is read from the payment type rather than from the behaviour flags,
            // and a card method shows an empty behaviour list.
            if ((int)_MetierReglement.GetReglementTypeReglement() ==   (int)ComportementReglement.CarteCredit)
                vCarte.Checked = true;
            else
            {
                ComportementReglement MesComportement = _MetierReglement.GetReglementComportementReglement();
                vCarte.Checked = false;
                foreach (ComportementReglement Comportement in Enum.GetValues(typeof(ComportementReglement)))
                {
                    // A flag is listed only when all its bits are set; zero is skipped because it
                    // would always match, and values from 524288 up are never listed.
                    if ((int)(MesComportement & Comportement) == (int)Comportement
                        && Comportement != 0 && (int)Comportement < 524288 )
                    {
                        bListView1.Items.Add(new Listes.BListViewItem(TemplateObjet.EnumDescription.ReturnDescription(Comportement)));
                    }
                }
                // The payment type's own description is appended after the behaviour flags, so it
                // is always the last row.
                bListView1.Items.Add(new Listes.BListViewItem(TemplateObjet.EnumDescription.ReturnDescription(_MetierReglement.GetReglementTypeReglement())));
            }

            vCheckBox1.Checked = _MetierReglement.GetReglementRemiseAveugle();
        }

        protected override bool CheckData()
        {
            // Each error code from the check points the user at its field; code 4 aborts with an
            // exception.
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
            avRechFileMonnaie.Enabled = vCheckBoxMonnaie.Checked;
            if (vCheckBoxMonnaie.Checked == false)
            {
                avRechFileMonnaie.ResetObject();
            }
            else
                if (vCarte.Checked) vCarte.Checked = false;

        }

        private void vCarte_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the card box only disables the currency lookup; the currency box itself
            // stays checked.
            if (avRechFileMonnaie.Enabled == true && vCarte.Checked == true)
            {
                avRechFileMonnaie.Enabled = false;
            }
        }
    }
}
