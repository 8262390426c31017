/*
 * Reads a text import file line by line with the configured encoding, after skipping a configured
 * number of leading lines. Each usable line goes first to the base class's field extraction and
 * then to its header callback. When header merging is on, lines that start with the configured
 * header text are stored instead of processed. The stored header is then appended, with the
 * configured separator, to each data line that follows.
 */
using System;
using System.IO;
using mellaNia.Common;

namespace mellaNia.EDI
{
    /// <summary>
    /// Lecteur classique
    /// Retour les valeurs des champs et l'état de la mise à jour
    /// </summary>
	public class LecteurNormal : LecteurFile
	{
        /// <summary>
        /// Holds the last line recognised as a header. It starts empty, so data lines read before
        /// any header get only the separator, or nothing, appended.
        /// </summary>
        private string _ligneEntete = "";

		/// <summary>
		/// Lecture d'un fichier
		/// </summary>
		/// <param name="NameFile">Nom du fichier</param>
		public LecteurNormal(string NameFile, InfoImportation InfoImportation, TraitmentEntete TraitmentEntete, Utilitaire.IExtracteur IExtracteur, TImp TypeImport)
            : base(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport)
		{

		}

		/// <summary>
		/// Lecture du fichier
		/// </summary>
		protected override void Traitement(TemplateObjet.ProgressTraitment Source)
		{
			StreamReader _FileTraitment = null;

			try
			{
				_FileTraitment = new StreamReader(_NameFile, _Encoding());

				#region Saut de lignes

				// Gives the number of leading lines to discard. If the file is shorter, the
				// EndOfStream check stops the skip at the end of the file.
				int x = Convert.ToInt32(_InfoImportation[OptionImportion.SautLigne].Donnee);
				for (int i = 0; i < x; i++)
				{
					if (!_FileTraitment.EndOfStream)
						_FileTraitment.ReadLine();
				}

				#endregion

				while (!_FileTraitment.EndOfStream)
				{
                    string ligne = _FileTraitment.ReadLine();

                    if (_InfoImportation.ContainsKey(OptionImportion.FusionEntete) && _InfoImportation[OptionImportion.FusionEntete].TBool == TBool.True)
                    {
                        string entete = _InfoImportation[OptionImportion.Entete].String.Trim().ToLower();
                        // An empty configured header turns matching off. A line shorter than the
                        // header cannot match and also gets no header appended.
                        if (entete.Length > 0 && ligne.Length >= entete.Length)
                        {
                            // Both sides are lowercased, so the match ignores case. The configured
                            // header is trimmed but the line is not. For example, header "ENT"
                            // matches "Ent;42"; that line is stored and is not extracted itself.
                            if (ligne.Substring(0, entete.Length).ToLower() == entete)
                            {
                                _ligneEntete = ligne;
                                continue;
                            }
                            else
                            {
                                // A separator value not listed here leaves the line unchanged.
                                switch ((TSeparateur)_InfoImportation[OptionImportion.Separateur].Donnee)
                                {
                                    case TSeparateur.Aucun: ligne += _ligneEntete; break;
                                    case TSeparateur.Espace: ligne += " " + _ligneEntete; break;
                                    case TSeparateur.PointVirgule: ligne += ";" + _ligneEntete; break;
                                    case TSeparateur.Tabulation: ligne += '\t' + _ligneEntete; break;
                                    case TSeparateur.Tube: ligne += "|" + _ligneEntete; break;
                                    case TSeparateur.Virgule: ligne += "," + _ligneEntete; break;
                                }
                            }
                        }
                    }

					// Evite les lignes vides et/ou caractère null
					if (ligne.Length > 10)
					{
						// Extraction receives the line without null characters, while the header
						// callback on the next line receives the unfiltered line.
						_ExtactionChamps(FiltreZero(ligne));

						_TraitmentEntete(Source, ligne);
					}
				}
			}
			finally
			{
				// Closes the reader even when reading or a callback throws.
				if (_FileTraitment != null)
					_FileTraitment.Close();
			}
		}

        /// <summary>
        /// Builds a new string that keeps every character except U+0000. For example, "AB\0C" gives
        /// "ABC".
        /// </summary>
        private string FiltreZero(string donnee)
        {
            string resulat = "";
            char[] chars = donnee.ToCharArray();
            foreach (char item in chars)
            {
                if (item != 0)
                {
                    resulat += item;
                }
            }
            return resulat;
        }
	}
}
