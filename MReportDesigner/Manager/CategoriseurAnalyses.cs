/*
 * Lists the report definitions stored in the mr_report table as categorized items, and raises
 * events when a report is picked or the list finishes loading. LoadAnalyses builds a query
 * filtered by quarantine, owner profile and the Public option, and runs it in a Traitment job.
 * When that job completes, it clears and refills the items and fires LoadListDone, after which
 * GenListe runs unless a handler cleared RefreshList. Selection changes, double clicks and menu
 * clicks all go through OnReportSelected, which loads the chosen report's XML definition in a
 * Traitment and raises SelectedReport on success. OnModify writes renamed or moved items back
 * through the replicator, then raises SelectedReport again for the selected report.
 */
using AvControl;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using ManagedReports;
using ManagedReports.Constantes;
using ManagedReports.Params;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier.Models;
using System.Linq;
using IOLicence;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Text;
using TemplateObjet;
using TemplateObjet.Interfaces;
using MelnoBex;

namespace MReportDesigner.Manager
{
    public class CategoriseurAnalyses : Categoriseur
    {
        public delegate void SelectedReportEventHandler(CategoriseurAnalyses Source,SelectedReportEventArgs Args);
        public delegate void LoadListDoneEventHandler(CategoriseurAnalyses Source,LoadListDoneEventArgs Args);

        /// <summary>
        /// Payload of SelectedReport; SelectedReport stays null when no item was selected or no
        /// matching row was found, and DoubleClick is true for double clicks and menu clicks but
        /// left false by OnModify.
        /// </summary>
        public class SelectedReportEventArgs
        {
            public ManagedReport SelectedReport=null;
            public bool DoubleClick=false;
        }
        public class LoadListDoneEventArgs
        {
            /// <summary>
            /// A LoadListDone handler can set this to false so that OnLoadDone skips its GenListe
            /// call.
            /// </summary>
            public bool RefreshList=true;
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// When false, LoadAnalyses leaves out the "new" item even if rights and licence allow
        /// creation.
        /// </summary>
        private bool _CanCreate=true;
		public void CanCreate(bool canCreate) {
			_CanCreate = canCreate;
		}

        private SelectedReportEventHandler SelectedReportEvent = null;
        public event SelectedReportEventHandler SelectedReport
        {
            add { SelectedReportEvent = (SelectedReportEventHandler)System.Delegate.Combine(SelectedReportEvent, value); }
            remove { SelectedReportEvent = (SelectedReportEventHandler)System.Delegate.Remove(SelectedReportEvent, value); }
        }

        private LoadListDoneEventHandler LoadListDoneEvent = null;
        public event LoadListDoneEventHandler LoadListDone
        {
            add { LoadListDoneEvent = (LoadListDoneEventHandler)System.Delegate.Combine(LoadListDoneEvent, value); }
            remove { LoadListDoneEvent = (LoadListDoneEventHandler)System.Delegate.Remove(LoadListDoneEvent, value); }
        }

        public CategoriseurAnalyses()
        {
            InitializeComponent();

            // Icon name used by ConstructItemMenusForCategoryPath for directory nodes that have no
            // image of their own.
            ImgDefaultDossier = "EditionDossier48";

            SelectedChange += new EventHandler(CategoriseurAnalyses_SelectedChange);
            DoubleClic += new EventHandler(CategoriseurAnalyses_DoubleClic);
        }

        protected override void RefreshListe()
        {
            // LoadAnalyses only sets up and starts its Traitment; OnLoadDone calls GenListe again
            // after the job completes, unless a handler cleared RefreshList.
            LoadAnalyses();
            GenListe();
        }

