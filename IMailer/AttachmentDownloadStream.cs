using System.IO;
using LienSGBDM;
using norroZo.IMail;
using RepGestionBase.Utilitaire.IMessage;
using TemplateObjet;

namespace IMailer
{
	/// <summary>
	/// Contenu d'une pièce jointe lu depuis la base locale (glisser-déposer vers le bureau) : le
	/// fichier est écrit en temporaire, puis effacé à la fermeture du flux
	/// </summary>
	public class AttachmentDownloadStream : FileStream
	{
		public AttachmentDownloadStream(ProgressTraitment Traitment, MetierMsgAttachement Attachment)
			: base(Telecharge(Traitment, Attachment), FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose)
		{
		}

		static string Telecharge(ProgressTraitment Traitment, MetierMsgAttachement Attachment)
		{
			string Fichier = Path.GetTempFileName();
			MetierMsg.DownloadAttachment(new ContexteFrontEnd(Traitment), Attachment, Fichier);
			return Fichier;
		}
	}
}
