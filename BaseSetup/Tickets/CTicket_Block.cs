using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using PdfSharp.Drawing;
using System.Xml.Serialization;
using VReport;
using System.Drawing.Design;
using BaseSetup.Tickets;
using TemplateObjet.Interfaces;

namespace BaseSetup.Tickets
{
  /// <summary>
  /// One part of the ticket at a position, holding fields keyed by their UID.
  /// </summary>
  public class TicketBlock
  {
    /// <summary>
    /// Référence au Ticket Parent
    /// </summary>
    private Ticket _Ticket;

    /// <summary>
    /// Position du Block dans le Ticket.
    /// </summary>
    public TicketPositionKey Position;

    /// <summary>
    /// Fields contenus dans le Block
    /// <remarks>
    /// Non Serialisable pour éviter les UID de Field en double.
    /// </remarks>
    /// </summary>
    [XmlIgnore]
    private Dictionary<string, TicketField> _Fields = new Dictionary<string, TicketField>();
    /// <summary>
    /// Skipped by XML so field UIDs are not written twice; ListFields carries them instead.
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, TicketField> Fields
    {
      get
      {
        return _Fields;
      }
    }

    [XmlIgnore]
    public IEnumerable<IObjectDesignable> EnumFields
    {
      get
      {
        List<IObjectDesignable> fields = new List<IObjectDesignable>();
        foreach (TicketField @field in _Fields.Values)
          fields.Add(@field);

        return fields;
      }
      set
      {
        Dictionary<string, TicketField> fields = new Dictionary<string, TicketField>();
        foreach (TicketField @field in value)
        {
          // A duplicate FieldUID throws here, unlike AddField, which ignores duplicates.
          fields.Add(@field.FieldUID, @field);
        }

        _Fields = fields;
      }
    }

    public TicketField[] ListFields
    {
      get
      {
        // An array, which the XML reader hands to the setter (it fills a list the getter gives, here a copy)
        return _Fields.Values.ToArray();
      }
      set
      {
        Dictionary<string, TicketField> fields = new Dictionary<string, TicketField>();
        foreach (TicketField @field in value)
        {
          fields.Add(@field.FieldUID, @field);
        }

        _Fields = fields;
      }
    }

    /// <summary>
    /// Ordre de Traitement du Block, mise à jour par le Ticket.
    /// </summary>
    public int Ordre;


    /// <summary>
    /// Hauteur souhaitée en mm
    /// </summary>    
    public int Height;

    /// <summary>
    /// Etat d'utilisation
    /// </summary>
    public bool Used;


    #region Constructeur

    public TicketBlock() : base() { }

    public TicketBlock(Ticket Ticket, TicketPositionKey Position, int Ordre, int Height, bool Used) : base()
    {
      _Ticket = Ticket;
      this.Position = Position;
      this.Ordre = Ordre;      
      this.Height = Height;
      this.Used = Used;
    }

    #endregion

    #region GetHeightInPixel

    public int GetHeightInPixel(XGraphics Graph)
    {
      return (int)Math.Floor(XUnit.FromMillimeter(Height).Point);
    }

    #endregion

    #region BeginRender

    public void BeginRender()
    {
      foreach (TicketField field in _Fields.Values)
      {
        field.BeginRender();
      }
    }

    #endregion

    #region Render

    /// <summary>
    /// Draws every field once per row, moving down by the block height each time, and returns the
    /// total height used.
    /// </summary>
    public int Render(XGraphics Graph, int Y, TicketDataSet Data, bool DesignMode, ref Dictionary<string, Image> ImageBuffer)
    {
      int offset = 0;

      bool firstLoop = true;
      // A position without rows draws nothing.
      foreach (TicketDataRow row in Data.GetRowsByPosition(Position))
      {
        // Design mode draws only the first row, so the preview shows a single line.
        if (!firstLoop && DesignMode)
        {
          break;
        }
        foreach (TicketField field in _Fields.Values)
          field.Render(Graph, 0, Y + offset, row[field.FieldUID], DesignMode, ref ImageBuffer);

        firstLoop = false;
        offset += (int)Math.Floor((double)GetHeightInPixel(Graph));
      }

      return offset;
    }

