/*
 * Defines XML-serializable types for a message body that pairs raw text with attachments whose
 * content is kept as Base64 text.
 */
using System;
using System.Xml.Serialization;
using TemplateObjet;

namespace RepGestionBase.Utilitaire.IMessage.Compatibilty
{
	[Serializable]
	public class RensarenMsgAttachment
	{
		public string Name = "";
		public string B64Encoded = "";

		[Obsolete("Ne pas utiliser RensarenMsgAttachment, utilisez MetierMsgAttachment")]
		public RensarenMsgAttachment()
		{ }

		public byte[] GetBuffer()
		{
			// Turns B64Encoded back into bytes; the empty default gives an empty array, and text
			// that is not valid Base64 makes FromBase64String throw FormatException.
			return Convert.FromBase64String(B64Encoded);
		}
	}

	/// <summary>
	/// Le corps du message au format itext. 
	/// </summary>
	[Serializable]
	public class RensarenIMailBody : SerializableXml<RensarenIMailBody>
	{
		public string RawBody = "";

		/// <summary>
		/// Defaults to null rather than an empty array, so readers must test for null before
		/// looping.
		/// </summary>
		public RensarenMsgAttachment[] RawAttachments = null;

		public RensarenIMailBody()
		{
		}
	}
}