        /// <summary>
        /// Builds the ManagedReport inside the job and raises SelectedReport only from the
        /// completion handler. A null Selection still raises the event, with a null report, and the
        /// "new" placeholder yields an empty FEManagedReport without any query.
        /// </summary>
        private void OnReportSelected(Edition Selection, bool DoubleClick)
        {
            ManagedReport selectedReport = null;

            Traitment Trait = new Traitment(LoadPack.Translate("Chargement de l'analyse"));
            Trait.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                if (Selection == null)
                    return;

                if (Selection.Id == "new")
                {
                    selectedReport = new FEManagedReport();
                }
                else
                {
                    // Single quotes in the id are doubled before being placed in the literal, so
                    // ab'c becomes 'ab''c'.
                    SQLDirectReader ReportReader = new SQLDirectReader(SGBDM.ListeConnexions,
                        string.Format("SELECT no_mr_report, xml_def FROM mr_report WHERE no_mr_report = '{0}'", (Selection.Id ?? "").Replace("'", "''")));

                    ReportReader.DatasTraitment+=delegate(SQLDirectReader Reader,SQLReaderResult SqlDataResult)
                    {
                        // Only the first row is read; if none matches, selectedReport stays null
                        // and the event is still raised with it.
                        if( SqlDataResult.DataReader.Read() )
                        {
                            selectedReport = new FEManagedReport();
                            selectedReport.Parametres=SerializableXml<EMEdition>.LoadFromXMLWithError(SqlDataResult.DataReader.GetString(1));
                            // The row key is copied into No_Interne after deserializing, so the
                            // parameters carry the id they were loaded from.
                            selectedReport.Parametres.No_Interne=SqlDataResult.DataReader.GetString(0);
                        }
                    };
                    ReportReader.Execute();
                }
            };

            Trait.TraitmentComplete+=delegate(Traitment Source,Exception Error,ref bool ExceptionHandled)
            {
                // A failed load raises no event, so listeners keep their previous report.
                if( Error==null && SelectedReportEvent!=null )
                {
                    SelectedReportEventArgs Args=new SelectedReportEventArgs();
                    Args.SelectedReport=selectedReport;
                    Args.DoubleClick=DoubleClick;
                    SelectedReportEvent(this,Args);
                }
            };
            Trait.BeginExecute(FindForm());
        }

        private void CategoriseurAnalyses_SelectedChange(object sender, EventArgs e)
        {
            OnReportSelected((Edition)SelectedItem, false);
        }

        private void CategoriseurAnalyses_DoubleClic(object sender, EventArgs e)
        {
            OnReportSelected((Edition)SelectedItem, true);
        }

        protected override void OnModify(ICategorizableItem[] ModifiedItems)
        {
            // The selected id is captured before the job starts so that the completion handler can
            // tell which modified row to re-send as the current selection.
            string selectedNoRep="";
            if (SelectedItem != null)
                selectedNoRep=SelectedItem.Id;
            string xmlDefCurrentlySelected="";

            Traitment Trait = new Traitment(LoadPack.Translate("Modification de l'analyse"));
            Trait.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                Dictionary<string, ICategorizableItem> reports = new Dictionary<string, ICategorizableItem>();
                foreach (ICategorizableItem i in ModifiedItems)
                {
                    // The "new" placeholder has no row and is skipped; two items with the same Id
                    // would make Dictionary.Add throw and fail the whole job.
                    if( i.Id!="new" )
                       reports.Add(i.Id, i);
                }

                Instructions instrs = new Instructions();
                SQLDirectReader SqlReader = new SQLDirectReader(SGBDM.ListeConnexions,
                    "SELECT no_mr_report, xml_def FROM mr_report WHERE no_mr_report IN(" + StringSQL.GenerationIN(reports.Keys) + ")");
                SqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        string NoReport = SqlDataResult.DataReader.GetString(0);
                        EMEdition def = SerializableXml<EMEdition>.LoadFromXML(SqlDataResult.DataReader.GetString(1));

                        // Only the current culture's title and path are replaced; entries for
                        // other cultures in the definition are kept.
                        def.Title[LoadPack.CurrentCulture] = reports[NoReport].Titre;
                        def.Path[LoadPack.CurrentCulture] = reports[NoReport].CategoryPath;

                        string xmlDef=def.ToXml();
                        if (NoReport == selectedNoRep)
                            xmlDefCurrentlySelected = xmlDef;

                        // One update per row, keyed by no_mr_report, writing the new path, label
                        // and full XML together so they stay in step.
                        instrs.Add(new InstructionUpdate("mr_report", new Field[] { 
                            new Field("loc_path", def.Path[LoadPack.CurrentCulture]),
                            new Field("libelle", def.Title[LoadPack.CurrentCulture]),
                            new Field("xml_def", xmlDef) }, NoReport));
                    }
                };
                SqlReader.Execute(Source);

