/*
 * Base user control that holds three filter context menus, each bound to the filter component with
 * the same number. Init builds them, docks the control to fill its parent, gives each filter
 * component the text from ConstructSQLQuery, calls PostInitialisation, then Compute. Choosing a
 * filter from any menu calls Compute again. These three virtual members are the points to
 * override; by default they return an empty query or do nothing.
 */
using System.ComponentModel;
using System.Windows.Forms;

using MelnoBex;

namespace AnalysesParGraph
{
	/// <summary>
	/// Description résumée de ObjStat.
	/// </summary>
	public class ObjStat : MelnoBex.VUserControl
  {
    #region Membres de la classe ObjStat

    #region VCO.Menus
    protected ExtractionWindow.FilterContextMenu filterContextMenu1;
    protected ExtractionWindow.FilterContextMenu filterContextMenu2;
    protected ExtractionWindow.FilterContextMenu filterContextMenu3;
    #endregion
  
    #region VCO.Filtres
    protected ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
    protected ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent2;
    protected ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent3;
    #endregion
    // Requis pour la désignation du composant

    #region VMC.MyVariables
    private System.ComponentModel.IContainer components;
    #endregion

    #region Méthodes de la Classe ObjStat
   
    #region Initialisation

    /// <summary>
    /// The controls are created here, not in a constructor, so the menus and container stay null
    /// until Init runs; Dispose null-checks them for that reason. Compute runs last, after the
    /// filters have the query and PostInitialisation has run.
    /// </summary>
    virtual public void Init()
    {
      //Initialisation des filtres
      //----------------------------------
      InitializeComponent();

      //Comportement par défaut
      //-----------------------
      this.Dock = DockStyle.Fill;

      // Only the query text is used, and the same text goes to all three filter components.
      string Query = this.ConstructSQLQuery().Query;
      this.frontEndFilterComponent1.FilterQuery(Query);
      this.frontEndFilterComponent2.FilterQuery(Query);
      this.frontEndFilterComponent3.FilterQuery(Query);

             
      PostInitialisation();

      Compute();
    }
    
    virtual protected void PostInitialisation()
    {

    }
    #endregion

    virtual public void Compute()
    {
    }

    virtual protected RepGestionSQL.SQLSelectQuery ConstructSQLQuery()
    {
      // The default is an empty query.
      return new RepGestionSQL.SQLSelectQuery(0);
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.filterContextMenu1 != null) this.filterContextMenu1.Dispose();
        if (this.filterContextMenu2 != null) this.filterContextMenu2.Dispose();
        if (this.filterContextMenu3 != null) this.filterContextMenu3.Dispose();
        if (this.components != null) this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants
    /// <summary>
    /// Each context menu is bound to its numbered filter component through ExtractComponent, and
    /// its SelectedFilter event is wired to a handler that recomputes. The filter components are
    /// built with the components container.
    /// </summary>
    private void InitializeComponent()
    {    
      this.components = new System.ComponentModel.Container();

      this.filterContextMenu1 = new ExtractionWindow.FilterContextMenu();
      this.filterContextMenu2 = new ExtractionWindow.FilterContextMenu();
      this.filterContextMenu3 = new ExtractionWindow.FilterContextMenu();
      this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
      this.frontEndFilterComponent2 = new ExtractionWindow.FrontEndFilterComponent(this.components);
      this.frontEndFilterComponent3 = new ExtractionWindow.FrontEndFilterComponent(this.components);
      this.SuspendLayout();

      //
      // Menus
      //

      // filterContextMenu1
      this.filterContextMenu1.EnabledOwnFilters = true;
      this.filterContextMenu1.ExtractComponent = this.frontEndFilterComponent1;
      this.filterContextMenu1.List = null;
      this.filterContextMenu1.No_Profil = "";
      this.filterContextMenu1.SelectedFilter += new ExtractionWindow.FilterContextMenu.FilterCMEventHandler(this.filterContextMenu1_SelectedFilter);

      // filterContextMenu2
      this.filterContextMenu2.EnabledOwnFilters = true;
      this.filterContextMenu2.ExtractComponent = this.frontEndFilterComponent2;
      this.filterContextMenu2.List = null;
      this.filterContextMenu2.No_Profil = "";
      this.filterContextMenu2.SelectedFilter += new ExtractionWindow.FilterContextMenu.FilterCMEventHandler(this.filterContextMenu2_SelectedFilter);

      // filterContextMenu3
      this.filterContextMenu3.EnabledOwnFilters = true;
      this.filterContextMenu3.ExtractComponent = this.frontEndFilterComponent3;
      this.filterContextMenu3.List = null;
      this.filterContextMenu3.No_Profil = "";
      this.filterContextMenu3.SelectedFilter += new ExtractionWindow.FilterContextMenu.FilterCMEventHandler(this.filterContextMenu3_SelectedFilter);
      
      //
      //Filtres
      //
      this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
      this.frontEndFilterComponent1.Name_OwnedFilter = "";
      this.frontEndFilterComponent1.No_OwnedFilter = "";
      this.frontEndFilterComponent1.XMLFilter = "";
      
      this.frontEndFilterComponent2.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
      this.frontEndFilterComponent2.Name_OwnedFilter = "";
      this.frontEndFilterComponent2.No_OwnedFilter = "";
      this.frontEndFilterComponent2.XMLFilter = "";
      
      this.frontEndFilterComponent3.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
      this.frontEndFilterComponent3.Name_OwnedFilter = "";
      this.frontEndFilterComponent3.No_OwnedFilter = "";
      this.frontEndFilterComponent3.XMLFilter = "";

      this.Name = "ObjStat";
      this.ResumeLayout(false);
    }
    #endregion

    #region Evenement
    /// <summary>
    /// All three menu handlers do the same thing: they ignore the menu argument and recompute.
    /// </summary>
    void filterContextMenu1_SelectedFilter(ExtractionWindow.FilterContextMenu FilterMenu)
    {
      Compute();
    }

    void filterContextMenu2_SelectedFilter(ExtractionWindow.FilterContextMenu FilterMenu)
    {
      Compute();
    }

    void filterContextMenu3_SelectedFilter(ExtractionWindow.FilterContextMenu FilterMenu)
    {
      Compute();
    }
    #endregion

    #endregion

  }
}
