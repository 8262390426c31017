using System.Windows.Forms;
using RepGestionBase.Utilitaire.IMessage;

namespace IMailer
{
	/// <summary>
	/// Etat d'une pièce jointe dans la liste : pas encore sur le poste (New), en cours de
	/// récupération (Download), récupération en pause (Paused), en erreur (Error), complète (OK)
	/// </summary>
	public enum AttachmentStatus
	{
		New,
		Download,
		Paused,
		Error,
		OK
	}

	/// <summary>
	/// Pièce jointe d'un message dans la liste ListePJ
	/// </summary>
	public class AttachmentItem : ListViewItem
	{
		public readonly MetierMsgAttachement Attachment;
		public AttachmentStatus Status = AttachmentStatus.New;
		/// <summary>Pourcentage récupéré pendant un téléchargement</summary>
		public int Pourcentage = 0;
		/// <summary>Fichier où l'enregistrer une fois récupérée, "" pour Mes documents</summary>
		public string ChosenPath = "";

		public AttachmentItem(string Text, int ImageIndex, MetierMsgAttachement Attachment)
			: base(Text, ImageIndex)
		{
			this.Attachment = Attachment;
		}

		/// <summary>Texte affiché sous l'icône</summary>
		public string Txt
		{
			get { return Text; }
		}
	}
}
