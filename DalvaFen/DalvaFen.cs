/*
 * Declares metadata and enums shared by the rest of the code. An attribute carries SQL field,
 * filter, root-table and label data on enum members, and ReturnAttribute reads it back from an
 * enum value. The enums cover referential action rules, yes/no, customer order states, payment
 * behaviour and the bit split of internal numbers. ComportementReglement mixes single-bit flags
 * with masks (Comportement, Type_Reglement, Commande) whose members are multi-bit codes. ConstId
 * gives the shift and mask that StringSQL.FormatNoInterne and PlagesText use to split a long into
 * a low part and a counter.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace DalvaFen {
	/// <summary>
	/// Metadata placed on enum members and read back through ReturnAttribute; the fields are
	/// readonly and set once by the constructor.
	/// </summary>
	public class EtiquetteTypeAttribute : Attribute {
		public readonly string SQLField;
		public readonly string FilterName;
		public readonly string[] RootTables;
		public readonly string[] EtiqNames;

		public EtiquetteTypeAttribute(
			string SqlField, string FilterName, string[] RootTables, string[] EtiqNames
		) {
			this.SQLField = SqlField;
			this.RootTables = RootTables;
			this.FilterName = FilterName;
			this.EtiqNames = EtiqNames;
		}

		/// <summary>
		/// Finds the enum member named by value and returns its first EtiquetteTypeAttribute.
		/// Failures give null rather than an exception: a null value, a non-enum value, a value
		/// with no member name such as a flag combination (GetName gives null and GetField throws),
		/// or a member without the attribute (indexing the empty array throws).
		/// </summary>
		public static EtiquetteTypeAttribute ReturnAttribute(object value) {
			try {
				FieldInfo fi = value.GetType().GetField(Enum.GetName(value.GetType(), value));
				return (EtiquetteTypeAttribute)fi.GetCustomAttributes(typeof(EtiquetteTypeAttribute), false)[0];
			} catch { }
			return null;
		}
	}

	public enum ActionRule {
		Cascade,
		SetToNull,
		SetToDefault,
		Restrict,
		NoAction
	}

	public enum CarteDefaut {
		[Description("Non")] Non,
		[Description("Oui")] Oui
	}

	public enum CdeClientState {
		[Description("Nouvelle commande")] Nouvelle = 0,
		[Description("Validée, en attente de paiement")] AttentePaiement = 1,
		[Description("Validée, partiellement réglée")] PaiementPartiel = 2,
		[Description("Validée, totalement réglée")] PaiementComplet = 3,
		[Description("En préparation")] EnPreparation = 4,
		[Description("En attente de marchandises")] MiseEnAttente = 10,
		[Description("En attente d'envoi")] AttenteEnvoi = 20,
		[Description("Partiellement envoyée")] PartiellementEnvoyee = 30,
		[Description("Traitée")] Finie = 40,
		[Description("Annulée")] Annulee = 50,
		[Description("Annulée automatiquement")] ANNULE_AUTO = 51
	}

	/// <summary>
	/// Values from 0x1 to 0x40000 are single bits that can be combined; Comportement (0xF) is the
	/// union of Positif, Negatif, Unique and MontantFix.
	/// </summary>
	[Flags]
	public enum ComportementReglement {
		[Description("Normal")] Normal = 0,
		[Description("Ne peut être que positif")] Positif = 0x1,
		[Description("Ne peut être que négatif")] Negatif = 0x2,
		[Description("Unique dans un débit")] Unique = 0x4,
		[Description("Le montant est définit par un paramètre fixe")] MontantFix = 0x8,
		[Description("Comportement")] Comportement = 0xF,
		[Description("Devises")] Devise = 0x20,
		[Description("Demander une date")] Date = 0x40,
		[Description("Réglement de compte")] Virtuel = 0x80,
		[Description("Seconde monnaie")] SDMonnaies = 0x100,
		[Description("DoubleChamp")] DoubleChamp = 0x200,
		[Description("Non-modifiable")] PasTouche = 0x400,
		[Description("Saisie automatique")] SaisieAuto = 0x800,
		/// <summary>
		/// Type_Reglement masks bits 19 to 26, and the codes inside it step by 0x80000 and are not
		/// separate flags. ChequeCadeaux (0x180000) holds the bits of both Remise and FraisCaisse,
		/// so HasFlag(Remise) is also true for it; mask with Type_Reglement and compare for
		/// equality instead.
		/// </summary>
		[Description("Type Règlement")] Type_Reglement = 0x07F80000,
		[Description("Remise caisse")] Remise = 0x00080000,
		[Description("Frais de caisse")] FraisCaisse = 0x00100000,
		[Description("Chèques cadeaux")] ChequeCadeaux = 0x00180000,
		[Description("Espèces")] Espece = 0x00200000,
		[Description("Chèques")] Cheque = 0x00280000,
		[Description("Cartes de crédits")] CarteCredit = 0x00300000,
		[Description("Avoirs")] Avoir = 0x00380000,
		[Description("Crédits")] Credit = 0x00400000,
		[Description("Acomptes")] Acompte = 0x00480000,
		[Description("Arrhes")] Arrhes = 0x00500000,
		[Description("Bons cadeaux")] BonCadeaux = 0x00580000,
		[Description("Détaxes")] Detaxe = 0x00600000,
		[Description("Remise fidélité")] Remisefidelite = 0x00680000,
		[Description("Chèque automatique")] ChequeAuto = 0x00700000,
		[Description("Remise automatique")] RemiseAuto = 0x00780000,
		[Description("Recharge des cartes")] ReChargeCarte = 0x00800000,
		[Description("Cartes interne")] CarteInterne = 0x00880000,
		[Description("Virements")] Virement = 0x00900000,
		[Description("Rooms")] Rooms = 0x00980000,
		[Description("ABireon")] ABireon = 0x00A00000,
		[Description("ARireon")] ARireon = 0x00A80000,
		/// <summary>
		/// Commande masks bits 27 to 30, apart from Type_Reglement; EnAttente (0x18000000) equals
		/// Annulation | Fin, so these are also compared after masking.
		/// </summary>
		[Description("Commandes")] Commande = 0x78000000,
		[Description("Annulation du débit")] Annulation = 0x08000000,
		[Description("Fin de la transaction")] Fin = 0x10000000,
		[Description("Débit en attente")] EnAttente = 0x18000000,
		[Description("Compté dans le C.A.")] CAPositif = 0x1000,
		[Description("Revente à nouveau pour renverse")] ReventeANPourRenverse = 0x2000,
		[Description("Rendu monnaie")] eRenduMonnaie = 0x00B00000,
		[Description("Cartes cadeaux")] Carte_Cadeaux = 0x00B80000,
		[Description("Tickets restaurant")] Tickets_Restos = 0x00C00000,
		[Description("Encaissement d'un bon")] Encaissement = 0x4000,
		[Description("Dépôt d'espèces")] DEPOT_ESPECE = 0x8000,
		[Description("Bons d'achat de consommation")] BonAchatConsommation = 0x00C80000,
		[Description("Espèces contre bon")] EspecesBon = 0x00D00000,
		[Description("Change de bon d'achat")] ChangeBonAchat = 0x00E00000,
		[Description("Autres bons")] AutreBon = 0x00E80000,
		[Description("Bon d'achat du surplus")] BonAchatSurplus = 0x00F00000,
		[Description("Emission d'un bon")] EmissionBon = 0x10000,
		[Description("Liaison carte traite")] LiaisonCarteTraite = 0x20000,
		[Description("Saisie")] Saisie = 0x40000,
		[Description("Taux de correction de T.V.A.")] TauxDeCorrectionTVA = 0x10
	}

	#region Constantes

	/// <summary>
	/// The low part sits in the 14 low bits (Masque = 2^14 - 1) and the counter above them;
	/// Compteur is 1 &lt;&lt; 14, one counter step. Example: 3 * 16384 + 5 = 49157 splits into low
	/// part 5 and counter 3, shown by FormatNoInterne as 5-000003.
	/// </summary>
	public enum ConstId : long {
		DecalageDroit = 14,
		Masque = 16383,
		Compteur = 16384
	}
	#endregion
}
