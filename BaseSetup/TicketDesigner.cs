/*
 * A Windows Forms editor for the layout of a printed sales ticket. On load, a Traitment reads the
 * database elements and sorts them into one library per block, then loads the kept ticket or
 * builds a default block layout, and fetches one sale as sample data. From these it builds a
 * height box and a designer for each block. The preview (objectDesigner) draws the whole ticket,
 * while the block designers each draw one block, and all of them read the same _Ticket and
 * _TicketDataSet. _EditPosition follows the body block last entered and decides where added fields
 * go and which fields the list shows. Checking a block writes Used, reordering the sorter writes
 * Ordre, and the form's AvantSauvegardXml event saves the ticket unless Cancel has detached that
 * handler.
 */
namespace BaseSetup
{
    using AvControl;
    using ObnoTor;
    using BaseSetup.Etiquettes;
    using BaseSetup.Tickets;
    using DesignProgress;
    using LienSGBDM;
    using LienSGBDM.DataLinkModel;
    using LienSGBDM.Impressions;
    using Listes;
    using LoadResources;
    using ManagedReports.Elements;
    using ManagedReports.Params;
    using Parametre;
    using PdfSharp.Drawing;
    using DalvaFen;
    using RepGestionSQL;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using TemplateObjet;
    using TemplateObjet.Interfaces;
    using MelnoBex;
    using MelnoBex.Templates;
    using VReport;
    using VReport.Configuration;
    using VReport.Constantes;
    using VReport.Etiquette;
    using VReport.Formaters;

    /// <summary>
    /// Every view on this form reads the one _Ticket instance. A change made through any designer,
    /// height box or the field editor is therefore seen by all the others on their next paint.
    /// </summary>
    public class TicketDesigner : VForm
    {
        /// <summary>
        /// Set by LoadTicket inside the load completion handler and null before that. The width box
        /// gets its initial Value in InitializeComponent before its ValueChanged handler is
        /// attached, so that first assignment never reaches a null ticket.
        /// </summary>
        private Ticket _Ticket;
        /// <summary>
        /// Sample sale data read by every render and every total-height computation. ComputeReport
        /// replaces it whenever the data a field shows changes.
        /// </summary>
        private BaseSetup.Tickets.TicketDataSet _TicketDataSet;
        /// <summary>
        /// Starts on the body block. It decides where new fields go, which fields FillList lists,
        /// and which designer repaints after a data change.
        /// </summary>
        private TicketPositionKey _EditPosition = new TicketPositionKey(TicketFieldPosition.Body, TypePosBlock.Body);
        /// <summary>
        /// Elements the field editor may offer, with one library per position under that position's
        /// body key. It is filled only in the load completion handler. An element accepted by
        /// several positions sits in several libraries.
        /// </summary>
        private Dictionary<TicketPositionKey, ManagedReports.Elements.EMElementLibrary> _PossibleElements = new Dictionary<TicketPositionKey, ManagedReports.Elements.EMElementLibrary>();
        /// <summary>
        /// Holds one link per position under its body key. Every link here has a designer, because
        /// ComputeBlocks always gives one to a body block.
        /// </summary>
        private Dictionary<TicketPositionKey, DesignLink> _Blocks = new Dictionary<TicketPositionKey, DesignLink>();
        /// <summary>
        /// The preview. ViewMode is true, its viewport follows the ticket's width and total height,
        /// and it is the only designer hooked to objectDesigner_Rendering, which draws every block.
        /// </summary>
        private ObjectDesigner objectDesigner;
        private VGroupBox vGroupBox1;
        private VNumericUpDown vNumericUpDownTicketWidth;
        private VLabel vLabelTicketWidth;
        private FieldEtiquetteConfig fieldsTicket;
        private VButton vButtonAddElem;
        private VTabControl vTabControlTicket;
        private VTabPage tabPageFormat;
        private VTabPage tabPageFields;
        private IContainer components = null;
        private ListeAvecBouton listeAvecBouton1;
        private VButton vButtonDel;
        private BColumnHeader bColumnHeader1;
        private VButtonTemplate vButtonTemplateCancel;
        private VButtonTemplate vButtonTemplateOK;
        private VButton vButtonTest;
        private ObjectDesigner objectDesignerHead;
        private ObjectDesigner objectDesignerFoot;
        private VGroupBox vGroupBoxPreview;
        private VSplitContainer vSplitContainerMain;
        private VTabControl vTabControlDesign;
        private VTabPage vTabPageHeader;
        private VTabPage vTabPageFooter;
        private VTabPage vTabPageBody;
        /// <summary>
        /// InitializeComponent places this designer in no container. The constructor adds it to
        /// vControlSorter1 instead, and ComputeBlocks later ties it to the Body position.
        /// </summary>
        private ObjectDesigner objectDesignerBody;
        /// <summary>
        /// Stacks block designers under titles. The order of those titles is what
        /// vControlSorter1_OrderChanged turns into block Ordre numbers.
        /// </summary>
        private MelnoBex.VControlSorter vControlSorter1;
        /// <summary>
        /// A checkable list of TicketPositionKey values. Its checked entries decide which blocks
        /// are Used and which designers appear in the sorter.
        /// </summary>
        private ControlList controlListBlocks;

        public TicketDesigner()
        {
            this.InitializeComponent();
            // The body designer is always in the sorter, whatever the used state of its block.
            this.vControlSorter1.AddItem(this.objectDesignerBody, "Articles");
            
            // For a position such as TVA, the loop adds (TVA, Head), (TVA, Body) and (TVA, Foot),
            // in that order, so each listed position contributes three keys.
            List<object> datas = new List<object>();
            foreach (TicketFieldPosition pos in Enum.GetValues(typeof(TicketFieldPosition)))
            {
                // Header and Footer have fixed tabs of their own, so they stay out of the
                // checkable block list. Every other position offers head, body and foot keys.
                if ((pos != TicketFieldPosition.Footer) && (pos != TicketFieldPosition.Header))
                {
                    datas.Add(new TicketPositionKey(pos, TypePosBlock.Head));
                    datas.Add(new TicketPositionKey(pos, TypePosBlock.Body));
                    datas.Add(new TicketPositionKey(pos, TypePosBlock.Foot));
                }
            }
            // Datas is set here, before TicketDesigner_Load_TraitmentComplete assigns RawValue, so
            // the list already holds every key it may later show as checked.
            this.controlListBlocks.Datas = datas.ToArray();
        }

        private void TicketDesigner_Load(object sender, EventArgs e)
        {
            // BeginExecute is given this form and runs TraitmentProc. The whole UI setup then
            // happens in TicketDesigner_Load_TraitmentComplete, once TraitmentComplete is raised.
            Traitment trt = new Traitment();
            ManagedReports.Elements.EMElementLibrary generalCollection = null; ;
            // The completion handler sorts the elements per block, then loads the ticket and its
            // sample data, whose columns are those elements, and builds the whole UI from them.
            trt.TraitmentProc += (Traitment Source, ProgressStats Stats) =>
                {
                    generalCollection = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(Source, SGBDM.ListeConnexions);
                };
            trt.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(TicketDesigner_Load_TraitmentComplete);
            trt.BeginExecute(FindForm());
        }

        private void TicketDesigner_Load_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            InfoTables tables = SGBDM.ListeConnexions.BaseSchema;
            List<string> posTableUID = new List<string>(new string[] { "societe", "magasin", "listsequencephoto", "sequencephoto", "pays", "ligvte", "entvte", "photo", "carte", "societe" });
            List<string> detailsTables = new List<string>(new string[] { "detvte", "article", "critmod", "modele" });
            // The completion handler reads the element library from the database itself and sorts
            // this collection into the blocks.
            ManagedReports.Elements.EMElementLibrary generalCollection = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(Source, SGBDM.ListeConnexions);
            foreach (ManagedReports.Elements.EMElement elem in generalCollection)
            {
                // A block prints the elements read from the sale's tables (its store, customer...),
                // the articles' block also those read from the sold articles' tables.
                foreach (TicketFieldPosition position in Enum.GetValues(typeof(TicketFieldPosition)))
                {
                    // The library for a position is created even when no element qualifies for it.
                    // If the database returns no elements at all, the loop body never runs and
                    // _PossibleElements stays empty.
                    TicketPositionKey key = new TicketPositionKey(position, TypePosBlock.Body);
                    if (!this._PossibleElements.ContainsKey(key))
                        this._PossibleElements.Add(key, new ManagedReports.Elements.EMElementLibrary());
                    // All is true for an element whose Tables is empty, so such an element is
                    // added to every position's library. An element reading a table found in
                    // neither list goes to none.
                    if (elem.Tables.All(t => posTableUID.Contains(t) || (position == TicketFieldPosition.Body && detailsTables.Contains(t))))
                        this._PossibleElements[key].Add(elem);
                }
            }
            // The field settings offer these as data, and « Tester » reads them
            this.fieldsTicket._EMCollection = this.GetPossibleElementsCollection();
            // LoadTicket sets _Ticket and builds _TicketDataSet. Every step after this line relies
            // on both.
            this.LoadTicket(Source);

