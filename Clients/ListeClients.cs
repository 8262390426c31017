using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Listes;
using Templates;
using LectureCodeBarres;
using Parametre;
using TemplateObjet.ParamsControl;
using PlugIns;
using Filters;
using Clients.Etiquette;
using System.Drawing;
using TelleLio.Lieur;


namespace Clients
{
	/// <summary>
	/// Controls the list of clients
	/// </summary>
	public partial class ListeClients : Templates.ManagingParent
	{
		/// <summary>
		/// Events when a new client has been selected in the list window
		/// </summary>
		private ManagingParent.SelectEventHandler _OnSelect;

		/// <summary>
		/// Event used to return the selected clients to the calling window
		/// </summary>
		[Browsable( true )]
		[Description( "Comportement de la fenêtre" )]
		[Category( "Comportement" )]
		public override event ManagingParent.SelectEventHandler OnSelect
		{
			add
			{
				_OnSelect += value;
				// The Select button and the list's select binding follow whether any handler is
				// attached, so removing the last handler hides the button again.
				if( _OnSelect == null )
				{
					vButtonSelect.Hide();
					browse1.BSelect = null;
				}
				else
				{
					vButtonSelect.Show();
					browse1.BSelect = vButtonSelect;
				}
			}
			remove
			{
				_OnSelect -= value;

				if( _OnSelect == null )
				{
					vButtonSelect.Hide();
					browse1.BSelect = null;
				}
				else
				{
					vButtonSelect.Show();
					browse1.BSelect = vButtonSelect;
				}
			}
		}

		bool _RetFamille = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public ListeClients()
		{
			InitializeComponent();

			browse1.EventSelection += new Listes.EventData( browse_EventSelection );
			// On indique le champ ayant le filtre spécial
			{
				FilterComponent filter = browse1.GetFilterComponent();
				// The store field is marked as not extractable by the list's filter.
				filter.AddImpossibleExtraction( new String[] { "magasin" } );
			}

			Browse.AutoFormat.ForceFormat( browseColumnHeader10, Browse.FormatHeaderType.Telephone1, new String[] { "ad" } );
			Browse.AutoFormat.ForceFormat( browseColumnHeader11, Browse.FormatHeaderType.Fax, new String[] { "ad" } );
			Browse.AutoFormat.ForceFormat( browseColumnHeader12, Browse.FormatHeaderType.Telephone1, new String[] { "m" } );
			Browse.AutoFormat.ForceFormat( browseColumnHeader13, Browse.FormatHeaderType.Telephone2, new String[] { "m" } );
			Browse.AutoFormat.ForceFormat( browseColumnHeader25, Browse.FormatHeaderType.Sexe, new String[] { "m" } );

			browseColumnHeader33.procStyle = PTransform;

			EvPlugIn += FSMere_EvPlugIn;

			bTarification.procStyle = DalvaFen.ProcedureFormatage.PNomTarification;
			bTarification.NonVisible = true;

			// Ajout du lieur mail
			new LieurMail(browse1, browseColumnHeaderMail.Index);
		}

		private void FSMere_EvPlugIn( object sender, EventArgs e )
		{
			if( ParamPlug != null && ParamPlug is Object[] )
			{
				Object[] data = ( Object[] )ParamPlug;
				// The array's first element gives the parameter type; only a base-filter plug-in
				// applies its filter, taken from the second element.
				if( ( PlugIns.PluginSelectList.TypeParam )data[0] == PlugIns.PluginSelectList.TypeParam.FiltreBase )
				{
					// Turns off filter saving before the plug-in's filter is applied.
					browse1.SauveFiltre = false;
					browse1.SetFilters( ( ( FilterComponent )( data[1] ) ).XMLFilter );
				}
			}
		}

		/// <summary>
		/// Shows the first value of the row as text; a database null gives an empty string.
		/// </summary>
		private String PTransform( TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader )
		{
			return Convert.ToString( Reader[0] );
		}

