using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using RepClient;
using RepGestionBase.Utilitaire.MessageLog;

namespace AvControl
{
	/// <summary>
	/// Demande le nom et le mot de passe d'un utilisateur qui détient le droit Msg.CSTRights. Le
	/// mot de passe est vérifié par le service de réplication (login sur une liaison à part) ;
	/// tout refus du service refuse l'autorisation. Fermée sur OK, Msg.Nom est l'utilisateur qui a
	/// autorisé.
	/// </summary>
	public class FormPW : ObnoTor.VForm
	{
		private MsgLogin _Msg;
		private Label _Droit = new Label();
		private TextBox _Utilisateur = new TextBox();
		private TextBox _Password = new TextBox();
		private Label _Erreur = new Label();

		public FormPW(MsgLogin Msg)
		{
			_Msg = Msg;
			Text = LoadPack.Translate("Autorisation");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(340, 156);

			_Droit.SetBounds(8, 8, 324, 32);
			_Droit.Text = Msg.CSTRights == IOLicence.CSTRights.NoRightsNeeded ? "" : TemplateObjet.EnumDescription.ReturnDescription(Msg.CSTRights);
			Label LUtil = new Label();
			LUtil.Text = LoadPack.Translate("Utilisateur");
			LUtil.SetBounds(8, 46, 100, 20);
			_Utilisateur.SetBounds(112, 44, 220, 20);
			_Utilisateur.Text = Msg.Nom;
			_Utilisateur.ReadOnly = Msg.Nom != "";
			Label LPass = new Label();
			LPass.Text = LoadPack.Translate("Mot de passe");
			LPass.SetBounds(8, 72, 100, 20);
			_Password.SetBounds(112, 70, 220, 20);
			_Password.UseSystemPasswordChar = true;
			_Erreur.SetBounds(8, 96, 324, 24);
			_Erreur.ForeColor = Color.Red;

			Button ok = new Button();
			ok.Text = LoadPack.Translate("OK");
			ok.SetBounds(176, 124, 75, 24);
			ok.Click += new EventHandler(ok_Click);
			Button cancel = new Button();
			cancel.Text = LoadPack.Translate("Annuler");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(257, 124, 75, 24);
			cancel.Click += delegate(object sender, EventArgs e) { Close(); };

			Controls.AddRange(new Control[] { _Droit, LUtil, _Utilisateur, LPass, _Password, _Erreur, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			FocusControl = _Utilisateur.ReadOnly ? _Password : _Utilisateur;
		}

		public string Utilisateur
		{
			get { return _Utilisateur.Text; }
			set { _Utilisateur.Text = value; }
		}

		public string Password
		{
			get { return _Password.Text; }
			set { _Password.Text = value; }
		}

		/// <summary>Raison du dernier refus, vide avant toute vérification</summary>
		public string Erreur
		{
			get { return _Erreur.Text; }
		}

		private void ok_Click(object sender, EventArgs e)
		{
			string Raison;
			Cursor = Cursors.WaitCursor;
			try
			{
				Raison = Verifier(_Utilisateur.Text.Trim(), _Password.Text, _Msg.CSTRights);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			if (Raison != null)
			{
				_Erreur.Text = Raison;
				_Password.Text = "";
				return;
			}
			_Msg.Nom = _Utilisateur.Text.Trim().ToLower();
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Ouvre une liaison à part vers le service de la session et s'y connecte sous Utilisateur :
		/// le service vérifie le mot de passe, le profil et la licence. Rend null si le service
		/// accepte et que les droits de l'utilisateur contiennent Droit, sinon la raison du refus.
		/// </summary>
		public static string Verifier(string Utilisateur, string Password, IOLicence.CSTRights Droit)
		{
			RepStream Session = LienSGBDM.SGBDM.Replicateur;
			if (Session == null || string.IsNullOrEmpty(Session.Host) || Utilisateur == "")
				return LoadPack.Translate("Nom d'utilisateur ou mot de passe incorrect");

			RepStream Verification = new RepStream();
			try
			{
				Verification.Open(null, Session.Host, Utilisateur, Password, new OpenConfig(), Session.Port);
				if (Verification.CurrentRights == null || !Verification.CurrentRights.ContainsAll(Droit))
					return LoadPack.Translate("Cet utilisateur n'a pas le droit requis");
				return null;
			}
			catch (Exception Err)
			{
				return Err.Message;
			}
			finally
			{
				Verification.Close(RepClient.Constantes.RepBrokeReason.NotBroken);
			}
		}
	}
}
