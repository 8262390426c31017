/*
 * Builds the window for writing an internal message, and prefills it as a reply, a reply to all or
 * a forward when an existing message is passed. Sending copies the recipients, subject, body and
 * attachments out of the controls. It then runs a Traitment that turns the names into recipients,
 * encodes the body as HTML lines and sends the message. The form closes only when this succeeds;
 * an unknown name is shown on the recipient field instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using norroZo.IMail;
using RepGestionBase.Utilitaire.IMessage;
using TemplateObjet;

namespace IMailer
{
	/// <summary>
	/// Rédaction d'un message interne : nouveau (Email null), réponse à l'expéditeur, réponse à
	/// tous (AnswerAll) ou réexpédition avec ses pièces jointes (Reexpedition). Les destinataires
	/// sont les noms des profils, séparés par « ; ».
	/// </summary>
	public class IMailCompose : ObnoTor.VForm
	{
		readonly MelnoBex.VTextBox _A = new MelnoBex.VTextBox();
		readonly MelnoBex.VTextBox _Sujet = new MelnoBex.VTextBox();
		readonly TextBox _Corps = new TextBox();
		readonly ListePJ _PJ = new ListePJ();

		public IMailCompose(MetierMsg Email, bool AnswerAll, bool Reexpedition)
		{
			Text = LoadPack.Translate("Nouveau message");
			Size = new System.Drawing.Size(700, 550);

			ToolStrip Outils = new ToolStrip();
			Outils.Items.Add(LoadPack.Translate("Envoyer"), null, delegate { Envoyer(); });
			Outils.Items.Add(LoadPack.Translate("Joindre un fichier"), null, delegate { Joindre(); });

			TableLayoutPanel Entete = new TableLayoutPanel();
			Entete.Dock = DockStyle.Top;
			Entete.Height = 56;
			Entete.ColumnCount = 2;
			Entete.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60));
			Entete.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			Entete.Controls.Add(new Label { Text = LoadPack.Translate("A :"), AutoSize = true }, 0, 0);
			Entete.Controls.Add(_A, 1, 0);
			Entete.Controls.Add(new Label { Text = LoadPack.Translate("Sujet :"), AutoSize = true }, 0, 1);
			Entete.Controls.Add(_Sujet, 1, 1);
			_A.Dock = DockStyle.Fill;
			_Sujet.Dock = DockStyle.Fill;

			_PJ.Dock = DockStyle.Bottom;
			_PJ.Height = 90;
			_Corps.Multiline = true;
			_Corps.ScrollBars = ScrollBars.Vertical;
			_Corps.Dock = DockStyle.Fill;

			// The body is added first so that it is docked last and fills the space left by the
			// toolbar, the header and the attachment list.
			Controls.Add(_Corps);
			Controls.Add(_PJ);
			Controls.Add(Entete);
			Controls.Add(Outils);

			if (Email != null)
			{
				if (Reexpedition)
				{
					// A forwarded message keeps its attachments but starts with an empty recipient
					// field.
					_Sujet.Text = LoadPack.Translate("TR :") + " " + Email.Subject;
					_PJ.AddPiecesJointes(Email.Attachments);
				}
				else
				{
					_Sujet.Text = LoadPack.Translate("RE :") + " " + Email.Subject;
					// The sender comes first. A reply to all then adds each other recipient once
					// and skips the connected user, so sender Paul with recipients Anne, Paul and
					// the user gives "Paul ; Anne".
					List<string> Dest = new List<string>();
					Dest.Add(Email.SenderName);
					if (AnswerAll)
						foreach (string Nom in Email.GetDestinataires())
							if (!Dest.Contains(Nom) && Nom != SGBDM.Replicateur.CurrentUser.Name) Dest.Add(Nom);
					_A.Text = string.Join(" ; ", Dest.ToArray());
				}
				// The quote turns each <br/> into a line break, removes every other tag and
				// decodes entities, so "a<br/><b>b</b> &amp; c" becomes "a", then "b & c".
				_Corps.Text = Environment.NewLine + Environment.NewLine + "----- " + Email.SenderName + " -----" + Environment.NewLine
					+ HttpUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(Email.HTMLMessageBody.Replace("<br/>", Environment.NewLine), "<[^>]*>", ""));
			}
		}

		void Joindre()
		{
			using (OpenFileDialog Dlg = new OpenFileDialog())
			{
				Dlg.Multiselect = true;
				if (Dlg.ShowDialog(this) != DialogResult.OK) return;
				foreach (string Fichier in Dlg.FileNames)
				{
					bool Resized;
					// Les images sont réduites et passées en JPEG (voir MetierMsgAttachement)
					_PJ.AddPieceJointe(MetierMsgAttachement.CreateFromImage(Fichier, System.IO.Path.GetFileName(Fichier), false, out Resized));
				}
			}
		}

		void Envoyer()
		{
			// The field values are copied before the Traitment starts, so its delegates use these
			// copies and not the controls.
			string[] Noms = _A.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			string Sujet = _Sujet.Text;
			string Corps = _Corps.Text;
			List<MetierMsgAttachement> PJs = _PJ.GetAttachments();
			// Un destinataire inconnu est signalé sur le champ « A : », rien n'est envoyé
			string Inconnu = null;
			Traitment T = new Traitment(LoadPack.Translate("Envoi du message"));
			T.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{
				ContexteFrontEnd Ctx = new ContexteFrontEnd(Source);
				MetierMsg Msg = new MetierMsg(SGBDM.Replicateur.CurrentUser.Name, Sujet);
				IDbConnection cnx = Ctx.Pool.GetConnection(Source);
				string Nom;
				try
				{
					Nom = Msg.AddDestinataireNoms(cnx, Noms);
				}
				finally
				{
					// The connection goes back to the pool even if the name lookup throws.
					Ctx.Pool.Delock(cnx);
				}
				// A non-null result is a recipient that was not found; the message is then neither
				// filled nor sent.
				if (Nom != null)
				{
					Inconnu = LoadPack.StringFormat("Le destinataire {0} est inconnu !", Nom);
					return;
				}
				// The trailing carriage return is trimmed from each line and the line is
				// HTML-encoded, so CRLF text gives one row per line and a typed "<b>" shows as
				// text.
				foreach (string Ligne in Corps.Split('\n'))
					Msg.AppendLine(HttpUtility.HtmlEncode(Ligne.TrimEnd('\r')));
				Msg.AddAttachment(PJs.ToArray());
				Msg.Send(Ctx);
			};
			T.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				// After an error the form stays open; otherwise it closes unless a recipient was
				// unknown.
				if (Error == null && Inconnu != null) new ObnoTor.VCtrlHotSpot(_A, Inconnu);
				else if (Error == null) Close();
			};
			T.BeginExecute(this, new object[] { });
		}
	}
}
