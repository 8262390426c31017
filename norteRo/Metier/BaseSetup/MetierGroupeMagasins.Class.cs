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
using System.Linq;
using System.Collections.Generic;
namespace norteRo.Metier.BaseSetup
{
	/// <summary>
	/// Représente le metier "GroupeMagasins"
	/// </summary>
	public class MetierGroupeMagasins : RepMetier.CMetier
	{
		// Table
		private RepMetier.TClassTable _GroupeMagasins = null;
		/// <summary>
		/// Constructeur du métier
		/// </summary>
		public MetierGroupeMagasins()
		{
			#region Optimisation Segmentation
			// Groups do not use client transactions and are not segmented by store.
			base.TransactionClient = false;
			base.SegmentationMagasin = false;
			#endregion Optimisation Segmentation
			// Group changes replicate with Critical priority, like stores.
			base.RepPriorities = DalvaFen.Constantes.RepPriorities.HighPriority;
		}
		#region Override
		/// <summary>
		/// Cette procedure est appele par les parents pour la construction de la class metier courante
		/// </summary>
		/// <param name="Parent">La class parente de cette class</param>
		/// <returns>Les classes crees</returns>
		protected override RepMetier.TClassTable[] NewClass(RepMetier.TClassTable Parent, RepMetier.CMetier.ContexteCMetier ContexteCMetier)
		{
			// Ajout de la class GroupeMagasins
			_GroupeMagasins = new RepMetier.TClassTable(Parent, new Ref_GroupeMagasins(), ContexteCMetier);

			//Return
			return new RepMetier.TClassTable[] { _GroupeMagasins };
		}
		#endregion Override
		#region Class definition
		/// <summary>
		/// Défition de la table TRefTable pour le metier "GroupeMagasins" avec ses fils
		/// </summary>

		private class Ref_GroupeMagasins : RepMetier.TRefTable
		{
			/// <summary>
			/// Définition de la classe principale de la table "GroupeMagasins"
			/// </summary>
			public Ref_GroupeMagasins()
				:
				base("groupe_magasins")
			{
				// The member collection and the quarantine rule are attached when the group table
				// is built.
				base.EvConstruction +=
					(sender, e) =>
					{
						new RepMetier.TClassTables(e.Parent, new Ref_MagasinGroupe());
						e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
					};
			}
		}

		/// <summary>
		/// Défition de la table TRefTable pour le metier "Magasin" fils de "MagasinGroupe"
		/// </summary>

		private class Ref_MagasinGroupe : RepMetier.TRefTable
		{
			/// <summary>
			/// Définition de la classe principale de la table "MagasinGroupe"
			/// </summary>
			public Ref_MagasinGroupe()
				:
				base("magasin_groupe")
			{
				// Member rows use ReplaceWhenModify as their write mode.
				TypeInsWrite = RepMetier.TypeInsWrite.Lien;
				base.EvConstruction +=
					(sender, e) =>
					{
						// Each member row links to one store row, which is used only as a
						// reference.
						new RepMetier.TClassTable(e.Parent, new Ref_Magasin());
					};
			}
		}
		/// <summary>
		/// Défition de la table TRefTable pour le metier "Magasin" fils de "Magasin"
		/// </summary>

		private class Ref_Magasin : RepMetier.TRefTable
		{
			/// <summary>
			/// Définition de la classe principale de la table "Magasin"
			/// </summary>
			public Ref_Magasin()
				:
				base("magasin")
			{
				TypeRW = DalvaFen.TypeRW.LectureEcriture;
				base.EvConstruction +=
					(sender, e) =>
					{

						// Every linked store column is read-only except no_magasin. The group
						// cannot edit a store through this link.
						e.Parent.Comportement.ForceAll(DalvaFen.TypeRW.Lecture);
						e.Parent.Comportement.Force(DalvaFen.TypeRW.LectureEcriture, "no_magasin");
					};
			}
		}
		#endregion Class definition
		#region Accesseurs
		#region Get
		/// <summary>
		/// Retourne le libelle du groupe de magasins
		/// </summary>
		/// <returns>Le libelle du groupe de magasins</returns>
		public string GetGroupeMagasinsLibelle()
		{
			return (string)_GroupeMagasins["libelle"];
		}
		/// <summary>
		/// Retourne une liste des magasins liés à ce groupe de magasins
		/// </summary>
		/// <returns>Une liste des magasins liés à ce gruope de magasins</returns>
		public List<Int64> GetMagasin()
		{
			List<Int64> ListesMagasins = new List<Int64>();
			foreach (TClassTable MagasinGroupeTable in _GroupeMagasins.GetTables("magasin_groupe"))
			{
				// Member rows with a null store number are skipped and do not count toward the
				// member list.
				if (MagasinGroupeTable["no_magasin"] != null)
				{
					ListesMagasins.Add((long)MagasinGroupeTable["no_magasin"]);
				}
			}
			return ListesMagasins;
		}
		/// <summary>
		/// Retourne une liste des magasins liés à ce groupe de magasins en chaine de caractères
		/// </summary>
		/// <returns>Une liste des magasins liés à ce gruope de magasins</returns>
		public List<string> GetMagasinS()
		{
			List<string> ListesMagasins = new List<string>();
			foreach (Int64 NoMagasin in GetMagasin())
			{
				// The string list keeps the same order as GetMagasin.
				ListesMagasins.Add(NoMagasin.ToString());
			}
			return ListesMagasins;
		}
		#endregion Get
	