                // Nothing is sent when no row was read; a non-OK replicator answer throws
                // RepException, which reaches the completion handler as Error and suppresses the
                // event.
                if (instrs.Count > 0)
                {
					RepMessage Answer = SGBDM.SendToReplicateur(Source, instrs);
					if (Answer.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                        throw new RepException(Answer);
                }
            };

            Trait.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // The event is raised only when the selected item was among the rows read back,
                // with a report rebuilt from the freshly written XML.
                if (Error == null && SelectedReportEvent != null && xmlDefCurrentlySelected!="")
                {
                    SelectedReportEventArgs Args = new SelectedReportEventArgs();

                    ManagedReport newMr = new FEManagedReport();
                    newMr.Parametres = SerializableXml<EMEdition>.LoadFromXMLWithError(xmlDefCurrentlySelected);
                    newMr.Parametres.No_Interne = selectedNoRep;

                    Args.SelectedReport = newMr;
                    SelectedReportEvent(this, Args);
                }
            };
            Trait.BeginExecute(FindForm());
        }

        /// <summary>
        /// Loads the rows not in quarantine that belong to the current user's profile or carry the
        /// Public option bit; label and path are read through StringSQL.LangTransformField for the
        /// current culture.
        /// </summary>
        public void LoadAnalyses()
        {
            IOLicence.Rights CurrentRights = SGBDM.Replicateur.CurrentRights;
            String CurrentUserNoProfil = SGBDM.Replicateur.CurrentUser.No_Profil;
            SQLQuery[] Queries = null;

            StringBuilder sb=new StringBuilder();
            sb.Append("SELECT no_mr_report, options, no_profil, ");
            sb.Append(StringSQL.LangTransformField(LoadPack.CurrentCulture,"libelle")+", ");
            sb.Append(StringSQL.LangTransformField(LoadPack.CurrentCulture, "loc_path")+", uid_export ");
            sb.Append("FROM mr_report WHERE quarantaine = '0' AND (no_profil = '");
            sb.Append((CurrentUserNoProfil ?? "").Replace("'", "''"));
            sb.Append("' OR (options&");
            // The enum value is written into the SQL as its number, and the bitwise test "options
            // & value > 0" keeps every row with that bit set.
            sb.Append(Convert.ToInt16(EMEditionOptions.Public));
            sb.Append(">0)) ORDER BY ");
            sb.Append(StringSQL.LangTransformField(LoadPack.CurrentCulture, "libelle"));
            Queries = new SQLQuery[]
				{
					new SQLQuery(0,sb.ToString(),
						 LoadPack.Translate("Chargement de la liste des analyses"),
						 LoadPack.Translate("Le programme recherche les analyses installées sur votre système, et vos analyses personnelles...") )
				};

            // Filled from the reader inside the job, but handed to the control only by the
            // completion handler.
            List<ICategorizableItem> Items = new List<ICategorizableItem>();

            bool licenseAutorisationCreation = SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicence.IOLicenceOptions.CreationAnalyseLogicielle);
            // The creation entry needs the ManagedReport_Manage right, the
            // CreationAnalyseLogicielle licence option and _CanCreate; its browsable argument
            // repeats the first two checks, so it is true whenever the item is added.
            if (CurrentRights.ContainsAll(IOLicence.CSTRights.ManagedReport_Manage) && licenseAutorisationCreation!=false && _CanCreate)
			{
				Items.Add(new Edition("", "EditionType48", "new", LoadPack.Translate("Nouvelle analyse"),
					CurrentRights.ContainsAll(IOLicence.CSTRights.ManagedReport_Manage) && licenseAutorisationCreation == true, "", EMEditionOptions.Original));
            }

            Traitment Trait = new Traitment(LoadPack.Translate("Chargement des analyses..."));
            Trait.TraitmentProc+=delegate(Traitment Source,ProgressStats Stats)
            {
                SQLDirectReader ListReader = new SQLDirectReader(SGBDM.ListeConnexions, Queries);

                ListReader.DatasTraitment+=delegate(SQLDirectReader SourceReader,SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        // Checked on every row so that a cancel request stops the read partway
                        // through.
                        Source.CancelCheck();
                        // Column order is 0 no_mr_report, 1 options, 2 no_profil, 3 libelle, 4
                        // loc_path, 5 uid_export. The first Edition argument receives column 4 and
                        // the fourth receives column 3, in the same positions where the "new" item
                        // passes an empty string and its label.
                        string nomProp = SqlDataResult.DataReader.GetString(2);
                        string titre = SqlDataResult.DataReader.GetString(4);
                        string uidExport = SqlDataResult.DataReader.GetString(5);
                        EMEditionOptions Options = (EMEditionOptions)SqlDataResult.DataReader.GetInt32(1);
                        String iD = SqlDataResult.DataReader.GetString(0);
                        string loc_path = SqlDataResult.DataReader.GetString(3);

                        string imageEdition="";
                        bool editionBrowsable = false;
                        // Original wins over Public and is never browsable. Public is browsable
                        // only for its owner profile, and anything else is private and browsable.
                        // For example, options with both the Original and Public bits get the
                        // original icon and are not browsable.
                        if ((Options & EMEditionOptions.Original) > 0)
                            imageEdition = "EditionOriginale48";
                        else if ((Options & EMEditionOptions.Public) > 0)
                        {
                            imageEdition = "EditionPublique48";
                            editionBrowsable = nomProp == CurrentUserNoProfil;
                        }
                        else // Privé
                        {
                            imageEdition = "EditionPrivee48";
                            editionBrowsable = true;
                        }
                        Items.Add(new Edition(titre, imageEdition, iD, loc_path, editionBrowsable, uidExport, Options));
                    }
                };
                ListReader.Execute();
            };

            Trait.TraitmentComplete+=delegate(Traitment Source,Exception Error,ref bool ExceptionHandled)
            {
                // On error the current items stay as they were and LoadListDone is not raised.
                if (Error != null)
                    return;
                ClearItems();
                // The rights are passed along so that AddItems can apply them to the new items.
                AddItems(CurrentRights, Items);
                OnLoadDone();
            };
            Trait.BeginExecute(FindForm());
        }

        private void OnLoadDone()
        {
            LoadListDoneEventArgs Args = new LoadListDoneEventArgs();
            if (LoadListDoneEvent != null)
                LoadListDoneEvent(this,Args);

            // GenListe runs after handlers have seen the event, so a handler that fills the list
            // itself can opt out.
            if (Args.RefreshList)
                GenListe();
        }

        /// <summary>
        /// Recursively turns each child of the category node into a menu item, with nested menus
        /// for its children. Leaf nodes return an empty array.
        /// </summary>
        public VMenuItem[] ConstructItemMenusForCategoryPath(CategoryPath Cat)
        {
            List<VMenuItem> Itms = new List<VMenuItem>();
            if (Cat.HaveChilds())
            {
                foreach (CategoryPath c in Cat)
                {
                    VMenuItem item = new VMenuItem(c.Nom);
                    item.ImageFromIconPack = c.Image;
                    // Directory nodes without their own image fall back to the default folder
                    // icon.
                    if (c.Image=="" && c.IsDirectory)
                        item.ImageFromIconPack = ImgDefaultDossier;
                    // The node's Object is kept in Tag and cast to Edition on click, then opened
                    // as a double click.
                    item.Tag = c.Object;
					item.Click += delegate(object sender, EventArgs e) {
						VMenuItem menu = (VMenuItem)sender;
						OnReportSelected((Edition)menu.Tag, true);
					};
                    VMenuItem[] ChildMenus = ConstructItemMenusForCategoryPath(c);
                    if (ChildMenus.Length > 0)
                        item.MenuItems.AddRange(ChildMenus);
                    Itms.Add(item);
                }
            }
            return Itms.ToArray();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the container created in InitializeComponent before the base control is
            // disposed.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
	}
}
