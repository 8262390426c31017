using System;
using System.IO;
namespace GFiles
{
	/// <summary>
	/// Description résumée de GestFile.
	/// </summary>
	public class GestFile
	{
		private string	_filename;
		public string Filename
		{
			get { return _filename; }
		}

		// On utilise un pointeur interne pour parcourir le fichier
		private int		current_pos;
		public int Current_Pos
		{
			get { return current_pos;}
		}
		// dernier enregistrement lu
		public GFRecord dernier_lu = null;
		public int index_dernier_lu = 0;

		public GestFile(string filename)
		{
			_filename = filename;
			current_pos = 0;
		}


		/// <summary>
		/// The Ean form is always tried first. The CoupleMag form is built only when the
		/// GFRecordEan constructor throws on these bytes.
		/// </summary>
		protected GFRecord CreateBuffer(byte[] array)
		{
			GFRecord p = null;
			try
			{	// essai avec GFRecordEan
				p = new GFRecordEan(array);
			}
			catch
			{	// essai avec GFRecordCoupleMag
				p = new GFRecordCoupleMag(array);
			}
			// renvoit l'objet GFRecord créé
			return p;
		}

		/// <summary>
		/// Integer division ignores a trailing partial record. With SizeOf 20 and 45 bytes, this
		/// gives 2.
		/// </summary>
		public int Records()
		{
			try
			{
				FileInfo fi = new FileInfo(_filename);
				// on remarque que le nombre de records est égal
				//	à la longueur du fichier divisée par la taille de GFRecord !!
				return (int)(fi.Length/GFRecord.SizeOf);
			}
			catch(Exception e)
			{
				throw new Exception(string.Format("Err. Records sur {0} : {1}", _filename, e.Message), e);
			}
		}

		// Ajoute un enregistrement sur le fichier
		public void Add(GFRecord record)
		{
			// on crée un objet FileStream ainsi et on l'ouvre en écriture en mode "ajout"
			FileStream fs = null;
			try
			{	fs = new FileStream(_filename, FileMode.Append, FileAccess.Write);
				// The write comes first so that Records() already counts the appended record. A
				// file of 3 records makes index_dernier_lu 3.
				fs.Write(record.ToArray(), 0, GFRecord.SizeOf);
				// on FLUSH
				fs.Flush();
				// On met à jour un certain nombre de variables de la classe
				index_dernier_lu = Records()-1;
				dernier_lu = record;
			}
			catch(Exception e)
			{
				throw new Exception(string.Format("Err. Add -> File sur {0} : {1}", _filename, e.Message), e);
			}
			finally
			{	if(fs != null) fs.Close();
			}
		}

		public void Set()
		{
			// on se recale en début de fichier
			Set(0);
		}

		public void Set(int pos)
		{
			// on se recale dans le fichier à la position pos
			current_pos = pos;
		}

		/// <summary>
		/// This needs an earlier Get or Add. Otherwise dernier_lu is null and the call ends in the
		/// wrapped exception.
		/// </summary>
		public void Put()
		{
			// on crée un objet FileStream ainsi et on l'ouvre en écriture en mode "normal"
			FileStream fs = null;
			try
			{	fs = new FileStream(_filename, FileMode.Open);
				fs.Seek((long)index_dernier_lu*GFRecord.SizeOf, SeekOrigin.Begin);
				fs.Write(dernier_lu.ToArray(), 0, GFRecord.SizeOf);
				// on FLUSH
				fs.Flush();
			}
			catch(Exception e)
			{
				throw new Exception(string.Format("Err. Put : {0}", e.Message), e);
			}
			finally
			{	if(fs != null) fs.Close();
			}
		}

		/// <summary>
		/// The range check sits outside the try, so GFRecordNotFoundException reaches the caller
		/// unwrapped.
		/// </summary>
		public void Get(int pos)
		{
			// on vérifie que l'enregistrement recherché existe
			//	notamment si la position est strictement inférieure à Records()
			if(!(pos >= 0 && pos < Records()))
				throw new GFRecordNotFoundException("Record not found");
			// on crée un objet FileStream et on l'ouvre en lecture
			// sinon exception
			FileStream fs = null;
			try
			{	fs = new FileStream(_filename, FileMode.Open);
				fs.Seek((long)pos*GFRecord.SizeOf, SeekOrigin.Begin);
				// On lit l'enregistrement
				byte[] buf = new byte[GFRecord.SizeOf];
				fs.Read(buf, 0, GFRecord.SizeOf);
				// CreateBuffer...+ on met à jour la variable dernier_lu ce sera le dernier record lu
				dernier_lu = CreateBuffer(buf);
				// + la variable index_dernier_lu
				index_dernier_lu = pos;
			}
			catch(Exception e)
			{
				throw new Exception(string.Format("Err. Get : {0}", e.Message), e);
			}
			finally
			{	if(fs != null)
					fs.Close();
			}			
		}

		// Passer à l'enregistrement suivant
		public void Next()
		{
			// Get throws before the increment, so an out-of-range read leaves current_pos where it
			// was.
			Get(current_pos);
			current_pos++;
		}

		// Passer à l'enregistrement précédent
		public void Previous()
		{
			// This reads the record at current_pos, then moves back. The record returned is the
			// current one, not the one before it.
			Get(current_pos);
			current_pos--;
		}

		// Suppression de l'enregistrement courant
		public void Delete()
		{
			if(!(index_dernier_lu >= 0 && index_dernier_lu < Records()))
				return;

			//	On sait lire et écrire,
			//	On va utiliser la "technique" suivante :
			//	Pour chaque enregistrement à partir de index_dernier_lu jusqu'à la fin du fichier
			//		on lit l'enregistrement i + 1, puis on le met à l'emplacement i,
			//	ainsi on taille le fichier.
			// on crée un objet FileStream et on l'ouvre en lecture/écriture
			FileStream fs = null;
			try
			{	fs = new FileStream(_filename, FileMode.Open);
				// Records() keeps the old count until SetLength. The last pass reads past the end,
				// gets no bytes and writes zeros into the last slot, which SetLength then cuts
				// off.
				for(long i = index_dernier_lu; i < Records(); ++i)
				{	// ici on fait un positionnement en étant en lecture
					fs.Seek((i+1)*GFRecord.SizeOf, SeekOrigin.Begin);
					// On lit l'enregistrement + n après
					byte[] buf = new byte[GFRecord.SizeOf];
					fs.Read(buf, 0, GFRecord.SizeOf);
					// ici on fait un positionnement en étant en Ecriture
					fs.Seek(i*GFRecord.SizeOf, SeekOrigin.Begin);
					fs.Write(buf, 0, GFRecord.SizeOf);
				}
				// ici on tronque le fichier (Chg sa taille) en lui redonnant la taille standard
				fs.SetLength((Records()-1)*GFRecord.SizeOf);
			}
			catch(Exception e)
			{
				throw new Exception(string.Format("Err. Delete : {0}", e.Message), e);
			}
			finally
			{	if(fs != null)
					fs.Close();
			}
		}

		//exprime la taille du fichier en nombre de records
		public void Truncate(int pos)
		{
			// pos counts records, not bytes. For example, 5 records of 20 bytes leave 100 bytes.
			FileStream fs = null;
			try
			{	fs = new FileStream(_filename, FileMode.Open);
				// chg la taille du fichier
				fs.SetLength(pos*GFRecord.SizeOf);
			}
			catch(Exception e)
			{
				throw new Exception(string.Format("Err. Truncate : {0}", e.Message), e);
			}
			finally
			{	if(fs != null)
					fs.Close();
			}
		}


	}
}