		#region Set
		/// <summary>
		/// Met le libelle du groupe de magasins
		/// </summary>
		/// <param name="value">Le libelle du groupe de magasins</param>
		public void SetGroupeMagasinsLibelle(string Libelle)
		{
			// Libelle is trimmed and lowercased, and Trim throws on a null libelle.
			_GroupeMagasins["libelle"] = Libelle.Trim().ToLower();
		}
		/// <summary>
		/// Met les magasins du groupe de magasins en fonction d'une liste de numéros de magasins en chaine de caractères
		/// </summary>
		/// <param name="value">La liste de numéro de magasins à relier au groupe de magasins</param>
		public void SetMagasin(List<string> No_Magasins)
		{
			List<Int64> ListAConvertion = new List<Int64>();
			foreach (string NoMagasin in No_Magasins)
			{
				// Convert.ToInt64 throws on any entry that is not numeric, and nothing is changed
				// in that case because the conversion runs before any edit.
				ListAConvertion.Add(Convert.ToInt64(NoMagasin));
			}
			SetMagasin(ListAConvertion);
		}

		/// <summary>
		/// Met les magasins du groupe de magasins en fonction d'une liste de numéros de magasins en nombres longs
		/// </summary>
		/// <param name="value">La liste de numéro de magasins à relier au groupe de magasins</param>
		public void SetMagasin(List<Int64> No_Magasins)
		{
			// ListAdd is the wanted set. ListToDelete actually collects the existing members that
			// are kept.
			HashSet<Int64> ListAdd = new HashSet<Int64>();
			HashSet<Int64> ListToDelete = new HashSet<Int64>();

			foreach (Int64 NewNoMagasin in No_Magasins)
			{
				ListAdd.Add(NewNoMagasin);
			}
			TClassTables TablesMagasins = _GroupeMagasins.GetTables("magasin_groupe");
			foreach (TClassTable Table in TablesMagasins)
			{
				// Existing rows with a null store number, or a number not in the new list, are
				// marked for deletion. For example, current {1, 2} and new [2, 3] deletes 1, keeps
				// 2 and adds 3.
				if (Table["no_magasin"] == null
					||
					!ListAdd.Contains((Int64)Table["no_magasin"])
					)
					Table.Delete();
				else
				{
					ListToDelete.Add((Int64)(Table["no_magasin"]));
				}
			}
			//ajout si il n'y est pas deja
			foreach (Int64 NewNoMagasin in No_Magasins)
			{
				Int64 NoMagasin = NewNoMagasin;
				// Only numbers not already present as a row get a new row.
				if (ListToDelete.Add(NoMagasin))
				{
					TClassTable Table = TablesMagasins.AddNewClassTable();
					Table["no_magasin"] = NoMagasin;
				}
			}
		}
		#endregion Set
		#region Delete
		/// <summary>
		/// Méthode de suppression du groupe de magasins en fonction d'un <see cref="RepGestionBase.Replication.MagicNumber"/>
		/// </summary>
		/// <param name="MagicMagasinGroupe"><see cref="RepGestionBase.Replication.MagicNumber"/> du groupe de magasins</param>
		public void DeleteMagasinGroupe(RepGestionBase.Replication.MagicNumber MagicMagasinGroupe)
		{
			// This deletes the single member row matching the given magic number, not the whole
			// group.
			_GroupeMagasins.GetTables("magasin_groupe").Delete(MagicMagasinGroupe);
		}
		#endregion Delete
		#endregion Accesseurs
		//
		#region Publics static methods
		/// <summary>
		/// Permet de charger un metier "GroupeMagasins" à partir de son numéro
		/// </summary>
		/// <param name="Contexte">Le contexteMetier utilisé lors de la création du metier</param>
		/// <param name="No_Groupe_Magasins">Le numéro du gourpe de magasins qui est chargé</param>
		/// <returns>Le metier "GroupeMagasins" chargé avec le groupe de magasins</returns>
		public static MetierGroupeMagasins LoadFromGroupeMagasins(RepGestionBase.ContexteMetier Contexte, string No_Groupe_Magasins)
		{
			//Création du metier
			MetierGroupeMagasins Metier = new MetierGroupeMagasins();
			//Seul un numéro est accepté dans la condition
			long NoGroupeMagasins;
			// If parsing fails, the group is loaded with number 0.
			long.TryParse(No_Groupe_Magasins, out NoGroupeMagasins);
			//Chargement du metier
			Metier.Load(Contexte,
				new ChampWhere("groupe_magasins",
					String.Format("groupe_magasins.no_groupe_magasins = {0}"
					, NoGroupeMagasins)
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
			if (String.IsNullOrEmpty(GetGroupeMagasinsLibelle()))
				Result.Add(1);
			//Le groupe doit contenir au moins un magasin
			if (GetMagasinS().Count < 1)
				Result.Add(2);
			//Retourner
			return Result;
		}
		#endregion Override
	}
}