    #endregion 

    #region RenderText

    /// <summary>
    /// As Render, in text: for each row, the fields that start at the same height make a line, each at the column of its
    /// left edge (CharsPerMm columns a mm), cut to its width and aligned in it.
    /// </summary>
    public void RenderText(TicketDataSet Data, double CharsPerMm, List<string> Lines)
    {
      foreach (TicketDataRow row in Data.GetRowsByPosition(Position))
      {
        foreach (IGrouping<float, TicketField> line in _Fields.Values.OrderBy(f => f.Bounds.X).GroupBy(f => f.Bounds.Y).OrderBy(g => g.Key))
        {
          string text = "";
          foreach (TicketField @field in line)
          {
            int width = Math.Max(1, (int)(@field.Bounds.Width * CharsPerMm));
            string value = row[@field.FieldUID];
            if (value.Length > width)
              value = value.Substring(0, width);
            if (@field.Alignment == XStringAlignment.Far)
              value = value.PadLeft(width);
            else if (@field.Alignment == XStringAlignment.Center)
              value = value.PadLeft((width + value.Length) / 2);
            text = text.PadRight((int)(@field.Bounds.X * CharsPerMm)) + value;
          }
          Lines.Add(text.TrimEnd());
        }
      }
    }

    #endregion

    #region EndRender

    public void EndRender()
    {
      foreach (TicketField field in _Fields.Values)
      {
        field.EndRender();
      }
    }

    #endregion

    #region AddField

    public void AddField(TicketField Field)
    {
      if (!_Fields.ContainsKey(Field.FieldUID))
        _Fields.Add(Field.FieldUID, Field);   
    }

    #endregion

    #region RemoveField

    public void RemoveField(string UID)
    {
      if (_Fields.ContainsKey(UID))
        _Fields.Remove(UID);
    }

    #endregion
  }


  public class TicketDataRow
  {
    private Dictionary<string, object> _Datas = new Dictionary<string, object>();

    public string[] HeaderData;

    public TicketDataRow() { }

    public void Add(string UID, object Data)
    {
      if (_Datas.ContainsKey(UID))
        _Datas[UID] = Data;
      else
        _Datas.Add(UID, Data);
    }

    /// <summary>
    /// An unknown UID returns the UID itself, so design previews show field names instead of
    /// failing.
    /// </summary>
    public string this[string Index]
    {
      get
      {
        if (_Datas.ContainsKey(Index))
          return _Datas[Index].ToString();
        else
          return Index;
      }
    }
  }

  public class TicketDataSet
  {
    private VReport.VReport _Report;
    public VReport.VReport Report 
    {
      get
      {
        return _Report;
      }
    }

    /// <summary>
    /// Liste des Données d'une position donnée
    /// </summary>
    private Dictionary<TicketPositionKey, List<TicketDataRow>> _RowsByPosition = new Dictionary<TicketPositionKey, List<TicketDataRow>>();

    public TicketDataSet(VReport.VReport Report) : base()
    {
      _Report = Report;
    }

    /// <summary>
    /// Each position may be filled only once; a second call throws NotSupportedException.
    /// </summary>
    public void AddPositionData(TicketPositionKey Position, List<TicketDataRow> Datas)
    {
      if (!_RowsByPosition.ContainsKey(Position))
        _RowsByPosition.Add(Position, Datas);
      else
        throw new NotSupportedException();
    }

    public List<TicketDataRow> GetRowsByPosition(TicketPositionKey Position)
    {
      if (_RowsByPosition.ContainsKey(Position))
        return _RowsByPosition[Position];
      return new List<TicketDataRow>();
    }
    public string[] TotData;
  }
}
