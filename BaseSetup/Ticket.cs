using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TemplateObjet;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using TemplateObjet.Interfaces;
using VReport;
using VReport.ReportDatas;
using System.Drawing;
using BaseSetup.Tickets;

namespace BaseSetup
{
  /// <summary>
  /// Ticket template made of blocks keyed by position; fields hold a back reference to the ticket
  /// so they can reach its settings.
  /// </summary>
  [Serializable]
  public class Ticket : SerializableXml<Ticket>
  {
    public const int MarginDets = 3;

    /// <summary>
    /// Blocks Contenus dans le ticket
    /// </summary>
    private Dictionary<TicketPositionKey, TicketBlock> _BlocksByPosition = new Dictionary<TicketPositionKey, TicketBlock>();
    /// <summary>
    /// Exposed as an array for XML serialization; the setter rebuilds the position map and
    /// reattaches every field to this ticket.
    /// </summary>
    public TicketBlock[] Blocks
    {
      get
      {
        return new List<TicketBlock>(_BlocksByPosition.Values).ToArray();
      }
      set
      {
        Dictionary<TicketPositionKey, TicketBlock> blocks = new Dictionary<TicketPositionKey, TicketBlock>();
        foreach (TicketBlock block in value)
        {
          // Two blocks with the same position throw here, because Dictionary.Add rejects duplicate
          // keys.
          blocks.Add(block.Position, block);

          foreach (var @field in block.Fields.Values)
            @field._Ticket = this;
        }

        _BlocksByPosition = blocks;
      }
    }

    #region OrderedBlocks

    /// <summary>
    /// Blocks ordonnés par leur ordre de traitement.
    /// </summary>
    public TicketBlock[] OrderedBlocks
    {
      get
      {
        List<TicketBlock> ret = new List<TicketBlock>(_BlocksByPosition.Values);
        // Sorts by Ordre ascending; blocks with equal Ordre keep no guaranteed relative order
        // because List.Sort is not stable.
        ret.Sort(delegate(TicketBlock a, TicketBlock b)
        {
          if (a.Ordre > b.Ordre)
            return 1;
          else if (b.Ordre > a.Ordre)
            return -1;
          return 0;
        });
        return ret.ToArray();
      }
    }

    #endregion

    /// <summary>
    /// Largeur d'un ticket en mm
    /// </summary>
    public int Width = 130;

    /// <summary>
    /// Indique que le Ticket est composé de Block.
    /// </summary>
    [XmlIgnore]
    public bool HaveBlocks
    {
      get
      {
        if (_BlocksByPosition.Count == 0)
          return false;
        return true;
      }
    }

    /// <summary>
    /// Police des Détails
    /// </summary>
    [NonSerialized, XmlIgnore, NonClone]
    public XFont FontDetails;

    /// <summary>
    /// Serialized form of FontDetails as "name;size;style", with the size written in the invariant
    /// culture so a decimal point survives any locale, e.g. "arial;10;Regular".
    /// </summary>
    public string Police
    {
      get
      {
        return FontDetails.FontFamily.Name + ";" + Convert.ToString(FontDetails.Size, System.Globalization.CultureInfo.InvariantCulture) + ";" + FontDetails.Style.ToString();
      }
      set
      {
        // Expects exactly three parts; a missing part or an unknown style name throws while
        // deserializing.
        string[] pieces = value.Split(';');
        FontDetails = new XFont(pieces[0], Convert.ToDouble(pieces[1], System.Globalization.CultureInfo.InvariantCulture), (XFontStyle)Enum.Parse(typeof(XFontStyle), pieces[2]));
      }
    }

    /// <summary>
    /// Indique si il faut dessiner une ligne de séparation entre les blocks
    /// </summary>
    [NonSerialized, XmlIgnore, NonClone]
    public bool DrawBlockSeparators = false;


    /// <summary>
    /// Where the receipt designer keeps the layout, which the till's receipt prints
    /// </summary>
    public const string KeptFile = "c:\\var\\Rensaren\\ticket.xml";

    /// <summary>
    /// The layout kept in KeptFile; null when none is kept or it does not load to a ticket.
    /// </summary>
    public static Ticket LoadKept()
    {
      return System.IO.File.Exists(KeptFile) ? SerializableXml<Ticket>.LoadFromXmlFile(KeptFile) : null;
    }

    #region Constructeur

    public Ticket() : base()
    {
      FontDetails = new XFont("arial", 10);
    }

    #endregion

    #region Méthodes

    #region AddField

    public void AddField(TicketField Field)
    {
      // The block for the field's position must already exist, otherwise the indexer throws
      // KeyNotFoundException.
      _BlocksByPosition[Field.Position].AddField(Field);
    }

    #endregion

    #region RemoveField

    public void RemoveField(TicketField Field)
    {
      _BlocksByPosition[Field.Position].RemoveField(Field.FieldUID);
    }

    #endregion

    #region ReOrderBlocks

