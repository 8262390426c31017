using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using LoadResources;
using logger;

namespace RepGestionBase.Utilitaire.IMessage
{
	/// <summary>
	/// MessageAttachement
	/// </summary>
	public class MetierMsgAttachement
	{
		// On a vu que la taille envoyée d'une image par défaut via la gestion des msg était trop grande, 
		// ainsi, des images avec certaines résolutions se retrouavaient avec des tailles jusqu'à 4Mo lors de l'envoie de messages !!
		// 24/07/06, les images sont réduite en taille à la base 
		public const int ImgRecommendedSize = 1024;

		/// <summary>
		/// Limit in megabytes, so 16 gives 16777216 bytes when compared.
		/// </summary>
		public const int MaxPJsSize = 16; // Taille maximale d'une pj en Mo
		public const int MaxImageSize = 200 * 1024;

		//--------------------------------------------
		// Données persistantes dans Sql / Xml

		// Permet de retrouver le dossier correspondant à cette pj (uniquement pour des réceptions sql)
		public string NoAttachment = "";

		// Nom fichier attaché / Name = Header name
		public string Name = "";

		//--------------------------------------------
		// Données Cache

        // ~ Warning Stream bound to file, we also create this stream when user load attachment from message
		public Stream AttachmentDataSource = null;

		// Si le stream est associé à un fichier existant, indique le nom avec lequel l'associer (en cas de fermeture)
		public string AttachmentDataSourceFilename = "";
		// Si le stream est associé à un fichier temporaire, indique le nom avec lequel location temporairement des données (en cas de fermeture)
		public string AttachmentDataTmpFilename = "";

		// Sur fichiers source crée temporairement de toutes pièces !
		bool DeleteAfterSend = false;

		// Size = length in Bytes.
		public int Size = 0;

		private MetierMsgAttachement()
		{
		}

		/// <summary>
		/// The finalizer closes the stream and deletes temporary files that were never explicitly
		/// finished.
		/// </summary>
		~MetierMsgAttachement()
		{
			Finished();
		}

		/// <summary>
		/// Can be called more than once: the stream is set to null and file deletion checks that
		/// the file exists.
		/// </summary>
		public void Finished()
		{
			if (AttachmentDataSource != null)
			{
				try
				{
					try
					{
						AttachmentDataSource.Close();
					}
					finally
					{
						// The source file is deleted only when the stream was open; without a
						// stream the file stays even if DeleteAfterSend is set.
						if (DeleteAfterSend && File.Exists(AttachmentDataSourceFilename))
							File.Delete(AttachmentDataSourceFilename);
					}
				}
				finally
				{
					AttachmentDataSource = null;
				}
			}

			if (AttachmentDataTmpFilename != "" && File.Exists(AttachmentDataTmpFilename)) File.Delete(AttachmentDataTmpFilename);
		}

		public static MetierMsgAttachement CreateFromFile(string Filename, string AttachmentName, bool Delete)
		{
			MetierMsgAttachement Attachment = new MetierMsgAttachement();
			Attachment.AttachmentDataSourceFilename = Filename;
			Attachment.DeleteAfterSend = Delete;
			FileStream F = File.OpenRead(Filename);
			// Size is an int, so files of 2 GB or more overflow when cast.
			Attachment.Size = (int)F.Length;
			F.Close();
			
			Attachment.Name = AttachmentName;
			return Attachment;
		}

		public static MetierMsgAttachement CreateFromFile(string Path)
		{
			MetierMsgAttachement Attachment = new MetierMsgAttachement();
			Attachment.AttachmentDataSourceFilename = Path;
			FileStream F = File.OpenRead(Path);
			Attachment.Size = (int)F.Length;
			F.Close();
			Attachment.DeleteAfterSend = false;
			Attachment.Name = System.IO.Path.GetFileNameWithoutExtension(Path);
			return Attachment;
		}

		public static MetierMsgAttachement CreateFromBytes(byte[] Bytes, string AttachmentName)
		{
			return CreateFromStream(new MemoryStream(Bytes), AttachmentName);
		}

		public static MetierMsgAttachement CreateFromStream(Stream Stream, string AttachmentName)
		{
			return new MetierMsgAttachement
			{
				AttachmentDataSource = Stream,
				Size = (int)Stream.Length,
				Name = AttachmentName
			};
		}

		public static MetierMsgAttachement CreateFromDatabase(string No_Attachment, string Name, int Size)
		{
			return new MetierMsgAttachement
			{
				NoAttachment = No_Attachment,
				Name = Name,
				Size = Size
			};
		}

		/// <summary>
		/// Re-encodes an image file as JPEG, shrinking it if it is too large or is a BMP; a file
		/// that will not load as an image is attached as is.
		/// </summary>
		public static MetierMsgAttachement CreateFromImage(string Filename, string AttachmentName, bool Delete, out bool Resized)
		{
			Resized = false;

			// First select PJ, if this pj is a img file use C#engin
			Image Image = null;

			try
			{
				// Image.FromFile keeps the file locked until Dispose, which runs only after the
				// copy in memory has been made.
				Image = System.Drawing.Image.FromFile(Filename);
			}
			catch (Exception)
			{
				// If we catch an exception here, this mean that we manage no image file
			}

			if (Image != null)
			{
				// Sur les Image sélectionnées, on les remplace par des images
				// De au maximum 1024x1024 pixels
				Image img;

				// If image is > ImgRecommendedSize || if BMP  => Jpeg it
				if ((Image.Size.Width > ImgRecommendedSize || Image.Size.Height > ImgRecommendedSize) || string.Equals(Path.GetExtension(Filename), ".bmp", StringComparison.OrdinalIgnoreCase))
				{
					Resized = true;
					img = LoadPack.RetailImg(Image, ImgRecommendedSize);
				}
				else
				{
					img = Image;
				}
				
				// Jpeg it all
				MemoryStream ms = new MemoryStream();
				img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
				
				ms.Seek(0, SeekOrigin.Begin);
				Image.Dispose();
				if (img != Image) img.Dispose();
				
				// The limit is checked on the final JPEG size, e.g. 16*1024*1024 = 16777216 bytes.
				if (ms.Length > MaxPJsSize * 1024 * 1024)
					throw new UEG_Exception(0x020000A5, MaxPJsSize); // Vous ne pouvez pas joindre de fichier plus grand que MaxPJsSize Mo

				MetierMsgAttachement Attachment = new MetierMsgAttachement();
				// DeleteAfterSend only acts on the source file while a stream is attached; here
				// the attached stream is the JPEG in memory.
				Attachment.DeleteAfterSend = Delete;
				Attachment.AttachmentDataSource = ms;
				Attachment.Name = AttachmentName;
				Attachment.Size = (int)ms.Length;

				return Attachment;
			}
			else
			{
				// When we haven't manage to image file, we do it normal
				return CreateFromFile(Filename, AttachmentName, Delete);
			}
		}
	}
}