		private void vTabControl_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Rajouter les controles sur le bon onglet
			vTabControl.SelectedTab.Controls.Add( browse1 );
			// Every tab uses the same list and button panel, so they are moved onto whichever tab
			// is selected.
			vTabControl.SelectedTab.Controls.Add( vPanelButtons );

			// Reset pour le onglets par defaut
			if( vTabControl.SelectedTab != vTabPageMain )
			{
				// Off the default tab, each column's sort icon is cleared and its display position
				// is reset to its declared index before the tab's key column is set.
				for( int i = 0; i < browse1.Columns.Count; i++ )
				{
					browse1.Columns[i].ImageIndex = -1;
					browse1.Columns[i].PosIndex = browse1.Columns[i].Index;
				}
			}

			// Verifier la visibilite de l'en tête
			if( vTabControl.SelectedTab == vTabPage1 )
			{
				browseColumnHeader2.ImageIndex = 0;
				browseColumnHeader3.ImageIndex = 0;
				// A column hidden by a width of 0 is made visible again, at 75, so the tab's sort
				// key can be seen.
				if( browseColumnHeader2.Width == 0 ) browseColumnHeader2.Width = 75;
				if( browseColumnHeader3.Width == 0 ) browseColumnHeader3.Width = 75;
			}
			else if( vTabControl.SelectedTab == vTabPage2 )
			{
				browseColumnHeader7.ImageIndex = 0;
				if( browseColumnHeader7.Width == 0 ) browseColumnHeader7.Width = 75;
				// Moves the postcode column to the first position so this tab sorts and reads by
				// postcode.
				browseColumnHeader7.PosIndex = 0;
			}
			else if( vTabControl.SelectedTab == vTabPage3 )
			{
				browseColumnHeader33.ImageIndex = 0;
				if( browseColumnHeader33.Width == 0 ) browseColumnHeader33.Width = 75;
				// Moves the card code column to the first position for the loyalty card tab.
				browseColumnHeader33.PosIndex = 0;
			}

			// Trier la liste
			browse1.OrderList( null );

			// Afficher la liste
			browse1.BeginUpdate();
			browse1.EndUpdate();
		}

		/// <summary>
		/// Check box affiche members/affiche les clients chefs de familles
		/// </summary>
		private void vCheckBoxChefs_CheckedChanged( object sender, EventArgs e )
		{
			AfficherMembres();
		}

		/// <summary>
		/// Fonction used to display the members of families
		/// </summary>
		private void AfficherMembres()
		{
			// Si on affiche tous les membres
			if( vCheckBoxChefs.Checked )
			{
				// An empty extra condition lists all family members.
				browse1.SqlAddWhere = "";

				// Regenere la liste 
				browse1.ActiveFocus = true;
				browse1.GeneListe();
			}
			// Sinon on affiche les chefs de familles
			else
			{
				browse1.SqlAddWhere = "m.chef = true";

				// Regenere la liste 
				browse1.ActiveFocus = true;
				browse1.GeneListe();
			}
		}

		private void ListeClients_ApresLectureXml( object sender, EventArgs e )
		{
			// Restores the saved checkbox state for this window, using the current state as the
			// default.
			vCheckBoxChefs.Checked = ( bool )( CurrentUser.ConfortParams.GetParam( this.NomDeSauveGarde, "AffichMembres", vCheckBoxChefs.Checked ) );

			// Unchecked means heads of family only. The list is rebuilt here, since setting
			// Checked to a value it already has does not raise CheckedChanged.
			if( !vCheckBoxChefs.Checked ) AfficherMembres();
		}

		private void ListeClients_AvantSauvegardXml( object sender, EventArgs e )
		{
			CurrentUser.ConfortParams.SetParam(
				this.NomDeSauveGarde,
				"AffichMembres",
				vCheckBoxChefs.Checked );
		}

		private void browse1_ApresConstructionListe( object sender, EventBrowseArgs e )
		{
			// Affichage du nombre de clients
			if( vCheckBoxChefs.Checked )
				vLabelCompteur.Text = LoadResources.LoadPack.StringFormat( "Nombre total de membres : {0}", browse1.Items.Count );
			else
				vLabelCompteur.Text = LoadResources.LoadPack.StringFormat( "Nombre total de clients : {0}", browse1.Items.Count );
		}