    /// <summary>
    /// Permet de dire au Ticket que les Ordres de traitement ont changés et qu'il faut réordonner les blocks.
    /// </summary>
    public void ReOrderBlocks()
    {
      // Rebuilds the map from the same blocks; the display order itself comes from OrderedBlocks,
      // which sorts on every read.
      Dictionary<TicketPositionKey, TicketBlock> blocks = new Dictionary<TicketPositionKey, TicketBlock>();
      foreach (TicketBlock block in _BlocksByPosition.Values)
      {
        blocks.Add(block.Position, block);
      }

      _BlocksByPosition = blocks;
    }

    #endregion

    #region GetAllFields

    public IEnumerable<IObjectDesignable> GetAllFields()
    {
      List<IObjectDesignable> fields = new List<IObjectDesignable>();

      foreach (TicketBlock block in _BlocksByPosition.Values)
      {
        fields.AddRange(block.EnumFields);
      }

      return fields;
    }

    #endregion

    #region BeginRender

    public void BeginRender()
    {
      foreach (TicketBlock block in _BlocksByPosition.Values)
      {
        block.BeginRender();
      }
    }

    #endregion

    #region Render

    /// <summary>
    /// Draws used blocks top to bottom in Ordre order, stacking each block's height below the
    /// previous one.
    /// </summary>
    public void Render(XGraphics Graph, TicketDataSet Data, bool DesignMode, ref Dictionary<string,Image> ImageBuffer)
    {
      // Pour les Traits de séparation
      XPen dashPen = new XPen(XColors.Black, 1);
      dashPen.DashStyle = PdfSharp.Drawing.XDashStyle.Dash;

      try
      {
        // Save the graphics state
        XGraphicsState state = Graph.Save();
        try
        {
          int offset = 0;
          foreach (TicketBlock block in this.OrderedBlocks)
          {
            if (!block.Used)
              continue;

            // No separator above the first drawn block, since offset is still zero there.
            if (offset != 0 && DrawBlockSeparators)
              Graph.DrawLine(dashPen, new XPoint(0, offset), new XPoint(GetTotalWidthInPixels(), offset));

            // Each entry here draws only its own block.
            offset += block.Render(Graph, offset, Data, DesignMode, ref ImageBuffer);
          }
        }
        finally
        {    
          // Restore the graphics state
          Graph.Restore(state);
        }
      }
      catch (Exception exc)
      {
        // Any drawing error is swallowed, so a failed render leaves a partial page without
        // reporting.
        string message = exc.Message;
      }
    }

    #endregion

    #region Get[DataTypes]FromDataSet

    #region GetPrimaryDataFromDataSet

    /// <summary>
    /// Builds the rows per position; with fewer than two report lines the result has no positions
    /// and later lookups find no rows.
    /// </summary>
    public TicketDataSet GetPrimaryDataFromDataSet(DataSet DataSet)
    {
      TicketDataSet ret = new TicketDataSet(DataSet.Report);

      if (DataSet.Datas.Count < 2)
        return ret;


      foreach (KeyValuePair<TicketPositionKey, TicketBlock> kvp in _BlocksByPosition)
      {
        // Il faut ramener les Datas de chaques position :
        // Dans un premier temps il faut rapporter les lignes du détails.
        if (!kvp.Value.Used)
          continue;

        List<TicketDataRow> datas = new List<TicketDataRow>();
 
        if (kvp.Key.Block == TicketFieldPosition.Body)
        {
          // Only the Body/Body key gathers rows, one per level-1 report line, each cell formatted
          // by the column at the same index.
          if (kvp.Key.Pos == TypePosBlock.Body) // Il n'y aura plus de TypePosBlock.Foot ou Head pour le Body !!
          {
            foreach (DataSetLine curLine in DataSet.Datas)
            {
              if (curLine.Level != 1)
                continue;

              // Les lignes du détails
              TicketDataRow data = new TicketDataRow();

              // // Mise en place de la Column
              int pos = 0;
              foreach (object cell in curLine.ColumnsDatas)
              {
                data.Add(DataSet.Report.ColumnsDesc[pos].UID, DataSet.Report.ColumnsDesc[pos].Format(cell).ToString());
                pos++;
              }

              datas.Add(data);
            }

            ret.AddPositionData(kvp.Key, datas);

            // Et découpler les FIelds du détail des blocks de positions bidon Head Foot :
            ret.AddPositionData(new TicketPositionKey(TicketFieldPosition.Body, TypePosBlock.Head), new List<TicketDataRow>());
            // Empty lists for Body Head and Foot make those blocks render nothing while still
            // having an entry; a second Body/Body key would throw in AddPositionData.
            ret.AddPositionData(new TicketPositionKey(TicketFieldPosition.Body, TypePosBlock.Foot), new List<TicketDataRow>());
          }
        }
        else
        {
          ret.AddPositionData(kvp.Key, datas);
        }
      }

      return ret;
    }

    #endregion // GetPrimaryDataFromDataSet

    #endregion // Get[DataTypes]FromDataSet

    #region RenderBlock

