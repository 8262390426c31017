/*
 * Prints a barcode entry session (inventory, delivery, supplier return, transfer or price change)
 * on the ticket printer. It prints a bold title and the header date and label, then codes found in
 * Critcode grouped by model, then codes with no Critcode, then totals, the store footer and a cut.
 * _Print drives the sequence. genereRequete builds each query and, for the header, also prints the
 * title, so it needs the port open. The row handlers share the current model fields and the last
 * model and criteria printed, so those lines appear only when they change.
 */
using System;
using System.Globalization;
using LoadResources;
using logger;
using IOLicence;
using Port;
using Port.Params;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using LienSGBDM;
using TemplateObjet.API;

namespace ImpressionDirect.SaisieBar
{
	/// <summary>
	/// Impression de la saisie au code barre.
	/// </summary>
	public class EditSaisieBarre : CodePos, IEditPort
	{
		#region attribut

		/// <summary>
		/// Columns of the current recognized row, filled by readerligne_DatasTraitment and read by
		/// editeEnteteModele.
		/// </summary>
		private string _libmodele;
		private string _libniv1;
		private string _libniv2;
		private string _libniv3;
		private string _libniv4;
		private string _libtaille;
		private string _code_modele;
		private string _libcrit = null;
		private string _marque;
		private string _code_rfs;
		private OptionSaisieBarre _Params = null;
		/// <summary>
		/// Lines written through the WriteLn override; nothing on the instance resets it.
		/// </summary>
		private int _CptCut = 0;
		/// <summary>
		/// Width in characters of the amount columns and of the total quantity.
		/// </summary>
		private int TailleMontant = 8;
		#endregion

		#region constructeur
		public EditSaisieBarre()
		{
		}
		#endregion

		#region methode
		/// <summary>
		/// Fonction permettant d'imprimer la saisie au code barre
		/// </summary>
		/// <param name="donnees">Les paramètres nécessaires à l'édition, entre autre le No de la saisie code barre</param>
		/// <param name="Traitment">l'objet permettant d'afficher la fenêtre d'arrêt du traitement</param>
		public void Print(ProgressTraitment Traitment, params object[] donnees)
		{
			// The first element of donnees must be an OptionSaisieBarre, or the cast throws.
			_Print((OptionSaisieBarre) donnees[0]);
		}


		/// <summary>
		/// Fonction permettant d'imprimer 
		/// </summary>
		/// <param name="param">Les paramètres d'édition</param>
		public void _Print(OptionSaisieBarre param)
		{
			// Stored first because genereRequete, the row handlers and FormatMonnaie all read
			// _Params.
			_Params = param;

			// The port is checked before Open, so an unavailable port raises UEG_Exception before
			// anything is sent.
			if(!IsPort())
				throw new UEG_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

			Open();
			try
			{
				Command(InitPrint);
				CommandCodePage();

				Command(SelectTicket);
				Command(FontBNormal);


				// Economie encre
				if(ParamIDirect.OptionIDirect.Economique)
					Command(SautLigne);

				//Démarrage de la requête SQL pour l'impression des différentes saisies
				SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions, genereRequete(param.TypeSaisie, 0));
				// Building the header query prints the bold title. The handler prints the date and
				// label and stores the maj column in ContextReturnData; a negative value stops the
				// print before any line query runs.
				Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
				Reader.Execute(Source, param.TypeSaisie);

				if((int)Reader.ContextReturnData < 0)
					throw new Exception(LoadPack.Translate("Impossible de continuer, le fichier est en cours d'utilisation"));


				//Génération des lignes des différentes saisies
				SQLDirectReader Readerligne = new SQLDirectReader(SGBDM.ListeConnexions, genereRequete(param.TypeSaisie, 1));
				Readerligne.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readerligne_DatasTraitment);
				// Context value 0 tells readerligne_DatasTraitment that rows come from the
				// recognized-code query (genereRequete mode 1), with the model columns first. The
				// context value 1 below marks the unrecognized-code query (mode 2).
				Readerligne.Execute(Source, param.TypeSaisie, 0);