		void rechCarte1_EvRechercheTerminer( object sender, EventArgsSelect e )
		{
			QueVeuxTu.RetourClient retourRecherche = ( QueVeuxTu.RetourClient )e.Parametre;
			String FilterClients = "Client";

			// Cancels any search still running on the list before its filter is rewritten.
			browse1.CancelRecherche();

			FilterComponent currfilter = browse1.CurrentFilter;
			if( currfilter == null )
				return;

			// Reset le filtre
			currfilter.ResetFilter();
			// Excludes every client and then includes only the member found by the card lookup, so
			// the list shows just that one member on top of the other filter settings.
			currfilter.ExcludeAll( FilterClients );
			currfilter.Include( FilterClients, retourRecherche.No_Membre );

			// MAJ du filtre dans le browse
			browse1.SetFilters( currfilter.XMLFilter );

			// Passing the card's member number makes the rebuilt list land on that member's row.
			browse1.ActiveFocus = true;
			browse1.GeneListe( retourRecherche.No_Membre );
		}

		#region Events

		/// <summary>
		/// Events handler function used to return the select values to the calling window
		/// </summary>
		private void browse_EventSelection( object sender, BrowseEventDataArgs e )
		{
			if( _OnSelect != null )
			{
				// Si on retourne un tableau d'id on envoi en retour la sélection multiple
				if( _RetFamille )
				{
					List<BListViewItem> items = browse1.GetMultiSelect();
					// With one row or none, the current row's value is returned as a single field
					// instead of an array.
					if( items.Count > 1 )
					{
						List<object> Data = new List<object>();
						Dictionary<Object, bool> CollectFind = new Dictionary<object,bool>();
						foreach( BListViewItem LignItem in items )
						{
							String value = browse1.GetCustomData( LignItem, 0 ).ToString();
							if( !CollectFind.ContainsKey( value ) )
							{
								Data.Add( value );
								CollectFind.Add( value, true );
							}
						}
						e.ChampsDeSelection = Data.ToArray();
					}
					else
					{
						e.ChampDeSelection = browse1.GetCustomData( browse1.Selected, 0 ).ToString();
					}
				}
				// Raised in both modes, after the selection fields have been filled in.
				_OnSelect( this, e );
			}
		}

		/// <summary>
		/// Closes the tool window
		/// </summary>
		private void vButtonClose_Click( object sender, EventArgs e )
		{
			Close();
		}

		private void vButtonEtq_Click( object sender, EventArgs e )
		{
			if( browse1.SelectValide() )
			{
				List<String> ListeID = new List<String>();
				// Recherche de la liste des selectionnés
				ListeID.AddRange( browse1.GetSelectedNoInterne() );

				// Affichage de la fenetre des etiquettes
				EtiquetteClient F = new EtiquetteClient( ListeID );
				F.ShowOwned( this.FindForm() );
			}
		}

		/// <summary>
		/// Fonction appeller en cas de plugin
		/// </summary>
		/// <param name="Filtre">Filtre a appliquer</param>
		public override void Filtre( object Filtre )
		{
			if( Filtre is object[] )
			{
				// The first array element must be a boxed int; a boxed value of any other type
				// makes this cast throw.
				int TypeFiltre = ( int )( ( object[] )Filtre )[0];
				if( TypeFiltre == ( int )( PluginSelectList.TypeParam.FounisseurInternet ) )
				{
					String NomFournisseur = ( ( object[] )Filtre )[1] as String;
					// Locks the list to heads of family; the checkbox is disabled so the user
					// cannot widen the filter again.
					vCheckBoxChefs.Enabled = false;
					browse1.SqlAddWhere = "m.chef = true";
					// From here on a selection returns the first custom data column instead of the
					// plain row.
					_RetFamille = true;
				}
			}
		}
		#endregion
	}
}