    /// <summary>
    /// Returns the combined height of the Head, Body and Foot blocks; all three keys must exist or
    /// the indexer throws.
    /// </summary>
    public int RenderBlock(TicketFieldPosition Position, XGraphics Graph, int Y, TicketDataSet Data, bool DesignMode, ref Dictionary<string,Image> ImageBuffer)
    {
      int offset = 0;
      TicketBlock block = _BlocksByPosition[new TicketPositionKey(Position, TypePosBlock.Head)];
      // Each part is drawn below the previous one, so the three parts stack.
      offset += block.Render(Graph, Y + offset, Data, DesignMode, ref ImageBuffer);

      block = _BlocksByPosition[new TicketPositionKey(Position, TypePosBlock.Body)];
      offset += block.Render(Graph, Y + offset, Data, DesignMode, ref ImageBuffer);

      block = _BlocksByPosition[new TicketPositionKey(Position, TypePosBlock.Foot)];
      offset += block.Render(Graph, Y + offset, Data, DesignMode, ref ImageBuffer);
      return offset;
    }

    #endregion // RenderBlock

    #region EndRender

    public void EndRender()
    {
      foreach (TicketBlock block in _BlocksByPosition.Values)
        block.EndRender();
    }

    #endregion

    #region GetTotalHeightInPixel

    public int GetTotalHeightInPixel(PdfSharp.Drawing.XGraphics Graph, TicketDataSet Datas)
    {
      int offset = 0;
      foreach (TicketBlock block in _BlocksByPosition.Values)
      {
        if (block.Used)
        {
          int length = Datas.GetRowsByPosition(block.Position).Count;
          // Only positions with at least one row add to the height; empty positions add nothing.
          if (length > 0)
            offset += block.Height * length;
        }
      }

      // Converts mm to points and adds a 3-point margin, e.g. 2 rows of a 10 mm block gives
      // floor(3 + 56.69) = 59.
      return (int)Math.Floor(3 + XUnit.FromMillimeter(offset).Point);
    }

    #endregion // GetTotalHeightInPixel

    #region GetTotalWidthInPixels

    public int GetTotalWidthInPixels()
    {
      // With the default 130 mm width this is floor(368.50) = 368 points.
      return (int)Math.Floor(XUnit.FromMillimeter(Width).Point);
    }

    #endregion // GetTotalWidthInPixels

    #region GetReportColumns

    /// <summary>
    /// The report columns of the fields that show data.
    /// </summary>
    public List<ManagedReports.Params.EMEditionColumn> GetReportColumns()
    {
      List<ManagedReports.Params.EMEditionColumn> columns = new List<ManagedReports.Params.EMEditionColumn>();
      foreach (TicketField @field in this.GetAllFields())
      {
        // Only fields whose FieldUID starts with "{" become report columns. Each column
        // is primary data (it makes the receipt's lines), applies no aggregate of its own,
        // and keeps the field in Tag.
        if (@field.FieldUID.StartsWith("{"))
        {
          ManagedReports.Params.EMEditionColumn column = new ManagedReports.Params.EMEditionColumn(@field.FieldUID);
          column.Relevance = VReport.Constantes.DataRelevance.Primary;
          column.Agregate = VReport.Constantes.VReportAgregatMode.Invariant;
          column.UID_LibRetriever = @field.FieldUIDLibs;
          column.LibFormat = @field.LibFormat;
          column.TTransform = @field.TextTransformation;
          column.Tag = @field;
          columns.Add(column);
        }
      }
      return columns;
    }

    #endregion // GetReportColumns

    #region GetSaleData

    /// <summary>
    /// The data of the sale No_LigVte as the receipt's fields read them (TicketReport over its lines), their elements
    /// read from Elements (null: the whole library, read from the database).
    /// </summary>
    public TicketDataSet GetSaleData(string No_LigVte, ProgressTraitment Source, ManagedReports.Elements.EMElementLibrary Elements)
    {
      TicketReport report = TicketReport.GetTicketReportFromLigneVte(Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions, this.GetReportColumns(), this,
        new ExtractionWindow.FrontEndFilterComponent(), new string[] { No_LigVte });
      report.EMCollection = Elements;
      return this.GetPrimaryDataFromDataSet(report.Build(LienSGBDM.SGBDM.ListeConnexions, Source, LoadResources.LoadPack.CurrentCulture).BaseDataSet);
    }

    #endregion // GetSaleData

    #region RenderText

    /// <summary>
    /// The receipt as lines of Columns characters, for a receipt printer: the used blocks in Ordre order, as Render draws
    /// them, the ticket's Width spread over the columns.
    /// </summary>
    public List<string> RenderText(TicketDataSet Data, int Columns)
    {
      List<string> lines = new List<string>();
      foreach (TicketBlock block in this.OrderedBlocks)
      {
        if (block.Used)
          block.RenderText(Data, (double)Columns / Width, lines);
      }
      return lines;
    }

    #endregion // RenderText

    #region GetBlock

    public TicketBlock GetBlock(TicketPositionKey Position)
    {
      if (_BlocksByPosition.ContainsKey(Position))
        return _BlocksByPosition[Position];
      return null;
    }

    #endregion

    #endregion // Méthode
  }
}