				Readerligne = new SQLDirectReader(SGBDM.ListeConnexions, genereRequete(param.TypeSaisie, 2));
				Readerligne.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readerligne_DatasTraitment);
				Readerligne.Execute(Source, param.TypeSaisie, 1);


				// Retour chariot
				Command(SautLigne);

				// Pied de page
				OptionVente param2 = new OptionVente();
				// The footer uses the store of the last Epson ticket, or the replication service's
				// current store when that is empty.
				if(Ticket.TicketEpson._InfoTicket.No_Magasin == "")
				{
					param2.No_Magasin = SGBDM.Replicateur.CurrentService.NoMagasin;
				}
				else
				{
					param2.No_Magasin = Ticket.TicketEpson._InfoTicket.No_Magasin;
				}
				Ticket.TicketEpson.FinTicket(this, param2);


				// Coupe
				CutTicket();
			}
			finally
			{
				// Runs even when a query or the invalid-line exception throws, so the port is
				// always closed.
				Close();
			}
		}


		/// <summary>
		/// Protège une valeur insérée dans une requête
		/// </summary>
		/// <param name="valeur">La valeur à insérer</param>
		/// <returns>La valeur avec ses apostrophes doublées</returns>
		private static string ValeurSQL(object valeur)
		{
			// Doubling apostrophes keeps the value inside the quoted SQL literal; a null value
			// gives an empty string.
			return (Convert.ToString(valeur) ?? "").Replace("'", "''");
		}


		/// <summary>
		/// permet de générer une requête
		/// Deux mode de générations existent
		/// La génération d'une requête concernant l'info commune de la saisie entête
		/// Sinon permet de générer la requête concernant l'info propre ligne de la saisie
		/// </summary>
		/// <param name="typeSaisie">le type de saisie code barre INV, REC, CHA, TRA, RET</param>
		/// <param name="mode">le mode 0 permet de générer une requête pour obtenir les informations communes (entête: nom, date)
		/// le mode 1 permet de spécifier d'obtenir les informations concernant les lignes
		/// le mode 2 permet d'obtenir les lignes dont le code n'est pas reconnu
		/// </param>
		/// <returns>La requête formatée</returns>
		string genereRequete(TypeSaisie typeSaisie, int mode)
		{
			// Mode 0 prints the session title in bold as a side effect, so it must run while the
			// port is open; each header query reads date, libelle and maj for the entry number.
			if(mode == 0)
			{
				string requ = "";

				Command(FontAGras);
				switch(typeSaisie)
				{
					case TypeSaisie.Inventaire:
						WriteLn(LoadPack.Translate("Inventaire"));
						requ = String.Format("SELECT date, libelle, maj FROM entinvbar WHERE no_entinvbar = '{0}'",
							ValeurSQL(_Params.No_Entete));
						break;
					case TypeSaisie.Livraison:
						WriteLn(LoadPack.Translate("Réception"));
						requ = String.Format("SELECT date, libelle, maj FROM entrecbar WHERE no_entrecbar = '{0}'",
							ValeurSQL(_Params.No_Entete));
						break;
					case TypeSaisie.RetourFournisseur:
						WriteLn(LoadPack.Translate("Retour Fournisseur"));
						requ = String.Format("SELECT date, libelle, maj FROM entmvtbar WHERE no_entmvtbar = '{0}'",
							ValeurSQL(_Params.No_Entete));
						break;
					case TypeSaisie.Transfert:
						WriteLn(LoadPack.Translate("Transfert"));
						requ = String.Format("SELECT date, libelle, maj FROM enttrabar WHERE no_enttrabar = '{0}'",
							ValeurSQL(_Params.No_Entete));
						break;
					case TypeSaisie.ChangementPrix:
						WriteLn(LoadPack.Translate("Changement de prix"));
						requ = String.Format("SELECT date, libelle, maj FROM entprixbar WHERE no_entprixbar = '{0}'",
							ValeurSQL(_Params.No_Entete));
						break;
				} // end switch
				Command(FontBNormal);

				return requ;
			}
			else if(mode == 1 || mode == 2)
			{
				string selectoptionnel, joinoptionnel, orderoptionnel;

				string modeLigne;

				if (mode == 1)
				{
					// Mode 1 keeps codes that join a Critcode row and puts ten label columns
					// (model, four levels, size, model code, criteria, brand, sub-family) before
					// the common ones; mode 2 keeps codes without Critcode and adds no label
					// columns.
					modeLigne = "(Critcode.No_Code IS NOT NULL)";

					selectoptionnel
						= "modele.libelle, niveau1.libelle, niveau2.libelle, niveau3.libelle, niveau4.libelle, "
						+ "libtaille.libelle, modele.code_modele, critmod.libelle, marque.nom, sous_famille.code_rfs,";

					// sous option pour récupérer les libellés du modèle
					joinoptionnel =
						"LEFT JOIN Critcode ON (Critcode.No_Code = Code.No_Code) "
						+ "LEFT JOIN libtaille ON (Critcode.No_libtaille = libtaille.No_libtaille) "
						+ "LEFT JOIN critmod ON (critcode.no_critmod = critmod.no_critmod) "
						+ "LEFT JOIN modele ON (Critmod.No_modele = Modele.No_modele) "
						+ "LEFT JOIN niveau1 ON (Critmod.No_niveau1 = Niveau1.No_niveau1) "
						+ "LEFT JOIN niveau2 ON (Critmod.No_Niveau2 = Niveau2.No_niveau2) "
						+ "LEFT JOIN niveau3 ON (Critmod.No_Niveau3 = Niveau3.No_niveau3) "
						+ "LEFT JOIN niveau4 ON (critmod.No_niveau4 = niveau4.no_niveau4) "
						+ "LEFT JOIN marque ON (modele.no_marque = marque.no_marque) "
						+ "LEFT JOIN sous_famille ON (sous_famille.no_sous_famille = modele.no_sous_famille)";

					// sous options pour le tri de sortie
					orderoptionnel = ", " + selectoptionnel + "libtaille.ordre";
				}
				else
				{
					modeLigne = "(Critcode.No_Code IS NULL)";
					selectoptionnel = "";
					joinoptionnel = "LEFT JOIN Critcode ON (Critcode.No_Code = Code.No_Code) ";
					orderoptionnel = "";
				}

				// Selected as a boolean column and grouped on. For a recognized code, the row
				// handler counts a true value as an invalid line.
				string typeWhere = "(code.type = " + 10 + ")";
				string requete = "";
				// After the optional columns, each query selects code, summed quantity and the
				// type flag, then the extras for its type, in the order the row handler reads
				// them.
				switch(typeSaisie)
				{
					case TypeSaisie.Inventaire:
							requete = "SELECT " + selectoptionnel
								+ "c.code, SUM(c.qte_d), " + typeWhere;
							requete += "FROM invcode AS c LEFT JOIN code ON (c.code = code.code) "
								+ joinoptionnel;
							requete += string.Format(" WHERE " + modeLigne + " AND c.no_entinvbar = '{0}' AND c.quarantaine = 0", ValeurSQL(_Params.No_Entete));
							// orderoptionnel is added to GROUP BY, so quantities are summed per
							// code together with every extra label and the size order.
							requete += " GROUP BY c.code," + typeWhere + orderoptionnel;
						break;
					case TypeSaisie.Livraison:
						requete = "SELECT "+ selectoptionnel
							+ "c.code, SUM(c.qte_d), " + typeWhere
							+ ", pa, pv " //nécessaire pour le calcul du montant total HT de la facture
							+ "FROM reccode AS c LEFT JOIN code ON (c.code = code.code) "
							+ joinoptionnel;
						requete += string.Format("WHERE " + modeLigne + " AND c.no_entrecbar = '{0}' AND c.quarantaine = 0 ", ValeurSQL(_Params.No_Entete));
						requete += " GROUP BY c.code, pa, pv," + typeWhere + orderoptionnel;
						break;
					case TypeSaisie.RetourFournisseur:
						requete = "SELECT " + selectoptionnel
							+ "c.code, SUM(c.qte_d), " + typeWhere
							+ " FROM mvtcode AS c LEFT JOIN code ON (c.code = code.code) "
							+ joinoptionnel;
						requete += string.Format(" WHERE " + modeLigne + " AND c.no_entmvtbar = '{0}' AND c.quarantaine = 0 ", ValeurSQL(_Params.No_Entete));
						requete += " GROUP BY c.code," + typeWhere + orderoptionnel;
						break;
					case TypeSaisie.Transfert:
						requete = "SELECT " + selectoptionnel
							+ "c.code, SUM(c.qte_d), " + typeWhere
							+ ", magd.code_magasin, magc.code_magasin "
							+ "FROM tracode AS c LEFT JOIN code ON (c.code = code.code) "
							+ "LEFT JOIN magasin AS magd ON(magd.no_magasin = c.no_magasinD) "
							+ "LEFT JOIN magasin AS magc ON(magc.no_magasin = c.no_magasinC) "
							+ joinoptionnel;
						requete += string.Format("WHERE " + modeLigne + " AND c.no_enttrabar = '{0}' AND c.quarantaine = 0 ", ValeurSQL(_Params.No_Entete));						
						requete += " GROUP BY c.code, magd.code_magasin, magc.code_magasin," + typeWhere
							+ orderoptionnel;
						break;
					case TypeSaisie.ChangementPrix:
						// Price changes have no quantity, so a literal 0 keeps the column
						// positions of the other types.
						requete = "SELECT " + selectoptionnel
							+ "c.code, 0, " + typeWhere
							+ ", c.pv FROM prixcode AS c LEFT JOIN code ON (c.code = code.code) "
							+ joinoptionnel;
						requete += string.Format("WHERE " + modeLigne + " AND c.no_entprixbar = '{0}' AND c.quarantaine = 0",
							ValeurSQL(_Params.No_Entete));
						requete += " GROUP BY c.code, c.pv," + typeWhere + orderoptionnel;
						break;
				}

				// Recognized codes follow the user's chosen sort; unrecognized codes are sorted by
				// code.
				if(mode== 1)
					requete += " " + tri_choisi();
				else
					requete += " ORDER BY c.code";

				return requete;
			}
			else
				return "";
		} //end Method
	

		/// <summary>
		/// Formats as currency in the current culture with TailleDecimal decimals, then drops
		/// no-break and ordinary spaces (for example a group separator or the space before the
		/// symbol) to keep the amount short for its 8-character column.
		/// </summary>
		private string FormatMonnaie(decimal Value)
		{
			NumberFormatInfo nfi = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
			nfi.CurrencyDecimalDigits = _Params.UserParam.Comportement.TailleDecimal;

			string Result = string.Format(nfi, "{0:C}", Value);
			return Result.Replace('\u00A0'.ToString(), "")
				.Replace(" ","")
				.Trim();
		}


		/// <summary>
		/// Last model code and criteria pair printed; they stay on the instance across both line
		/// readers.
		/// </summary>
		private string _last_codeModele = "";
		private string[] _last_libcrit = new string[] {"", ""};

		private void readerligne_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// ContextDatas holds the TypeSaisie and the 0/1 passed to Execute: 0 for recognized
			// codes with 13 leading columns, 1 for unrecognized codes with code, quantity and
			// flag.
			TypeSaisie typesaisie = (TypeSaisie) Reader.ContextDatas[0];
			int mode = (int)Reader.ContextDatas[1];

			int nbelignes = 0;
			bool firstRead = true;

			bool NbLigneInvalide = false;

			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				string code;
				int qte;
				int nombre;

				if(mode == 0)
				{
					_libmodele = SqlDataResult.DataReader.GetString(0);
					_libniv1 = SqlDataResult.DataReader.GetString(1);
					_libniv2 = SqlDataResult.DataReader.GetString(2);
					_libniv3 = SqlDataResult.DataReader.GetString(3);
					_libniv4 = SqlDataResult.DataReader.GetString(4);
					_libtaille = SqlDataResult.DataReader.GetString(5).ToUpper();
					_code_modele = SqlDataResult.DataReader.GetString(6);
					_libcrit = SqlDataResult.DataReader.GetString(7);
					_marque = SqlDataResult.DataReader.GetString(8);
					_code_rfs = SqlDataResult.DataReader.GetString(9);
					code = SqlDataResult.DataReader.GetString(10).Trim();
					qte = SqlDataResult.DataReader.GetInt32(11);
					//Vérifie si le champ booléen est a 1 (true)
					if(SqlDataResult.DataReader.GetBoolean(12))
					{
						// Rows flagged by code.type = 10 are skipped. After the total is printed,
						// the handler throws UEG_Exception for them.
						NbLigneInvalide = true;
						continue;
					}
					// The extras for each type start after the ten labels, code, quantity and
					// flag.
					nombre = 13;
				}
				else
				{
					code = SqlDataResult.DataReader.GetString(0).Trim();
					qte = SqlDataResult.DataReader.GetInt32(1);
					_libtaille = "";
					nombre = 3;
				}

				// The "not recognized" heading is printed once, before the first unrecognized row;
				// if there are no such rows, the heading is not printed.
				if(firstRead)
				{
					firstRead = false;
					// Affichage des codes non reconnu
					if(mode == 1)
					{
						Command(SautLigne);
						Command(FontAGras);
						WriteLn(LoadPack.Translate("Code(s) non reconnu(s) :"));
						Command(FontBNormal);
					}
				}

				string chaine;
				decimal montantht;
				decimal montantttc;
				string montantdisplayht;
				string montantdisplayttc;
				int qtereste2;
				int qtereste3;
				decimal montantremise;

				switch(typesaisie)
				{
					case TypeSaisie.RetourFournisseur:
						if(mode == 0)
							editeEnteteModele();

						chaine = "    " + code + "    " + _libtaille;
						_WriteLigne(chaine, qte.ToString());
						break;

					case TypeSaisie.Inventaire:
						if(mode == 0)
							editeEnteteModele();

						chaine = "    " + code + "    " + _libtaille;
						_WriteLigne(chaine, qte.ToString());
						break;

					case TypeSaisie.Livraison:
						// montant pa et montant pv
						montantht = SqlDataResult.DataReader.GetDecimal(nombre);
						montantttc = SqlDataResult.DataReader.GetDecimal(nombre + 1);

						if(montantht != 0 && _Params.UserRights.ContainsAll(CSTRights.PaFicheST))
							montantdisplayht = FormatMonnaie(montantht);
						else
							montantdisplayht = "";

						if(montantttc != 0)
							montantdisplayttc = FormatMonnaie(montantttc);
						else
							montantdisplayttc = "";

						if(mode == 0)
							editeEnteteModele();

						chaine = "    " + code + "    " + _libtaille + "    " 
							+ montantdisplayht.PadLeft(TailleMontant, ' ') + "    "
							+ montantdisplayttc.PadLeft(TailleMontant , ' ');

						_WriteLigne(chaine, qte.ToString());
						break;

					case TypeSaisie.Transfert:
						if(mode == 0)
							editeEnteteModele();

						qtereste2 = SqlDataResult.DataReader.GetInt32(nombre);
						qtereste3 = SqlDataResult.DataReader.GetInt32(nombre + 1);

						// Example: store codes 5 and 12 print as "005 -> 012".
						chaine = "    " + code + "    " + _libtaille + string.Format("    {0:D3} -> {1:D3}", qtereste2, qtereste3);

						_WriteLigne(chaine, qte.ToString());
						break; 
					case TypeSaisie.ChangementPrix:
						// Reads the price as a decimal, so the cents are kept.
						montantremise = SqlDataResult.DataReader.GetDecimal(nombre);
						if(mode == 0)
							editeEnteteModele();
						chaine = "    " + code + "    " + _libtaille;

						// For price changes, the formatted price takes the place of the quantity
						// in the right column.
						_WriteLigne(chaine, FormatMonnaie(montantremise));
						break;
				}
				// Sums quantities, not rows; for price changes the quantity column is always 0.
				nbelignes += System.Convert.ToInt32(qte);
			}

			// The total is left out for price changes, and for the unrecognized section when its
			// quantities sum to 0. Example with PoliceB 42: the label is padded to 42 - 8 - 1 = 33
			// characters, then a space, then the total right-aligned in 8, for 42 characters in
			// all.
			if(typesaisie != TypeSaisie.ChangementPrix && (nbelignes != 0 || mode == 0))
			{
				Command(SautLigne);
				WriteLn(string.Format("{0} {1}", FormatString.PadRight(LoadPack.Translate("Quantité totale"), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - TailleMontant -1), FormatString.PadLeft(nbelignes.ToString(), TailleMontant)));
			}

			if(NbLigneInvalide)
				throw new UEG_Exception(50331656);
		}

		/// <param name="Donnee">Libelle à afficher</param>
		/// <param name="Number">Chiffre à afficher</param>
		private void _WriteLigne(string Donnee, string Number)
		{
			// 10 : Nombre de caractères pour le nombre
			WriteLn(Donnee.PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10, ' ') + Number.PadLeft(10, ' '));
		}

		/// <summary>
		/// Méthode lors du retour des datas
		/// </summary>
		/// <param name="Reader">Le reader qui retourne les datas</param>
		/// <param name="SqlDataResult">Datas de retour</param>
		private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// Only the first row is used because of the break. Its date prints in short-date form
			// and its label through FormatString.Style.
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				// blob.date
				WriteLn(string.Format("{0:d}", SqlDataResult.DataReader.GetDateTime(0)));
				// blob.libelle
				WriteLn(string.Format("{0}", FormatString.Style(SqlDataResult.DataReader.GetString(1))));
				// blob.maj (pour savoir si le fichier est en cours d'écriture)
				Reader.ContextReturnData = SqlDataResult.DataReader.GetInt32(2);
				break;
			}
		}


		/// <summary>
		/// génère les options pour le tri de la requête générée
		/// </summary>
		/// <returns>La partie d'une requête formatée pour le tri</returns>
		private string tri_choisi()
		{
			// Builds the ORDER BY from the sort option, then adds the criteria label columns that
			// match the display option. Rows of one model then come out in the same order as the
			// labels editeEnteteModele prints.
			string critere = "";
			switch(_Params.OptionsEdition.TriCriteres)
			{
				case ModesTriAffichageCritere.CodeModele:
					critere = "ORDER BY modele.code_modele, libtaille.ordre";
					break;
				case ModesTriAffichageCritere.Marque:
					critere = "ORDER BY marque.nom, modele.code_modele, libtaille.ordre";
					break;
				case ModesTriAffichageCritere.SousFamille:
					critere = "ORDER BY sous_famille.code_rfs, modele.code_modele, libtaille.ordre";
					break;
			}
			
			switch(_Params.OptionsEdition.AffichageCriteres)
			{
				case ModesAffichageCritere.Aucun:
					break;
				case ModesAffichageCritere.LesDeux:
					critere += ", critmod.libelle, niveau1.libelle, niveau2.libelle, niveau3.libelle, niveau4.libelle";
					break;
				case ModesAffichageCritere.LibCritOuNiveaux:
					critere += ", critmod.libelle, niveau1.libelle, niveau2.libelle, niveau3.libelle, niveau4.libelle";
					break;
				case ModesAffichageCritere.LibelleCritere:
					critere += ", critmod.libelle";
					break;
				case ModesAffichageCritere.LibellesDesNiveaux:
					critere += ", niveau1.libelle, niveau2.libelle, niveau3.libelle, niveau4.libelle";
					break;
			}
			return critere;
		} // end function


		/// <summary>
		/// édite la ligne avec le modèle, l'image et les critères du modèle;
		/// </summary>
		private void editeEnteteModele()
		{
			bool changed;

			// The model code and label print only when the model code differs from the last one
			// printed.
			changed = _code_modele != _last_codeModele;
			_last_codeModele = _code_modele;

			if(changed)
			{
				if(_Params.OptionsEdition.AfficherCodeModele)
					WriteLn(_code_modele.ToUpper());

				if(_libmodele != string.Empty && _Params.OptionsEdition.AfficherLibelleModele)
				{
					WriteLn("  " + FormatString.Style(_libmodele));
				}
			}

			// Joins the non-empty styled level labels into one string.
			string libNiv = FormatString.SansChaineVide(
					FormatString.Style(_libniv1),
					FormatString.Style(_libniv2),
					FormatString.Style(_libniv3),
					FormatString.Style(_libniv4)
				);

			string[] libcrit = new string[2] {"", ""};

			// Slot 0 and slot 1 hold the criteria label and the levels. LibCritOuNiveaux puts the
			// levels in slot 1 only when the criteria label is empty. Any other option throws
			// NotSupportedException.
			switch(_Params.OptionsEdition.AffichageCriteres)
			{
				case ModesAffichageCritere.Aucun:
					break;
				case ModesAffichageCritere.LesDeux:
					if(_libcrit != string.Empty)
						libcrit[0] = "  " + FormatString.Style(_libcrit);

					if(libNiv != string.Empty)
						libcrit[1] = "  " + libNiv;
					break;
				case ModesAffichageCritere.LibelleCritere:
					if(_libcrit != string.Empty)
						libcrit[0] = "  " + FormatString.Style(_libcrit);
					break;
				case ModesAffichageCritere.LibellesDesNiveaux:
					if(libNiv != string.Empty)
						libcrit[0] = "  " + libNiv;
					break;
				case ModesAffichageCritere.LibCritOuNiveaux:
					if(_libcrit != string.Empty)
						libcrit[0] = "  " + FormatString.Style(_libcrit);
					else if(libNiv != string.Empty)
						libcrit[1] = "  " + libNiv;
					break;
				default:
					throw new NotSupportedException(LoadPack.StringFormat("L'impression des codes barres ne gère pas l'option «{0}»",
						_Params.OptionsEdition.AffichageCriteres));
			}

			// Si les libellés des critères du modèle sont différents de ceux
			// déjà édités alors on les écrit dans l'édition
			if(libcrit[0] != _last_libcrit[0] || libcrit[1] != _last_libcrit[1])
			{
				// The pair prints only when it differs from the last pair. Each entry already
				// starts with two spaces and gets two more here, so criteria lines are indented by
				// four.
				foreach(string chaine in libcrit)
					if(chaine != string.Empty)
						WriteLn("  " + chaine);
			}

			// Saved even when nothing was printed, so the next row compares against this pair.
			_last_libcrit = libcrit;
		} // end function


		/********
		* Surcharge pour l'espace de séparation
		********/
		public void SeparateurZB()
		{
			// A dashed line across the full ticket width in font B.
			WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
		}//fin méthode


		public override void WriteLn(string donnne)
		{
			_CptCut++;
			// Cuts when the running count equals SautFin, before the line is written; since the
			// count is not reset, later lines do not cut again.
			if(ParamIDirect.OptionIDirect.InformationEpson.SautFin == _CptCut)
			{
				CutTicket();
			}
			base.WriteLn(donnne);
		}


		#endregion
	}//fin class
}
