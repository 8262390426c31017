using LoadResources;
using logger;
using ParamsSet = TemplateObjet.ParamsControl.ParamsSet;
using JourBase = TemplateObjet.API.FormatDate.JourBase;
using TRefTable = RepMetier.TRefTable;
using TClassTable = RepMetier.TClassTable;
using TClassTables = RepMetier.TClassTables;
using ChampWhere = RepMetier.ChampWhere;
using Instructions = RepGestionBase.Replication.Instructions;
using Constantes = DalvaFen.Constantes;
using ParamLocation = TemplateObjet.ParamsControl.ParamLocation;
using MetierParametre = norroZo.Parametre.MetierParametre;
using System;
using System.Collections.Generic;
namespace norteRo.Metier.BaseSetup
{
	/// <summary>
	/// Représente le metier "SecteurCom"
	/// </summary>
	public class MetierSecteurCom : RepMetier.CMetier
	{
		// Table
		private RepMetier.TClassTable _SecteurCom = null;
		/// <summary>
		/// Constructeur du métier
		/// </summary>
		public MetierSecteurCom()
		{
			#region Optimisation Segmentation
			// Sales sectors do not use client transactions.
			base.TransactionClient = false;
			#endregion Optimisation Segmentation
			// Sector changes replicate with Normal priority, below stores and groups.
			base.RepPriorities = DalvaFen.Constantes.RepPriorities.Normal;
		}
		#region Override
		/// <summary>
		/// Cette procedure est appele par les parents pour la construction de la class metier courante
		/// </summary>
		/// <param name="Parent">La class parente de cette class</param>
		/// <returns>Les classes crees</returns>
		protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, RepMetier.CMetier.ContexteCMetier ContexteCMetier)
		{
			// Ajout de la class SecteurCom
			_SecteurCom = new RepMetier.TClassTable(Parent, new Ref_SecteurCom(), ContexteCMetier);

			//Return
			return new RepMetier.TClassTable[] { _SecteurCom };
		}
		#endregion Override
		#region Class definition
		/// <summary>
		/// Défition de la table TRefTable pour le metier "SecteurCom" avec ses fils
		/// </summary>

		private class Ref_SecteurCom : RepMetier.TRefTable
		{
			/// <summary>
			/// Définition de la classe principale de la table "SecteurCom"
			/// </summary>
			public Ref_SecteurCom()
				:
				base("secteurcom")
			{
				base.EvConstruction +=
					(sender, e) =>
					{
						// The quarantine column is read-only on sectors as well.
						e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
					};
			}
		}
		#endregion Class definition
		#region Accesseurs

		#region Get
		/// <summary>
		/// Retourne le libellé du secteur commercial
		/// </summary>
		/// <returns> Le libellé du secteur commercial </returns>
		public string GetSecteurComLibelle()
		{
			return (string)_SecteurCom["libelle"];
		}
		/// <summary>
		/// Retourne le numéro du vendeur
		/// </summary>
		/// <returns> Le numéro du vendeur </returns>
		public long GetSecteurComNoVendeur()
		{
			// This cast throws if no_vendeur is null or is not a boxed long.
			return (long)_SecteurCom["no_vendeur"];
		}
		#endregion Get

		#region Set
		/// <summary>
		/// Met le libellé du secteur commercial
		/// </summary>
		/// <param name="value"> Le libellé du secteur commercial </param>
		public void SetSecteurComLibelle(string Libelle)
		{
			// Libelle is stored trimmed and lowercased, and Trim throws on a null libelle.
			_SecteurCom["libelle"] = Libelle.Trim().ToLower();
		}
		/// <summary>
		/// Met le numéro du vendeur
		/// </summary>
		/// <param name="value"> Le numéro du vendeur </param>
		public void SetSecteurComNoVendeur(long No_Vendeur)
		{
			_SecteurCom["no_vendeur"] = No_Vendeur;
		}
		#endregion Set
		#endregion Accesseurs
		//
		#region Publics static methods
		/// <summary>
		/// Permet de charger un metier "SecteurCom" à partir de son numéro
		/// </summary>
		/// <param name="Contexte">Le contexteMetier utilisé lors de la création du metier</param>
		/// <param name="No_SecteurCom">Le numéro du secteur commercial qui est chargé</param>
		/// <returns>Le metier "SecteurCom" chargé avec le secteur commercial</returns>
		public static MetierSecteurCom LoadFromSecteurCom(RepGestionBase.ContexteMetier Contexte, string No_SecteurCom)
		{
			//Création du metier
			MetierSecteurCom Metier = new MetierSecteurCom();
			//Seul un numéro est accepté dans la condition
			long NoSecteurCom;
			// If parsing fails, the sector is loaded with number 0, and the object is still
			// returned.
			long.TryParse(No_SecteurCom, out NoSecteurCom);
			//Chargement du metier
			Metier.Load(Contexte,
				new ChampWhere("secteurcom",
					String.Format("secteurcom.no_secteurcom = {0}"
					, NoSecteurCom)
					, "", ""));
			return Metier;
		}
		#endregion Publics static methods
		#region Override
		/// <summary>
		/// Méthode qui retourne la liste des erreurs gérés par le metier
		/// </summary>
		/// <returns>La liste des erreurs</returns>
		public override List<int> ListCheckData()
		{
			//
			List<int> Result = new List<int>();

			//Le libelle doit être obligatoirement rempli
			if (GetSecteurComLibelle() == "")
				Result.Add(1);

			//le numéro vendeur ne peut être 0
			if (GetSecteurComNoVendeur() == 0)
				Result.Add(2);

			//Retourner
			return Result;
		}
		#endregion Override
	}
}