            // This is set before ComputeBlocks, so any width handler it triggers finds _Blocks
            // empty and resizes only the four fixed designers.
            this.vNumericUpDownTicketWidth.Value = this._Ticket.Width;
            // A ticket with no blocks gets a default layout: header 40 high, footer 20, the rest
            // 10, all used but the grouping and totalisation blocks ComputeBlocks reads for the
            // positions that offer them. Body and its totalisation share order 2, and orders are renumbered
            // from 1 once the sorter order changes.
            if (!this._Ticket.HaveBlocks)
            {
                List<TicketBlock> blocks = new List<TicketBlock>();
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.Header, TypePosBlock.Body), 0, 40, true));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.Client,TypePosBlock.Body), 1, 10, true));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.Body, TypePosBlock.Body), 2, 10, true));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.Body, TypePosBlock.Foot), 2, 10, true));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.Body, TypePosBlock.Head), 2, 10, false));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.TVA,TypePosBlock.Body), 4, 10, true));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.TVA, TypePosBlock.Head), 4, 10, false));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.TVA, TypePosBlock.Foot), 4, 10, false));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.Reglements, TypePosBlock.Body), 6, 10, true));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.Fidelite,TypePosBlock.Body), 7, 10, true));
                blocks.Add(new TicketBlock(this._Ticket, new TicketPositionKey(TicketFieldPosition.Footer, TypePosBlock.Body), 8, 20, true));
                this._Ticket.Blocks = blocks.ToArray();
                // The sample data was read for a ticket without blocks: read again for these.
                this.ComputeReport(Source);
            }
            // ComputeBlocks creates the height boxes and block designers and fills _Blocks. It
            // returns the positions whose body block is used, and these are shown checked.
            List<TicketPositionKey> pos = this.ComputeBlocks();
            // These are body keys only, the same type of key that controlListBlocks.Datas holds,
            // so the list can match them against its entries.
            this.controlListBlocks.RawValue = pos.ToArray();
            this.controlListBlocks.ActiveSorting();
            // The handlers are attached after the initial fill, so setting RawValue and sorting do
            // not reach them.
            this.controlListBlocks.CheckChanged += this.controlListBlocks_CheckChanged;
            this.vControlSorter1.OrderChanged += this.vControlSorter1_OrderChanged;
            
            // The preview holds every field of the ticket, not one block's fields. CreateNewField
            // and vButtonDel_Click therefore add a field to, or remove it from, this designer as
            // well as from the block's own designer.
            this.objectDesigner.Objects.AddRange(this._Ticket.GetAllFields());
            // The XGraphics serves only as a measuring context. The total height depends on the
            // sample data, so _TicketDataSet must already be built.
            using (var sgff = XGraphics.CreateMeasureContext(new XSize(), XGraphicsUnit.Point, XPageDirection.Downwards))
            {
                this.objectDesigner.ViewportBounds = new SizeF(this._Ticket.GetTotalWidthInPixels(), this._Ticket.GetTotalHeightInPixel(sgff, this._TicketDataSet));
            }
            // Only the preview draws the whole ticket. The fixed designers share BeginRender and
            // EndRender so the ticket is bracketed around each of their paints.
            this.objectDesigner.Rendering += this.objectDesigner_Rendering;
            this.objectDesigner.BeginRender += this.objectDesigner_BeginRender;
            this.objectDesigner.EndRender += this.objectDesigner_EndRender;
            this.objectDesignerHead.BeginRender += this.objectDesigner_BeginRender;
            this.objectDesignerHead.EndRender += this.objectDesigner_EndRender;
            this.objectDesignerHead.ItemChanged += this.objectDesigner_ItemChanged;

            this.objectDesignerFoot.BeginRender += this.objectDesigner_BeginRender;
            this.objectDesignerFoot.EndRender += this.objectDesigner_EndRender;
            this.objectDesignerFoot.ItemChanged += this.objectDesigner_ItemChanged;

            this.objectDesignerBody.BeginRender += this.objectDesigner_BeginRender;
            this.objectDesignerBody.EndRender += this.objectDesigner_EndRender;
            this.objectDesignerBody.ItemChanged += this.objectDesigner_ItemChanged;

            // FillList reads the block at _EditPosition, so the list is built only here, after
            // _Ticket exists. Each later GeneListe call runs FillList again.
            this.listeAvecBouton1.ThreadStart = FillList;
            this.listeAvecBouton1.GeneListe();
        }

        private void controlListBlocks_CheckChanged(object sender, EventArgs e)
        {
            this.vControlSorter1.SuspendLayout();
            // Collects the titles of the checked entries in Order's sequence. SetOrdre then
            // arranges the sorter to match that sequence.
            List<string> newOrder = new List<string>();
            // Order maps each list key to its checked state. Sorter items are added and removed by
            // their description title, which is the same text vControlSorter1_OrderChanged maps
            // back to a position, so that title is the link between the two.
            foreach (KeyValuePair<object, bool> pair in this.controlListBlocks.Order)
            {
                // ComputeBlocks fills _Blocks with body keys only, so this lookup finds a link
                // only for a body key.
                DesignLink link = this._Blocks[(TicketPositionKey)pair.Key];
                // Used is written for every entry of Order, checked or not, so after this loop
                // those blocks match the list.
                link.Block.Used = pair.Value;
                if (pair.Value)
                {
                    newOrder.Add(EnumDescription.ReturnDescription(link.Position));
                    // The title is the position's description text, the same text RemoveItem uses
                    // to find the item again when the entry is unchecked.
                    this.vControlSorter1.AddItem(link.Designer, EnumDescription.ReturnDescription(link.Position));
                }
                else
                {
                    this.vControlSorter1.RemoveItem(EnumDescription.ReturnDescription(link.Position));
                }
            }
            this.vControlSorter1.SetOrdre(newOrder);
            this.vControlSorter1.ResumeLayout(true);
            // Checking or unchecking a block changes the printed height, so the preview height is
            // recomputed from the sample data.
            this.objectDesigner.ViewportBounds = new SizeF(this.objectDesigner.ViewportBounds.Width, this._Ticket.GetTotalHeightInPixel(XGraphics.CreateMeasureContext(new XSize(), XGraphicsUnit.Point, XPageDirection.Downwards), this._TicketDataSet));
            this.objectDesigner.Invalidate();
        }

        private void objectDesigner_ItemChanged(object sender, EventArgs e)
        {
            // Refresh repaints the preview at once, so a field moved or resized in a block
            // designer shows there while it is being edited.
            this.objectDesigner.Refresh();
        }

        private void FillList(ref Listes.BListViewItem Selected, Listes.BListViewItemCollection Collect)
        {
            // Only fields of the block being edited are listed. Column 1 holds the field itself
            // and is read back through data[1] by delete, SelectInListe and the selection handler,
            // so the column order must stay.
            List<IObjectDesignable> etiquettes = this._Ticket.GetBlock(this._EditPosition).EnumFields.ToList();

            // The foreach casts each IObjectDesignable to TicketField, so a block holding any
            // other designable type would throw at this line.
            foreach (TicketField eti in etiquettes)
            {
                Listes.BListViewItem elem = new Listes.BListViewItem(new Listes.BListViewModule[] { 
                    new Listes.BListViewModule(eti.Name), 
                    new Listes.BListViewModule(eti) });
                Collect.Add(elem);
            }

        }

        private void LoadTicket(ProgressTraitment Source)
        {
            // TicketDesigner_AvantSauvegardXml writes to this same path. A missing file, or one
            // that does not load to a ticket, gives an empty ticket.
            this._Ticket = Ticket.LoadKept() ?? new Ticket();
            // This is forced on every load, so the designer views always show separators.
            this._Ticket.DrawBlockSeparators = true;
            // This needs _Ticket, because the report columns come from its fields.
            this.ComputeReport(Source);
        }

        /// <summary>
        /// Merges the per-position libraries into one. An element accepted by several positions is
        /// added once for each of them, so the result can hold it more than once. The element order
        /// follows Dictionary enumeration, which is not a documented order.
        /// </summary>
        private ManagedReports.Elements.EMElementLibrary GetPossibleElementsCollection()
        {
            ManagedReports.Elements.EMElementLibrary generalCollection = new ManagedReports.Elements.EMElementLibrary();
            foreach (ManagedReports.Elements.EMElementLibrary coll in this._PossibleElements.Values)
            {
                foreach (ManagedReports.Elements.EMElement elem in coll)
                {
                    generalCollection.Add(elem);
                }
            }
            return generalCollection;
        }

        /// <summary>
        /// Rebuilds _TicketDataSet, which every render reads, from a report built on the ticket's
        /// current columns.
        /// </summary>
        private void ComputeReport(ProgressTraitment Source)
        {
            // The first argument is a fixed string, so every rebuild asks GetSaleData for the same
            // sale. The element collection is passed so the sample data can cover every element a
            // field may show.
            this._TicketDataSet = this._Ticket.GetSaleData("1654916", Source, this.GetPossibleElementsCollection());
        }

        /// <summary>
        /// Rebuilds the sample data in a Traitment, then repaints the preview and the edited block.
        /// A change of data source needs this because a plain repaint would still show the old
        /// values.
        /// </summary>
        private void ComputeReportAndRefresh()
        {
            Traitment trt = new Traitment();
            trt.TraitmentProc += (Traitment Source, ProgressStats Stats) =>
            {
                this.ComputeReport(Source);
            };
            // The completion handler repaints the views once ComputeReport has replaced
            // _TicketDataSet.
            trt.TraitmentComplete += this.TicketDesigner_ComputeReportAndRefresh_TraitementComplete;
            trt.BeginExecute(this.FindForm());
        }

        private TicketField CreateNewField()
        {
            TicketField f = new TicketField(this._Ticket);
            // A new field starts at the block's top-left corner, 30 wide and 10 high.
            f.Bounds = new RectangleF(0, 0, 30, 10);
            // _EditPosition always holds a body key, so the later _Blocks[t.Position] lookups in
            // vButtonDel_Click find this field's designer.
            f.Position = this._EditPosition;
            this._Ticket.AddField(f);
            // Only the edited block's designer shows the new field selected. All others drop their
            // selection, so one field is selected at a time.
            foreach (DesignLink link in this._Blocks.Values)
            {
                if (link.Position == this._EditPosition)
                {
                    link.Designer.Objects.Add(f);
                    link.Designer.SelectObject(f);
                    link.Designer.Invalidate();
                }
                else
                {
                    link.Designer.SelectObject(null);
                }
            }
            // The preview gets the field too, because it holds all fields and paints the whole
            // ticket.
            this.objectDesigner.Objects.Add(f);
            this.objectDesigner.SelectObject(f);
            this.objectDesigner.Invalidate();
            // Items.Count is read before the rebuild, so it is the index the new row gets if the
            // block lists it last.
            this.listeAvecBouton1.Selected = this.listeAvecBouton1.Items.Count;
            this.listeAvecBouton1.GeneListe();
            return f;
        }

        private void objectDesigner_BeginRender(ObjectDesigner Designer, XGraphics Graph)
        {
            // Runs before each paint of the preview and of the three fixed designers. The
            // designers created in ComputeBlocks are not hooked to it or to
            // objectDesigner_EndRender.
            this._Ticket.BeginRender();
        }

        private void objectDesigner_Rendering(ObjectDesigner Designer, XGraphics Graph)
        {
            // Render reports the image files used for this paint, and each is deleted afterwards.
            // A failed delete is ignored so one locked file does not stop painting.
            Dictionary<string, Image> imgs = new Dictionary<string, Image>();
            // Render fills imgs with the image files it wrote for this paint, keyed by path. The
            // images are not used here; only the paths are, so that the files can be deleted.
            this._Ticket.Render(Graph, this._TicketDataSet, false, ref imgs);
            foreach (string path in imgs.Keys)
            {
                try
                {
                    File.Delete(path);
                }
                catch { }
            }
        }

        /// <summary>
        /// Hooked in ComputeBlocks to every body-block designer, the fixed ones included. It draws
        /// only that designer's own block, against the same sample data as the preview.
        /// </summary>
        private void objectDesignerBlock_Rendering(ObjectDesigner Designer, XGraphics Graph)
        {
            // Tag is the DesignLink that ComputeBlocks stored on the designer.
            DesignLink link = (DesignLink)Designer.Tag;
            Dictionary<string, Image> imgs = new Dictionary<string, Image>();
            link.Block.Render(Graph, 0, this._TicketDataSet, true, ref imgs);
            foreach (string path in imgs.Keys)
            {
                try
                {
                    File.Delete(path);
                }
                catch { }
            }
        }

        private void objectDesigner_EndRender(ObjectDesigner Designer, XGraphics Graph)
        {
            this._Ticket.EndRender();
        }

        /// <summary>
        /// Draws the Body position through the ticket's RenderBlock instead of a TicketBlock
        /// object, and deletes the image files in the same way as the other render handlers.
        /// </summary>
        private void objectDesignerBody_Rendering(ObjectDesigner Designer, XGraphics Graph)
        {
            // Exceptions are caught so a failed body render does not interrupt painting.
            try
            {
                Dictionary<string, Image> imgs = new Dictionary<string, Image>();
                this._Ticket.RenderBlock(TicketFieldPosition.Body, Graph, 0, this._TicketDataSet, true, ref imgs);
                foreach (string path in imgs.Keys)
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Builds, for each position in enum order, up to three rows in vGroupBox1 (grouping
        /// height, line height, totalisation height) together with their designers and DesignLinks.
        /// Only the body links go into _Blocks. The method can run only once per form, because a
        /// second call would pass the same body keys to Dictionary.Add, which throws.
        /// </summary>
        private List<TicketPositionKey> ComputeBlocks()
        {
            List<TicketPositionKey> Special = new List<TicketPositionKey>();
            // One measuring context serves every block height computed in the loop and is disposed
            // when the loop ends.
            using (XGraphics sgff = XGraphics.CreateMeasureContext(new XSize(), XGraphicsUnit.Point, XPageDirection.Downwards))
            {
                // Rows start one step below the width box and are 27 pixels apart. Each label sits
                // 4 pixels lower to line up with its 21-high box.
                int y = this.vNumericUpDownTicketWidth.Location.Y + 27;
                // For example, with the width box at Y 16, the first row's box sits at 43 and its
                // label at 47. A position with both grouping and totalisation takes three rows,
                // which moves y down by 81.
                foreach (TicketFieldPosition pos in Enum.GetValues(typeof(TicketFieldPosition)))
                {
                    VNumericUpDown vNumHead = null;
                    VNumericUpDown vNumFoot = null;

                    TicketPositionKey bodyKey = new TicketPositionKey(pos, TypePosBlock.Body);
                    TicketPositionKey headKey = new TicketPositionKey(pos, TypePosBlock.Head);

                    TicketBlock HeadBlock = this._Ticket.GetBlock(headKey);
                    // These attribute flags decide which extra rows a position gets. HeadBlock
                    // above is read for every position but is used only when CustomizableHeader is
                    // set.
                    TicketFieldPositionArgs fpargs = EnumAttribute.GetAttribute<TicketFieldPositionArgs>(pos);
                    string libelle = EnumDescription.ReturnDescription(pos);
                    // A grouping row exists only when the position allows a custom header. Its
                    // designer is created only if the head block is used; otherwise
                    // lnkHead.Designer stays null.
                    if (fpargs.CustomizableHeader)
                    {
                        VLabel headlabel = new VLabel();
                        headlabel.Text = LoadPack.StringFormat("Hauteur de regroupement pour le bloc {0}", libelle);
                        headlabel.Name = "vLabelHead" + pos.ToString();
                        headlabel.Location = new Point(8, y + 4);
                        headlabel.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                        headlabel.Width = 200;

                        VNumericUpDown headnum = new VNumericUpDown();
                        headnum.Name = "vNumHead" + pos.ToString();
                        headnum.Location = new Point(218, y);
                        headnum.Size = new Size(41, 21);
                        headnum.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                        // The value is set before ValueChanged is attached and before Tag holds a
                        // link. Setting it afterwards would run vNumericUpDown_ValueChanged with a
                        // null Tag.
                        headnum.Value = HeadBlock.Height;
                        headnum.ValueChanged += new EventHandler(this.vNumericUpDown_ValueChanged);

                        vNumHead = headnum;

                        this.vGroupBox1.Controls.Add(headlabel);
                        this.vGroupBox1.Controls.Add(headnum);
                        y += 27;

                        ObjectDesigner designerHead = null;
                        // The link starts with a null designer and is completed below only if the
                        // block is used. headnum.Tag therefore always holds a link, which is why
                        // vNumericUpDown_ValueChanged checks Designer for null.
                        DesignLink lnkHead = new DesignLink(designerHead, headnum, HeadBlock, new TicketPositionKey(pos, TypePosBlock.Head));
                        if (HeadBlock.Used)
                        {
                            designerHead = new ObjectDesigner();
                            designerHead.VisualMarge = 5;
                            designerHead.SelectChange += this.objectDesigner_SelectChange;
                            // This title is not an enum description. vControlSorter1_OrderChanged
                            // skips it, and controlListBlocks_CheckChanged never removes it, since
                            // RemoveItem there uses the plain description.
                            this.vControlSorter1.AddItem(designerHead, LoadPack.StringFormat("Regroupement pour le bloc {0}", libelle.ToLower()));
                            lnkHead.Designer = designerHead;
                            designerHead.Tag = lnkHead;
                        }
                        headnum.Tag = lnkHead;
                    }

                    TicketBlock bodyBlock = this._Ticket.GetBlock(new TicketPositionKey(pos, TypePosBlock.Body));

                    ObjectDesigner designer = null;
                    VNumericUpDown num;

                    VNumericUpDown vNumBody = null;
                    VLabel label = new VLabel();
                    label.Text = LoadPack.StringFormat("Hauteur de ligne bloc {0}", libelle);
                    label.Name = "vLabel" + pos.ToString();
                    label.Location = new Point(8, y + 4);
                    label.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                    label.Width = 200;
                    num = new VNumericUpDown();
                    num.Name = "vNum" + pos.ToString();
                    num.Location = new Point(218, y);
                    num.Size = new Size(41, 21);
                    num.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                    // As with the grouping box, the value is set before the handler and the Tag
                    // are attached, so this initial value does not go through
                    // vNumericUpDown_ValueChanged.
                    num.Value = bodyBlock.Height;
                    num.ValueChanged += new EventHandler(this.vNumericUpDown_ValueChanged);

                    vNumBody = num;

                    this.vGroupBox1.Controls.Add(label);
                    this.vGroupBox1.Controls.Add(num);
                    y += 27;
                    // Header, Body and Footer reuse the designers on their fixed tabs. Every other
                    // position gets its own designer, which appears in the sorter only while its
                    // block is used.
                    switch (pos)
                    {
                        case TicketFieldPosition.Header:
                            designer = this.objectDesignerHead;
                            break;

                        case TicketFieldPosition.Body:
                            designer = this.objectDesignerBody;
                            break;

                        case TicketFieldPosition.Footer:
                            designer = this.objectDesignerFoot;
                            break;

                        default:
                            designer = new ObjectDesigner();
                            designer.VisualMarge = 5;
                            designer.SelectChange += this.objectDesigner_SelectChange;
                            if (bodyBlock.Used)
                                this.vControlSorter1.AddItem(designer, libelle);
                            break;
                    }
                    DesignLink lnkBody = new DesignLink(designer, num, bodyBlock, new TicketPositionKey(pos, TypePosBlock.Body));
                    num.Tag = lnkBody;
                    if(vNumBody != null)
                        vNumBody.Tag = lnkBody;
                    num.Value = bodyBlock.Height;
                    // The render, selection and enter handlers all find this link through the
                    // designer's Tag.
                    designer.Tag = lnkBody;
                    designer.Objects.AddRange(bodyBlock.EnumFields.ToList<IObjectDesignable>());
                    // The width is the whole ticket's width and the height is this block's alone.
                    designer.ViewportBounds = new SizeF(this._Ticket.GetTotalWidthInPixels(), bodyBlock.GetHeightInPixel(sgff));
                    designer.ViewMode = false;
                    designer.Rendering += this.objectDesignerBlock_Rendering;
                    // Entering a block designer makes it the target of later edits.
                    designer.Enter += this.design_Enter;

                    // Dictionary.Add throws on a repeated key. If two enum names shared one value,
                    // GetValues would return that value twice and the second Add would fail.
                    this._Blocks.Add(bodyKey, lnkBody);
                    // Used body positions become the checked entries of the block list.
                    if (bodyBlock.Used)
                        Special.Add(bodyKey);

                    // A totalisation row exists only for positions that total. As with grouping,
                    // its designer exists only while the foot block is used.
                    if (fpargs.Totalisation)
                    {
                        // The same height-box layout as the grouping row, but for the foot block.
                        // Its value is likewise set before its handler is attached.
                        TicketBlock footBlock = this._Ticket.GetBlock(new TicketPositionKey(pos, TypePosBlock.Foot));
                        VLabel footlabel = new VLabel();
                        footlabel.Text = LoadPack.StringFormat("Hauteur de totalisation pour le bloc {0}", libelle);
                        footlabel.Name = "vLabelFoot" + pos.ToString();
                        footlabel.Location = new Point(8, y + 4);
                        footlabel.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                        footlabel.Width = 200;

                        VNumericUpDown footnum = new VNumericUpDown();
                        footnum.Name = "vNumFoot" + pos.ToString();
                        footnum.Location = new Point(218, y);
                        footnum.Size = new Size(41, 21);
                        footnum.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                        footnum.Value = footBlock.Height;
                        footnum.ValueChanged += new EventHandler(this.vNumericUpDown_ValueChanged);

                        vNumFoot = footnum;

                        this.vGroupBox1.Controls.Add(footlabel);
                        this.vGroupBox1.Controls.Add(footnum);

                        y += 27;

                        ObjectDesigner designerFoot = null;
                        DesignLink lnkFoot = new DesignLink(designerFoot, footnum, footBlock, new TicketPositionKey(pos, TypePosBlock.Foot));
                        if (footBlock.Used)
                        {
                            designerFoot = new ObjectDesigner();
                            designerFoot.VisualMarge = 5;
                            designerFoot.SelectChange += this.objectDesigner_SelectChange;
                            this.vControlSorter1.AddItem(designerFoot, LoadPack.StringFormat("Totalisation pour le bloc {0}", libelle.ToLower()));
                            lnkFoot.Designer = designerFoot;
                            designerFoot.Tag = lnkFoot;
                        }
                        footnum.Tag = lnkFoot;
                    }
                }
            }
            return Special;
        }

        private void design_Enter(object sender, EventArgs e)
        {
            // This is attached only to body designers, so _EditPosition always holds a body key.
            // New fields therefore carry a key that _Blocks contains.
            this._EditPosition = ((DesignLink)((ObjectDesigner)sender).Tag).Position;
        }

        private void vControlSorter1_OrderChanged(object sender, EventArgs e)
        {
            // Sorter titles are mapped back to positions through the enum description text, so a
            // block takes part in ordering only when its sorter title equals that description.
            // Grouping and totalisation items carry other titles, so they are skipped and use up
            // no number. For example, titles [A, "Regroupement pour le bloc a", B] give A order 1
            // and B order 2.
            List<string> titles = this.vControlSorter1.GetTitlesByOrder();
            // Maps each description to its position. Dictionary.Add throws if two positions share
            // one description text.
            Dictionary<string, TicketFieldPosition> positions = new Dictionary<string, TicketFieldPosition>() { };
            foreach (TicketFieldPosition pos in Enum.GetValues(typeof(TicketFieldPosition)))
            {
                positions.Add(EnumDescription.ReturnDescription(pos), pos);
            }
            // Numbers start at 1 and increase only for titles that match a position. Sorter items
            // whose titles match no description keep whatever Ordre their blocks had before.
            int ordre = 1;
            foreach (string value in titles)
            {
                if (positions.ContainsKey(value))
                {
                    TicketFieldPosition pos = positions[value];
                    foreach (TicketBlock block in this._Ticket.Blocks)
                    {
                        // The number goes to the first block in Blocks with that position. The
                        // break leaves any other block of the same position with its previous
                        // order.
                        if (block.Position.Block == pos)
                        {
                            block.Ordre = ordre++;
                            break;
                        }
                    }
                }
            }
            // Ordre values are written first, so the ticket is re-sorted from the new numbers
            // before OrderedBlocks is read below.
            this._Ticket.ReOrderBlocks();
            // The checked list is rebuilt from the new order with one entry per used position.
            // Duplicates are dropped because head, body and foot blocks share a position.
            List<TicketFieldPosition> ordre2 = new List<TicketFieldPosition>();
            foreach (TicketBlock block in this._Ticket.OrderedBlocks)
            {
                if ((block.Used) && (!ordre2.Contains(block.Position.Block)))
                    ordre2.Add(block.Position.Block);
            }
            this.controlListBlocks.Refresh();
            this.controlListBlocks.RawValue = ordre2.ToArray();
        }

        private void TicketDesigner_ComputeReportAndRefresh_TraitementComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Only the preview and the edited block are repainted here. Other blocks show the new
            // data on their next paint.
            this.objectDesigner.Invalidate();
            this._Blocks[this._EditPosition].Designer.Invalidate();
        }

        private void vNumericUpDownTicketWidth_ValueChanged(object sender, EventArgs e)
        {
            // The width is kept in whole millimetres, so 72.9 becomes 72. The box is capped at
            // 4000, so the cast cannot overflow.
            this._Ticket.Width = (int)Math.Floor(this.vNumericUpDownTicketWidth.Value);
            // Only the width changes here. The preview keeps its total height, which depends on
            // block heights and not on the ticket width.
            this.objectDesigner.ViewportBounds = new SizeF(this._Ticket.GetTotalWidthInPixels(), this.objectDesigner.ViewportBounds.Height);
            this.objectDesignerHead.ViewportBounds = new SizeF(this._Ticket.GetTotalWidthInPixels(), this.objectDesignerHead.ViewportBounds.Height);
            this.objectDesignerFoot.ViewportBounds = new SizeF(this._Ticket.GetTotalWidthInPixels(), this.objectDesignerFoot.ViewportBounds.Height);
            this.objectDesignerBody.ViewportBounds = new SizeF(this._Ticket.GetTotalWidthInPixels(), this.objectDesignerBody.ViewportBounds.Height);
            // Every link in _Blocks has a designer, so each one can be resized directly.
            foreach (DesignLink link in this._Blocks.Values)
            {
                // The Header, Body and Footer links hold the three fixed designers, so those are
                // resized a second time here, to the same width.
                link.Designer.ViewportBounds = new SizeF(this._Ticket.GetTotalWidthInPixels(), link.Designer.ViewportBounds.Height);
                link.Designer.Invalidate();
            }
        }

        private void vNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Tag is the DesignLink that ComputeBlocks stored on each height box. The height is
            // truncated to a whole number.
            DesignLink link = (DesignLink)((System.Windows.Forms.Control)sender).Tag;
            link.Block.Height = (int)link.HeightControl.Value;
            // The preview height is the whole ticket's height, recomputed because one block
            // changed. This step runs for every box, including a grouping or totalisation box
            // whose block has no designer.
            this.objectDesigner.ViewportBounds = new SizeF(this.objectDesigner.ViewportBounds.Width, this._Ticket.GetTotalHeightInPixel(XGraphics.CreateMeasureContext(new XSize(), XGraphicsUnit.Point, XPageDirection.Downwards), this._TicketDataSet));
            this.objectDesigner.Invalidate();
            // A grouping or totalisation block not used has no designer to resize.
            if (link.Designer == null)
                return;
            // All designers share the ticket width, so the head designer's width is reused here.
            link.Designer.ViewportBounds = new SizeF(this.objectDesignerHead.ViewportBounds.Width, link.Block.GetHeightInPixel(XGraphics.CreateMeasureContext(new XSize(), XGraphicsUnit.Point, XPageDirection.Downwards)));
            link.Designer.Invalidate();
        }

        private void vButtonAddElem_Click(object sender, EventArgs e)
        {
            // The field goes to the block last entered, and the returned field is not needed here.
            this.CreateNewField();
        }

        /// <summary>
        /// A new data source needs the sample data rebuilt, not just a repaint.
        /// </summary>
        private void fieldsTicket_DataUIDChanged(object sender, EventArgs e)
        {
            this.ComputeReportAndRefresh();
        }

        private void fieldsTicket_NameValueChanged(object sender, EventArgs e)
        {
            // A name change alters only the list text, so the list is rebuilt and the sample data
            // is left alone.
            this.listeAvecBouton1.GeneListe();
        }

        private void fieldsTicket_RefLibValueChanged(object sender, EventArgs e)
        {
            // Handled like a change of data source: the sample data is rebuilt before the repaint.
            this.ComputeReportAndRefresh();
        }

        private void fieldsTicket_ValueChanged(object sender, EventArgs e)
        {
            // These edits leave the data unchanged, so a repaint is enough.
            this._Blocks[this._EditPosition].Designer.Invalidate();
            this.objectDesigner.Refresh();
        }

        private void vButtonDel_Click(object sender, EventArgs e)
        {
            // Selected is -1 when nothing is chosen. The guard also covers an index past the end
            // of the list.
            if ((this.listeAvecBouton1.Selected > -1) && (this.listeAvecBouton1.Selected < this.listeAvecBouton1.Items.Count))
            {
                // Reads column 1, the TicketField that FillList stored, before the row is removed.
                TicketField t = (TicketField)this.listeAvecBouton1.Items[this.listeAvecBouton1.Selected].data[1].donnee;
                this.listeAvecBouton1.Items.RemoveAt(this.listeAvecBouton1.Selected);
                this.objectDesigner.Objects.Remove(t);
                this.objectDesigner.SelectObject(null);
                // The field leaves the list, the preview and the ticket before its block designer
                // is updated, and each of these clears its selection so none of them keeps the
                // removed field selected.
                this._Ticket.RemoveField(t);
                this.objectDesigner.Invalidate();

                // The field's Position locates its block designer in _Blocks.
                ObjectDesigner designer = this._Blocks[t.Position].Designer;
                designer.Objects.Remove(t);
                designer.SelectObject(null);
                designer.Refresh();
            }
        }

        private void SelectInListe(TicketField Field)
        {
            int index = 0;
            foreach (Listes.BListViewItem item in this.listeAvecBouton1.Items)
            {
                TicketField tf = (TicketField)item.data[1].donnee;
                // This is a reference comparison. With no match, the list selection is left as it
                // is.
                if (tf == Field)
                {
                    this.listeAvecBouton1.Selected = index;
                    return;
                }
                index++;
            }
        }

        /// <summary>
        /// Enables the field editor and the delete button only for a valid index, and mirrors the
        /// chosen field into the block designers.
        /// </summary>
        private void listeAvecBouton1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((this.listeAvecBouton1.Selected > -1) && (this.listeAvecBouton1.Selected < this.listeAvecBouton1.Items.Count))
            {
                this.fieldsTicket.Enabled = true;
                this.vButtonDel.Enabled = true;
                TicketField selected = (TicketField)this.listeAvecBouton1.Items[this.listeAvecBouton1.Selected].data[1].donnee;
                // Loads the field into the editor. Its later edits raise the fieldsTicket events
                // handled above.
                this.fieldsTicket.SetField(selected);
                foreach (DesignLink desLink in this._Blocks.Values)
                {
                    DesignLink link = desLink;
                    // Only the designer of the selected field's block shows it selected.
                    if (link.Position == selected.Position)
                        link.Designer.SelectObject(selected);
                    else
                        link.Designer.SelectObject(null);
                }
            }
            else
            {
                this.fieldsTicket.Enabled = false;
                this.vButtonDel.Enabled = false;
                foreach (DesignLink desLink in this._Blocks.Values)
                {
                    desLink.Designer.SelectObject(null);
                }
            }
            // Every block designer repaints in both branches, so the old and the new selection
            // marks both update.
            foreach (DesignLink desLink in this._Blocks.Values)
            {
                desLink.Designer.Invalidate();
            }
        }

        /// <summary>
        /// Ties a block to its designer, its height box and its key. Designer stays null for a head
        /// or foot block that is not used.
        /// </summary>
        private class DesignLink
        {
            /// <summary>
            /// Null for a head or foot block that is not used. For every body link it is set,
            /// either to a fixed designer or to one created in ComputeBlocks.
            /// </summary>
            public ObjectDesigner Designer;
            /// <summary>
            /// The box whose ValueChanged writes Block.Height.
            /// </summary>
            public VNumericUpDown HeightControl;
            public TicketBlock Block;
            /// <summary>
            /// The key of Block. Head and foot links carry head and foot keys, but only body links
            /// are stored in _Blocks.
            /// </summary>
            public TicketPositionKey Position;

            public DesignLink(ObjectDesigner Designer, VNumericUpDown HeightControl, TicketBlock Block, TicketPositionKey Position)
            {
                this.Designer = Designer;
                this.HeightControl = HeightControl;
                this.Block = Block;
                this.Position = Position;
            }
        }

        private void TicketDesigner_AvantSauvegardXml(object sender, EventArgs e)
        {
            // Saves to the path that LoadTicket reads.
            this._Ticket.SaveToXmlFile(Ticket.KeptFile);
        }

        private void vButtonTest_Click(object sender, EventArgs e)
        {
            // The test print uses the current ticket and columns as they stand in the form.
            BaseSetup.Tickets.TicketReport report = new BaseSetup.Tickets.TicketReport(Parametre.CurrentUser.Params, this._Ticket, this._Ticket.GetReportColumns());
            // The test report uses the same element collection that the field editor was given at
            // load.
            report.EMCollection = this.fieldsTicket._EMCollection;
            LienSGBDM.Impressions.VReporter.BuildAndPreview(this, report, LoadPack.CurrentCulture);
        }

        private void objectDesigner_SelectChange(ObjectDesigner Designer, IObjectDesignable Selected)
        {
            // A null selection is ignored, so the editor and the list stay on the last field.
            if (Selected == null)
                return;
            DesignLink link = (DesignLink)Designer.Tag;
            // Designer is the designer raising the event, so this selects the object in that same
            // designer.
            link.Designer.SelectObject(Selected);
            // Selected must be a TicketField, or these casts throw.
            this.fieldsTicket.SetField((DesignableField)Selected);
            this.SelectInListe((TicketField)Selected);
        }

        private void vButtonTemplateOK_Click(object sender, EventArgs e)
        {
            // The window's closing keeps the layout (TicketDesigner_AvantSauvegardXml).
            if (this.CheckTicket())
                this.Close();
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            // Closes without keeping the layout.
            this.AvantSauvegardXml -= this.TicketDesigner_AvantSauvegardXml;
            this.Close();
        }

        private bool CheckTicket()
        {
            // Always returns true, so OK closes the form unconditionally.
            return true;
        }
        /// <summary>
        /// Libère les ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être libérées; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The height labels and boxes added by ComputeBlocks are children of vGroupBox1, so
            // they are disposed together with the form here.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the preview on the left of the split container, the header, body-sorter and
        /// footer tabs on its right, and the Format and Champs tabs at the far right. The width
        /// box's Value is set before its handler is attached, and objectDesignerBody is left out of
        /// every container so the constructor can place it in the sorter.
        /// </summary>
        private void InitializeComponent()
        {
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.listeAvecBouton1 = new Listes.ListeAvecBouton();
            this.objectDesigner = new DesignProgress.ObjectDesigner();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vNumericUpDownTicketWidth = new MelnoBex.VNumericUpDown();
            this.vLabelTicketWidth = new MelnoBex.VLabel();
            this.vButtonAddElem = new MelnoBex.VButton();
            this.vTabControlTicket = new MelnoBex.VTabControl();
            this.tabPageFormat = new MelnoBex.VTabPage();
            this.controlListBlocks = new AvControl.ControlList();
            this.tabPageFields = new MelnoBex.VTabPage();
            this.vButtonDel = new MelnoBex.VButton();
            this.fieldsTicket = new BaseSetup.Etiquettes.FieldEtiquetteConfig();
            this.vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonTemplateOK = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonTest = new MelnoBex.VButton();
            this.objectDesignerHead = new DesignProgress.ObjectDesigner();
            this.objectDesignerFoot = new DesignProgress.ObjectDesigner();
            this.vGroupBoxPreview = new MelnoBex.VGroupBox();
            this.vSplitContainerMain = new MelnoBex.VSplitContainer();
            this.vTabControlDesign = new MelnoBex.VTabControl();
            this.vTabPageHeader = new MelnoBex.VTabPage();
            this.vTabPageBody = new MelnoBex.VTabPage();
            this.vControlSorter1 = new MelnoBex.VControlSorter();
            this.vTabPageFooter = new MelnoBex.VTabPage();
            this.objectDesignerBody = new DesignProgress.ObjectDesigner();
            this.vGroupBox1.SuspendLayout();
            this.vTabControlTicket.SuspendLayout();
            this.tabPageFormat.SuspendLayout();
            this.tabPageFields.SuspendLayout();
            this.vGroupBoxPreview.SuspendLayout();
            this.vSplitContainerMain.Panel1.SuspendLayout();
            this.vSplitContainerMain.Panel2.SuspendLayout();
            this.vSplitContainerMain.SuspendLayout();
            this.vTabControlDesign.SuspendLayout();
            this.vTabPageHeader.SuspendLayout();
            this.vTabPageBody.SuspendLayout();
            this.vTabPageFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.listeAvecBouton1;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Objet graphique";
            this.bColumnHeader1.Width = 252;
            // 
            // listeAvecBouton1
            // 
            this.listeAvecBouton1.AllowDrop = true;
            this.listeAvecBouton1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listeAvecBouton1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeAvecBouton1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.BCreer = null;
            this.listeAvecBouton1.BModifier = null;
            this.listeAvecBouton1.BSelect = null;
            this.listeAvecBouton1.BSupprimer = null;
            Listes.ORecherche orecherche1 = new Listes.ORecherche();
            orecherche1.ColonneRecherche = this.bColumnHeader1;
            orecherche1.OrdreCroissant = true;
            this.listeAvecBouton1.ColonnesRecherche.Add(orecherche1);
            this.listeAvecBouton1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeAvecBouton1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.ColorGrille = System.Drawing.Color.LightGray;
            this.listeAvecBouton1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.listeAvecBouton1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeAvecBouton1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.listeAvecBouton1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
            this.listeAvecBouton1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.Location = new System.Drawing.Point(2, 35);
            this.listeAvecBouton1.Metro = false;
            this.listeAvecBouton1.Name = "listeAvecBouton1";
            this.listeAvecBouton1.SelectNiveauTree = 0;
            this.listeAvecBouton1.Size = new System.Drawing.Size(257, 101);
            this.listeAvecBouton1.TabIndex = 3;
            this.listeAvecBouton1.TailleHeader = 20;
            this.listeAvecBouton1.Tailleligne = 18;
            this.listeAvecBouton1.TailleSupHeader = 20;
            this.listeAvecBouton1.Text = "listeAvecBouton1";
            this.vToolTip.SetToolTip(this.listeAvecBouton1, "");
            this.listeAvecBouton1.TreeColumn = null;
            this.listeAvecBouton1.TypeFormSaisie = "";
            this.listeAvecBouton1.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.listeAvecBouton1_SelectedIndexChanged);
            // 
            // objectDesigner
            // 
            this.objectDesigner.BackColor = System.Drawing.SystemColors.Control;
            this.objectDesigner.BackgroundImg = null;
            this.objectDesigner.Cursor = System.Windows.Forms.Cursors.Cross;
            this.objectDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectDesigner.Location = new System.Drawing.Point(3, 16);
            this.objectDesigner.Name = "objectDesigner";
            this.objectDesigner.ShowBackground = true;
            this.objectDesigner.Size = new System.Drawing.Size(248, 489);
            this.objectDesigner.TabIndex = 0;
            this.vToolTip.SetToolTip(this.objectDesigner, "");
            this.objectDesigner.VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.objectDesigner.ViewMode = true;
            this.objectDesigner.ViewportBounds = new System.Drawing.SizeF(300F, 500F);
            this.objectDesigner.VisualMarge = 5;
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vNumericUpDownTicketWidth);
            this.vGroupBox1.Controls.Add(this.vLabelTicketWidth);
            this.vGroupBox1.Location = new System.Drawing.Point(0, 192);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(295, 291);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Format";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // vNumericUpDownTicketWidth
            // 
            this.vNumericUpDownTicketWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownTicketWidth.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownTicketWidth.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownTicketWidth.Location = new System.Drawing.Point(218, 16);
            this.vNumericUpDownTicketWidth.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.vNumericUpDownTicketWidth.Name = "vNumericUpDownTicketWidth";
            this.vNumericUpDownTicketWidth.Size = new System.Drawing.Size(67, 21);
            this.vNumericUpDownTicketWidth.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vNumericUpDownTicketWidth, "");
            this.vNumericUpDownTicketWidth.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.vNumericUpDownTicketWidth.ValueChanged += new System.EventHandler(this.vNumericUpDownTicketWidth_ValueChanged);
            // 
            // vLabelTicketWidth
            // 
            this.vLabelTicketWidth.AutoSize = true;
            this.vLabelTicketWidth.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTicketWidth.Location = new System.Drawing.Point(8, 20);
            this.vLabelTicketWidth.Name = "vLabelTicketWidth";
            this.vLabelTicketWidth.Size = new System.Drawing.Size(112, 13);
            this.vLabelTicketWidth.TabIndex = 0;
            this.vLabelTicketWidth.Text = "Largeur du ticket (mm)";
            this.vToolTip.SetToolTip(this.vLabelTicketWidth, "");
            // 
            // vButtonAddElem
            // 
            this.vButtonAddElem.IconSize = 32;
            this.vButtonAddElem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonAddElem.ImageFromIconPack = "Creer";
            this.vButtonAddElem.Location = new System.Drawing.Point(140, 6);
            this.vButtonAddElem.MultiLineLabel = true;
            this.vButtonAddElem.Name = "vButtonAddElem";
            this.vButtonAddElem.Size = new System.Drawing.Size(136, 23);
            this.vButtonAddElem.TabIndex = 2;
            this.vButtonAddElem.Text = "Ajouter un élément";
            this.vToolTip.SetToolTip(this.vButtonAddElem, "");
            this.vButtonAddElem.UseVisualStyleBackColor = true;
            this.vButtonAddElem.Click += new System.EventHandler(this.vButtonAddElem_Click);
            // 
            // vTabControlTicket
            // 
            this.vTabControlTicket.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControlTicket.Controls.Add(this.tabPageFormat);
            this.vTabControlTicket.Controls.Add(this.tabPageFields);
            this.vTabControlTicket.Location = new System.Drawing.Point(596, 12);
            this.vTabControlTicket.Name = "vTabControlTicket";
            this.vTabControlTicket.SelectedIndex = 0;
            this.vTabControlTicket.Size = new System.Drawing.Size(307, 512);
            this.vTabControlTicket.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vTabControlTicket, "");
            // 
            // tabPageFormat
            // 
            this.tabPageFormat.Controls.Add(this.controlListBlocks);
            this.tabPageFormat.Controls.Add(this.vGroupBox1);
            this.tabPageFormat.Location = new System.Drawing.Point(4, 22);
            this.tabPageFormat.Name = "tabPageFormat";
            this.tabPageFormat.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFormat.Size = new System.Drawing.Size(299, 486);
            this.tabPageFormat.TabIndex = 0;
            this.tabPageFormat.Text = "Format";
            this.vToolTip.SetToolTip(this.tabPageFormat, "");
            this.tabPageFormat.UseVisualStyleBackColor = true;
            // 
            // controlListBlocks
            // 
            this.controlListBlocks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.controlListBlocks.BackColor = System.Drawing.SystemColors.Control;
            this.controlListBlocks.Location = new System.Drawing.Point(2, 3);
            this.controlListBlocks.MinimumSize = new System.Drawing.Size(0, 104);
            this.controlListBlocks.Name = "controlListBlocks";
            this.controlListBlocks.RawValue = new object[0];
            this.controlListBlocks.Size = new System.Drawing.Size(293, 188);
            this.controlListBlocks.TabIndex = 1;
            this.controlListBlocks.Title = "Blocs";
            this.vToolTip.SetToolTip(this.controlListBlocks, "");
            this.controlListBlocks.Value = "";
            // 
            // tabPageFields
            // 
            this.tabPageFields.AutoScroll = true;
            this.tabPageFields.Controls.Add(this.vButtonDel);
            this.tabPageFields.Controls.Add(this.listeAvecBouton1);
            this.tabPageFields.Controls.Add(this.vButtonAddElem);
            this.tabPageFields.Controls.Add(this.fieldsTicket);
            this.tabPageFields.Location = new System.Drawing.Point(4, 22);
            this.tabPageFields.Name = "tabPageFields";
            this.tabPageFields.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFields.Size = new System.Drawing.Size(299, 486);
            this.tabPageFields.TabIndex = 1;
            this.tabPageFields.Text = "Champs";
            this.vToolTip.SetToolTip(this.tabPageFields, "");
            this.tabPageFields.UseVisualStyleBackColor = true;
            // 
            // vButtonDel
            // 
            this.vButtonDel.Enabled = false;
            this.vButtonDel.IconSize = 32;
            this.vButtonDel.ImageFromIconPack = null;
            this.vButtonDel.Location = new System.Drawing.Point(6, 6);
            this.vButtonDel.MultiLineLabel = true;
            this.vButtonDel.Name = "vButtonDel";
            this.vButtonDel.Size = new System.Drawing.Size(75, 23);
            this.vButtonDel.TabIndex = 4;
            this.vButtonDel.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonDel, "");
            this.vButtonDel.UseVisualStyleBackColor = true;
            this.vButtonDel.Click += new System.EventHandler(this.vButtonDel_Click);
            // 
            // fieldsTicket
            // 
            this.fieldsTicket.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fieldsTicket.AutoScroll = true;
            this.fieldsTicket.BackColor = System.Drawing.SystemColors.Control;
            this.fieldsTicket.Location = new System.Drawing.Point(-1, 142);
            this.fieldsTicket.MinimumSize = new System.Drawing.Size(226, 662);
            this.fieldsTicket.Name = "fieldsTicket";
            this.fieldsTicket.Size = new System.Drawing.Size(260, 743);
            this.fieldsTicket.TabIndex = 1;
            this.vToolTip.SetToolTip(this.fieldsTicket, "");
            this.fieldsTicket.NameValueChanged += new System.EventHandler(this.fieldsTicket_NameValueChanged);
            this.fieldsTicket.ValueChanged += new System.EventHandler(this.fieldsTicket_ValueChanged);
            this.fieldsTicket.DataUIDChanged += new System.EventHandler(this.fieldsTicket_DataUIDChanged);
            this.fieldsTicket.RefLibValueChanged += new System.EventHandler(this.fieldsTicket_RefLibValueChanged);
            // 
            // vButtonTemplateCancel
            // 
            this.vButtonTemplateCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateCancel.IconSize = 32;
            this.vButtonTemplateCancel.Image = null;
            this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
            this.vButtonTemplateCancel.Location = new System.Drawing.Point(815, 529);
            this.vButtonTemplateCancel.MultiLineLabel = true;
            this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
            this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateCancel.TabIndex = 6;
            this.vButtonTemplateCancel.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
            this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
            // 
            // vButtonTemplateOK
            // 
            this.vButtonTemplateOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateOK.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vButtonTemplateOK.IconSize = 32;
            this.vButtonTemplateOK.Image = null;
            this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateOK.ImageFromIconPack = "Ok";
            this.vButtonTemplateOK.Location = new System.Drawing.Point(734, 529);
            this.vButtonTemplateOK.MultiLineLabel = true;
            this.vButtonTemplateOK.Name = "vButtonTemplateOK";
            this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateOK.TabIndex = 7;
            this.vButtonTemplateOK.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonTemplateOK.UseVisualStyleBackColor = true;
            this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
            // 
            // vButtonTest
            // 
            this.vButtonTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTest.IconSize = 32;
            this.vButtonTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTest.ImageFromIconPack = "imprimer";
            this.vButtonTest.Location = new System.Drawing.Point(653, 529);
            this.vButtonTest.MultiLineLabel = true;
            this.vButtonTest.Name = "vButtonTest";
            this.vButtonTest.Size = new System.Drawing.Size(75, 23);
            this.vButtonTest.TabIndex = 4;
            this.vButtonTest.Text = "Tester";
            this.vToolTip.SetToolTip(this.vButtonTest, "");
            this.vButtonTest.UseVisualStyleBackColor = true;
            this.vButtonTest.Click += new System.EventHandler(this.vButtonTest_Click);
            // 
            // objectDesignerHead
            // 
            this.objectDesignerHead.BackColor = System.Drawing.SystemColors.Control;
            this.objectDesignerHead.BackgroundImg = null;
            this.objectDesignerHead.Cursor = System.Windows.Forms.Cursors.Cross;
            this.objectDesignerHead.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectDesignerHead.Location = new System.Drawing.Point(3, 3);
            this.objectDesignerHead.Name = "objectDesignerHead";
            this.objectDesignerHead.ShowBackground = true;
            this.objectDesignerHead.Size = new System.Drawing.Size(322, 476);
            this.objectDesignerHead.TabIndex = 8;
            this.vToolTip.SetToolTip(this.objectDesignerHead, "");
            this.objectDesignerHead.VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.objectDesignerHead.ViewMode = false;
            this.objectDesignerHead.ViewportBounds = new System.Drawing.SizeF(500F, 300F);
            this.objectDesignerHead.VisualMarge = 5;
            this.objectDesignerHead.SelectChange += new DesignProgress.ObjectDesigner.ObjectDesignerSelectChangeEventHandler(this.objectDesigner_SelectChange);
            // 
            // objectDesignerFoot
            // 
            this.objectDesignerFoot.BackColor = System.Drawing.SystemColors.Control;
            this.objectDesignerFoot.BackgroundImg = null;
            this.objectDesignerFoot.Cursor = System.Windows.Forms.Cursors.Cross;
            this.objectDesignerFoot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectDesignerFoot.Location = new System.Drawing.Point(3, 3);
            this.objectDesignerFoot.Name = "objectDesignerFoot";
            this.objectDesignerFoot.ShowBackground = true;
            this.objectDesignerFoot.Size = new System.Drawing.Size(322, 476);
            this.objectDesignerFoot.TabIndex = 9;
            this.vToolTip.SetToolTip(this.objectDesignerFoot, "");
            this.objectDesignerFoot.VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.objectDesignerFoot.ViewMode = false;
            this.objectDesignerFoot.ViewportBounds = new System.Drawing.SizeF(500F, 300F);
            this.objectDesignerFoot.VisualMarge = 5;
            this.objectDesignerFoot.SelectChange += new DesignProgress.ObjectDesigner.ObjectDesignerSelectChangeEventHandler(this.objectDesigner_SelectChange);
            // 
            // vGroupBoxPreview
            // 
            this.vGroupBoxPreview.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxPreview.Controls.Add(this.objectDesigner);
            this.vGroupBoxPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBoxPreview.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxPreview.Name = "vGroupBoxPreview";
            this.vGroupBoxPreview.Size = new System.Drawing.Size(254, 508);
            this.vGroupBoxPreview.TabIndex = 10;
            this.vGroupBoxPreview.TabStop = false;
            this.vGroupBoxPreview.Text = "Apercu";
            this.vToolTip.SetToolTip(this.vGroupBoxPreview, "");
            // 
            // vSplitContainerMain
            // 
            this.vSplitContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainerMain.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainerMain.Location = new System.Drawing.Point(0, 12);
            this.vSplitContainerMain.Name = "vSplitContainerMain";
            // 
            // vSplitContainerMain.Panel1
            // 
            this.vSplitContainerMain.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainerMain.Panel1.Controls.Add(this.vGroupBoxPreview);
            this.vToolTip.SetToolTip(this.vSplitContainerMain.Panel1, "");
            // 
            // vSplitContainerMain.Panel2
            // 
            this.vSplitContainerMain.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainerMain.Panel2.Controls.Add(this.vTabControlDesign);
            this.vToolTip.SetToolTip(this.vSplitContainerMain.Panel2, "");
            this.vSplitContainerMain.Size = new System.Drawing.Size(594, 508);
            this.vSplitContainerMain.SplitterDistance = 254;
            this.vSplitContainerMain.TabIndex = 13;
            this.vSplitContainerMain.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainerMain, "");
            // 
            // vTabControlDesign
            // 
            this.vTabControlDesign.Controls.Add(this.vTabPageHeader);
            this.vTabControlDesign.Controls.Add(this.vTabPageBody);
            this.vTabControlDesign.Controls.Add(this.vTabPageFooter);
            this.vTabControlDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabControlDesign.Location = new System.Drawing.Point(0, 0);
            this.vTabControlDesign.Name = "vTabControlDesign";
            this.vTabControlDesign.SelectedIndex = 0;
            this.vTabControlDesign.Size = new System.Drawing.Size(336, 508);
            this.vTabControlDesign.TabIndex = 12;
            this.vToolTip.SetToolTip(this.vTabControlDesign, "");
            // 
            // vTabPageHeader
            // 
            this.vTabPageHeader.Controls.Add(this.objectDesignerHead);
            this.vTabPageHeader.Location = new System.Drawing.Point(4, 22);
            this.vTabPageHeader.Name = "vTabPageHeader";
            this.vTabPageHeader.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPageHeader.Size = new System.Drawing.Size(328, 482);
            this.vTabPageHeader.TabIndex = 0;
            this.vTabPageHeader.Text = "Entête";
            this.vToolTip.SetToolTip(this.vTabPageHeader, "");
            this.vTabPageHeader.UseVisualStyleBackColor = true;
            // 
            // vTabPageBody
            // 
            this.vTabPageBody.Controls.Add(this.vControlSorter1);
            this.vTabPageBody.Location = new System.Drawing.Point(4, 22);
            this.vTabPageBody.Name = "vTabPageBody";
            this.vTabPageBody.Size = new System.Drawing.Size(328, 482);
            this.vTabPageBody.TabIndex = 2;
            this.vTabPageBody.Text = "Corps";
            this.vToolTip.SetToolTip(this.vTabPageBody, "");
            // 
            // vControlSorter1
            // 
            this.vControlSorter1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vControlSorter1.BackColor = System.Drawing.SystemColors.Control;
            this.vControlSorter1.Location = new System.Drawing.Point(0, 0);
            this.vControlSorter1.Name = "vControlSorter1";
            this.vControlSorter1.Size = new System.Drawing.Size(336, 482);
            this.vControlSorter1.TabIndex = 10;
            this.vToolTip.SetToolTip(this.vControlSorter1, "");
            // 
            // vTabPageFooter
            // 
            this.vTabPageFooter.Controls.Add(this.objectDesignerFoot);
            this.vTabPageFooter.Location = new System.Drawing.Point(4, 22);
            this.vTabPageFooter.Name = "vTabPageFooter";
            this.vTabPageFooter.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPageFooter.Size = new System.Drawing.Size(328, 482);
            this.vTabPageFooter.TabIndex = 1;
            this.vTabPageFooter.Text = "Pied";
            this.vToolTip.SetToolTip(this.vTabPageFooter, "");
            this.vTabPageFooter.UseVisualStyleBackColor = true;
            // 
            // objectDesignerBody
            // 
            this.objectDesignerBody.BackColor = System.Drawing.SystemColors.Control;
            this.objectDesignerBody.BackgroundImg = null;
            this.objectDesignerBody.Cursor = System.Windows.Forms.Cursors.Cross;
            this.objectDesignerBody.Location = new System.Drawing.Point(242, 529);
            this.objectDesignerBody.Name = "objectDesignerBody";
            this.objectDesignerBody.ShowBackground = true;
            this.objectDesignerBody.Size = new System.Drawing.Size(278, 78);
            this.objectDesignerBody.TabIndex = 9;
            this.vToolTip.SetToolTip(this.objectDesignerBody, "");
            this.objectDesignerBody.VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
            this.objectDesignerBody.ViewMode = false;
            this.objectDesignerBody.ViewportBounds = new System.Drawing.SizeF(500F, 300F);
            this.objectDesignerBody.VisualMarge = 5;
            this.objectDesignerBody.SelectChange += new DesignProgress.ObjectDesigner.ObjectDesignerSelectChangeEventHandler(this.objectDesigner_SelectChange);
            // 
            // TicketDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AvantSauvegardXml += this.TicketDesigner_AvantSauvegardXml;
            this.ClientSize = new System.Drawing.Size(907, 562);
            this.Controls.Add(this.vSplitContainerMain);
            this.Controls.Add(this.vButtonTest);
            this.Controls.Add(this.vButtonTemplateOK);
            this.Controls.Add(this.vButtonTemplateCancel);
            this.Controls.Add(this.vTabControlTicket);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "TicketDesigner";
            this.Text = "Concepteur de tickets de caisse";
            this.vToolTip.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.TicketDesigner_Load);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.vTabControlTicket.ResumeLayout(false);
            this.tabPageFormat.ResumeLayout(false);
            this.tabPageFields.ResumeLayout(false);
            this.vGroupBoxPreview.ResumeLayout(false);
            this.vSplitContainerMain.Panel1.ResumeLayout(false);
            this.vSplitContainerMain.Panel2.ResumeLayout(false);
            this.vSplitContainerMain.ResumeLayout(false);
            this.vTabControlDesign.ResumeLayout(false);
            this.vTabPageHeader.ResumeLayout(false);
            this.vTabPageBody.ResumeLayout(false);
            this.vTabPageFooter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
