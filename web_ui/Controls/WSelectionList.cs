/*
 * Shows a pageable, optionally grouped list of rows from a connector and keeps the user's current
 * choice of row ids. Depending on the form, it renders either the full list (a JSON payload handed
 * to a client-side jQuery plugin) or a compact combo header that summarises the choice. Selection
 * state lives in a locked id set plus a cache of row labels. Client requests with event "select"
 * update that set, resolve toggled groups to their member ids through SQL, refresh the combo and
 * raise SelectChange. A nested subclass feeds the same control from in-memory items instead of
 * SQL.
 */
using System;

namespace web_ui.Controls
{
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;

  using web_ui.Base;
  using web_ui.Connectors;
  using web_ui.Controls.Elements;
  using web_ui.Controls.Events;
  using web_ui.Controls.WList;

  using LoadResources;

  using ManagedReports.Elements;

  using DalvaFen;

  using RepGestionSQL;

  using RepMetier;

  using TemplateObjet;
  using TemplateObjet.API;

  /// <summary>
  /// Selection list control; _SelectedIds, _LibSelection and the cached title and all-selected flag
  /// are shared between rendering, Select and PreSelect.
  /// </summary>
  public class WSelectionList : WList.WList, ISelector
  {
    #region private member

    /// <summary>
    /// Session-registered id of the compact combo div; also the target that Select replaces when
    /// the selection changes while the full list is not shown.
    /// </summary>
    private readonly string _ID_Combo;

    /// <summary>
    /// Appended to the CSS class "WSelectionListT" in OnRenderHeader, so each value picks a
    /// different client style.
    /// </summary>
    public int ListType = 1;

    /// <summary>
    /// How many columns, counted from column index 2, StoreLibelle joins into a row's label.
    /// </summary>
    private int _NbLibComposition = 3;

    public readonly bool MultiSelection = false;

    /// <summary>
    /// Row id to display label, filled by StoreLibelle while rows are rendered or pre-selected;
    /// Select reads it to build the combo title, so ids never rendered have no label.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> _LibSelection = new ConcurrentDictionary<string, string>();

    /// <summary>
    /// Set by Select when the number of selected ids equals the connector's TotalRows; ToHTML then
    /// shows AllRefSelected.
    /// </summary>
    private bool _AllSelected = false;

    /// <summary>
    /// Comma-joined labels of the selection when it holds at most three ids, else empty so ToHTML
    /// falls back to the default title.
    /// </summary>
    private string _LastSelectionRefTitle = "";

    /// <summary>
    /// Selected row ids as strings; every read and write locks on this set, including the SQL
    /// result callbacks in Select.
    /// </summary>
    private readonly HashSet<string> _SelectedIds = new HashSet<string>();

    #endregion

    #region properties

    /// <summary>
    /// Page size sent to the client as NbItemsPerPage.
    /// </summary>
    protected override int MaxResults
    {
      get
      {
        return 50;
      }
    }

    public int NbLibComposition
    {
      get
      {
        return _NbLibComposition;
      }
      set
      {
        _NbLibComposition = value;
      }
    }

    /// <summary>
    /// True only while the owning form shows this control as its selection list; otherwise only the
    /// combo header is rendered.
    /// </summary>
    public override bool IsVisible
    {
      get
      {
        return FindForm().SelectionList == this;
      }
    }

    #endregion

    #region methods

    /// <summary>
    /// Registering with the session gives the combo its own element id, separate from the list's
    /// _ID.
    /// </summary>
    public WSelectionList(HTTPContext httpContext, GenericConnector connector, bool multiSelection = false)
      : base(httpContext, connector)
    {
      MultiSelection = multiSelection;
      _ID_Combo = httpContext.Session.RegisterElement(this);
    }

    /// <summary>
    /// Builds the user option whose key matches the one ForTable reads, with the given description
    /// serialised to XML as its value.
    /// </summary>
    public static TemplateObjet.ParamsControl.Param CreateDefaultForTable(string tableName, ConnectorDesc description)
    {
      return new TemplateObjet.ParamsControl.Param("misc", "WSELECTIONLISTDESCRIPTION_FORTYPE_" + tableName.ToUpper(), 
        string.Format("Définition de la liste de sélection pour '{0}'", tableName),
        TemplateObjet.ParamsControl.ParamType.PTStructuredText, description.ToXml(), TemplateObjet.ParamsControl.ParamLocation.UserOption);
    }

    /// <summary>
    /// No filtering: every column is returned, and the JSON code relies on fixed positions within
    /// this list.
    /// </summary>
    protected override List<WListColumnHeader> GetVisibleColumns(HTTPContext httpContext)
    {
      return _Columns;
    }

    /// <summary>
    /// Reads the description XML stored under the user option for this table, parses it into a
    /// connector description, optionally narrows it with addonFilter, and wraps it in a SQL
    /// connector; an empty option or a parse failure raises LException.
    /// </summary>
    public static WSelectionList ForTable(HTTPContext httpContext, string tableName, string addonFilter = null, bool multiSelection = false, bool noneIsAll = true)
    {
      string description = httpContext.MetierEnv.UserParam.GetString("WSELECTIONLISTDESCRIPTION_FORTYPE_" + tableName.ToUpper());
      if (description == "")
      {
        throw new LException("Aucune définition trouvée pour la liste de sélection au nom de '{0}'", tableName);
      }

      ConnectorDesc connectorDesc = SerializableXml<ConnectorDesc>.LoadFromXML(description);
      if (connectorDesc == null)
      {
        throw new LException("La définition trouvée pour la liste de sélection au nom de '{0}' semble incorrecte !", tableName);
      }

      // With noneIsAll, an empty selection shows the same label as a full one.
      if (noneIsAll) connectorDesc.NoneRefSelected = connectorDesc.AllRefSelected;

      if (addonFilter != null)
      {
        string newWhere = "";
        string newWhereSuffix = "";
        // Each ##FILTREn## placeholder found in addonFilter opens a "{{##FILTREn##" prefix and
        // adds a matching "}} " suffix, so the whole condition is wrapped once per placeholder.
        Regex reParam = new Regex("##FILTRE(?<no>[0-9]+)##", RegexOptions.Compiled);
        foreach (Match m in reParam.Matches(addonFilter))
        {
          newWhere += "{{##FILTRE" + m.Groups["no"].Value + "##";
          newWhereSuffix += "}} ";
        }

        foreach (ConnectorDesc.From from in connectorDesc.FromQueries)
        {
          string oldWhere = from.Where;
          // Example: addonFilter "SELECT id FROM t WHERE k=##FILTRE2##" and JoinField "c.id" give
          // Where "{{##FILTRE2##c.id IN (SELECT id FROM t WHERE k=##FILTRE2##)}} ", then " AND "
          // plus any previous Where.
          from.Where = newWhere + from.JoinField + " IN (" + addonFilter + ")" + newWhereSuffix;
          if (oldWhere != null && oldWhere != "") from.Where = from.Where + " AND " + oldWhere;
        }
      }

      return new WSelectionList(httpContext, new SqlConnector(httpContext, connectorDesc), multiSelection);
    }

    /// <summary>
    /// Opens the focusable wrapper div that OnRenderFooter closes.
    /// </summary>
    protected override void OnRenderHeader(HTMLRenderer HTMLDoc)
    {
      HTMLDoc.Renderer.OpenTag(
        "div", false, null, "WSelectionList WSelectionListT" + ListType, null, null, false,
        HtmlAttribute.New("tabindex", "0"));
    }

    protected override void OnRenderFooter(HTMLRenderer HTMLDoc)
    {
      HTMLDoc.Renderer.CloseTag();
    }

    /// <summary>
    /// Writes the JSON object consumed by the client plugin: title, page size, total rows, column
    /// descriptions, rows and counters.
    /// </summary>
    protected override void OnRenderDataToJSON(
      HTTPContext httpContext, List<MetierData> rows, int startFrom, StringBuilder outBuilder)
    {
      var culture = httpContext.MetierEnv.UserParam.ProfilCulture;

      outBuilder.Append("{ \"Title\": \"");
      outBuilder.Append(FormatString.Escape(GetTitle(culture), false, true, false));
      outBuilder.Append("\", ");
      
      outBuilder.Append(" \"NbItemsPerPage\": \"");
      outBuilder.Append(MaxResults);
      outBuilder.Append("\", ");

      outBuilder.Append(" \"NbTotalRows\": \"");
      outBuilder.Append(DataConnector.TotalRows);
      outBuilder.Append("\", ");

      outBuilder.Append("\"Columns\": [");

      List<WListColumnHeader> visibleColumn = GetVisibleColumns(httpContext);

      int i = 0;
      foreach (WListColumnHeader col in visibleColumn)
      {
        var wListColumnHeader = col;
        // Column 0 is left out of the column list; the comma goes before every written column
        // after the first written one.
        if (i > 0)
        {
          if (i > 1) outBuilder.Append(", ");

          outBuilder.Append("{");

          outBuilder.Append("\"Title\": \"");
          outBuilder.Append(FormatString.Escape(wListColumnHeader.FieldDesc.GetTitle(httpContext), false, true, false));
          outBuilder.Append("\",");

          outBuilder.Append("\"Name\": \"");
          outBuilder.Append(FormatString.Escape(wListColumnHeader.FieldDesc.GetName(httpContext), false, true, false));
          outBuilder.Append("\",");

          outBuilder.Append("\"Style\": \"");
          outBuilder.Append(wListColumnHeader.FieldDesc.Style);
          outBuilder.Append("\",");

          outBuilder.Append("\"DataType\": \"");
          outBuilder.Append(wListColumnHeader.FieldDesc.Element.Type);
          outBuilder.Append("\",");

          outBuilder.Append("\"ResultRewriting\": ");
          if (wListColumnHeader.FieldDesc.ResultRewriting != null)
            outBuilder.Append("\"" + FormatString.Escape(wListColumnHeader.FieldDesc.ResultRewriting.Translate(culture), false, true, false) + "\"");
          else
            outBuilder.Append("null");
          outBuilder.Append(",");

          outBuilder.Append("\"Operation\": \"");
          outBuilder.Append(wListColumnHeader.FieldDesc.DataOperation);
          outBuilder.Append("\"");

          outBuilder.Append("}");
        }

        i++;
      }

      outBuilder.Append("], ");

      outBuilder.Append("\"Rows\": [");

      int nbRowRendered = 0;

      // Held for the whole row loop so the Selected flags reflect one consistent snapshot of
      // _SelectedIds.
      lock (_SelectedIds)
      {
        // Grouping is used only when the first field has an element; its first SQL field is the
        // group key.
        ConnectorDesc.Field fld = DataConnector.GlobalDefinition.Fields[0];
        if (fld.Element != null && !fld.IsEmpty)
        {
          string fldUid = fld.UID;
          string groupBy = fld.Element.SqlFields[0].SQLField;

          int j = 0;
          // Rows are grouped only while consecutive rows share a key, so equal keys that are not
          // adjacent start separate groups.
          while (j < rows.Count)
          {
            MetierData row = rows[j];

            if (nbRowRendered > 0) outBuilder.Append(", ");

            object curGroupKey = row.GetElement(fldUid, groupBy);
            int nbRowByGroup = 0;

            bool containsAtLeastOneOfSelectedIds = false;

            int k = j;
            while (k < rows.Count)
            {
              var newRow = rows[k++];

              var cmpKey = newRow.GetElement(fldUid, groupBy);
              // A null key on either side never ends a group; only two non-null keys with
              // different string forms do.
              if (cmpKey != null && curGroupKey != null && cmpKey.ToString() != curGroupKey.ToString())
              {
                break;
              }

              nbRowRendered++;
              nbRowByGroup++;

              // test if the new line is already selected
              var id = newRow.GetId();
              // The group is flagged Selected when any one of its rows is already selected.
              if (id != null && _SelectedIds.Contains(id.ToString())) containsAtLeastOneOfSelectedIds = true;
            }

            outBuilder.Append(" { \"Type\": ");
            // Type 0 marks a group with several rows, Type 1 a single-row group; the group id is
            // "s" plus the key, or "s0" when the key is null.
            outBuilder.Append(nbRowByGroup > 1 ? "0" : "1");
            outBuilder.Append(", \"Id\": \"");
            outBuilder.Append(curGroupKey != null ? "s" + curGroupKey : "s0");
            outBuilder.Append("\"");

            if (containsAtLeastOneOfSelectedIds) outBuilder.Append(", \"Selected\": true");

            outBuilder.Append(", \"Data\": [ ");

            // first line of group
            for (int colIndex = 1; colIndex < 1 + 13; colIndex++)
            {
              if (colIndex > 1) outBuilder.Append(", ");

              if (visibleColumn.Count >= colIndex + 1)
              {
                WListColumnHeader column = visibleColumn[colIndex];
                if (colIndex > 1)
                {
                  var result = column.FieldDataDefinition.GetFormatedData(httpContext.MetierEnv, row);

                  outBuilder.Append("\"");
                  outBuilder.Append(FormatString.Escape(result, false, true, false));
                  outBuilder.Append("\"");
                }
                else
                {
                  string result = Convert.ToString(column.FieldDataDefinition.GetRawData(httpContext.MetierEnv, row, null, true));
                  if (result == null || result == "")
                  {
                    outBuilder.Append("null");
                  }
                  else
                  {
                    outBuilder.Append("\"");
                    outBuilder.Append(FormatString.Escape(result, false, true, false));
                    outBuilder.Append("\"");
                  }
                }
              }
            }

            outBuilder.Append(" ] } ");

            // then, real rows
            for (; j < rows.Count; j++)
            {
              // Restarts at j, so the group's first row is emitted again as a detail row; the same
              // key test ends the loop and leaves j on the next group's first row.
              MetierData row2 = rows[j];

              var cmpKey = row2.GetElement(fldUid, groupBy);
              if (cmpKey != null && curGroupKey != null && cmpKey.ToString() != curGroupKey.ToString())
              {
                break;
              }

              // store item libelle to retry it when pre-selecting
              var id = row2.GetId();
              // Caching the label here lets Select build the combo title later for ids picked from
              // this page.
              StoreLibelle(httpContext, row2);

              outBuilder.Append(", ");
              outBuilder.Append(" { \"Type\": 2, \"Id\": \"");
              // Detail rows are Type 2 and carry "p" plus the row id, the same prefix Select
              // expects for single rows.
              outBuilder.Append(id != null ? "p" + id : "p0");
              outBuilder.Append("\"");

              if (id != null && _SelectedIds.Contains(id.ToString())) outBuilder.Append(", \"Selected\": true");

              outBuilder.Append(", \"Data\": [ ");

              // Detail rows use columns 14 to 16; a missing column is sent as an empty string so
              // the array keeps three entries.
              for (int colIndex = 1 + 13; colIndex < 1 + 13 + 3; colIndex++)
              {
                if (colIndex > 14) outBuilder.Append(", ");

                var result = "";
                WListColumnHeader column = null;
                if (visibleColumn.Count >= colIndex + 1)
                  column = visibleColumn[colIndex];

                if (column != null)
                  result = column.FieldDataDefinition.GetFormatedData(httpContext.MetierEnv, row2);

                outBuilder.Append("\"");
                outBuilder.Append(FormatString.Escape(result, false, true, false));
                outBuilder.Append("\"");
              }

              outBuilder.Append(" ] } ");
            }
          }
        }
        else
        {
          // Without a group field every row is a Type 0 entry with a "p" id and columns 1 to 13,
          // laid out like a group header.
          foreach (var row in rows)
          {
            nbRowRendered++;

            var id = row.GetId();
            StoreLibelle(httpContext, row);

            if (nbRowRendered > 1) outBuilder.Append(", ");

            outBuilder.Append(" { \"Type\": 0, \"Id\": \"");
            outBuilder.Append(id != null ? "p" + id : "p0");
            outBuilder.Append("\"");

            if (id != null && _SelectedIds.Contains(id.ToString())) outBuilder.Append(", \"Selected\": true");

            outBuilder.Append(", \"Data\": [ ");

            for (int colIndex = 1; colIndex < 1 + 13; colIndex++)
            {
              if (colIndex > 1) outBuilder.Append(", ");

              WListColumnHeader column = null;
              if (visibleColumn.Count >= colIndex + 1)
                column = visibleColumn[colIndex];

              if (column != null)
              {
                if (colIndex > 1)
                {
                  var result = column.FieldDataDefinition.GetFormatedData(httpContext.MetierEnv, row);

                  outBuilder.Append("\"");
                  outBuilder.Append(FormatString.Escape(result, false, true, false));
                  outBuilder.Append("\"");
                }
                else
                {
                  string result = Convert.ToString(column.FieldDataDefinition.GetRawData(httpContext.MetierEnv, row, null, true));
                  if (result == null || result == "")
                  {
                    outBuilder.Append("null");
                  }
                  else
                  {
                    outBuilder.Append("\"");
                    outBuilder.Append(FormatString.Escape(result, false, true, false));
                    outBuilder.Append("\"");
                  }
                }
              }
            }

            outBuilder.Append(" ] } ");
          }
        }
      }

      // NbResultSetRows counts data rows only, never group headers.
      outBuilder.Append(" ] ");
      outBuilder.Append(", \"NbResultSetRows\": \"");
      outBuilder.Append(nbRowRendered);
      outBuilder.Append("\"");

      outBuilder.Append(", \"StartFrom\": \"");
      outBuilder.Append(startFrom);
      outBuilder.Append("\"");

      outBuilder.Append(" } ");
    }

    /// <summary>
    /// Starts the client plugin on the list element with the JSON built by OnRenderDataToJSON.
    /// </summary>
    protected override void OnRenderContent(HTMLRenderer HTMLDoc, StringBuilder JSONdata, List<MetierData> rows, int startFrom)
    {
      HTMLDoc.Renderer.JS_CallAtLoad(
        "$('#" + _ID + "').wselectionlist", false, "{ multiSelect: " + (MultiSelection ? "true" : "false") + ", data: "
                                                   + JSONdata + "}");
    }

    /// <summary>
    /// Applies a comma-separated list of tokens such as "ip12": first char 'i' adds and any other
    /// char removes, second char 'p' means a single row id, and any other char means a group key
    /// whose rows are looked up in SQL.
    /// </summary>
    private void Select(HTMLRenderer HTMLDoc, string idList)
    {
      // not in multiselection mode, delete the selection
      if (!MultiSelection)
      {
        // In single-selection mode each request replaces the previous choice rather than adding to
        // it.
        lock (_SelectedIds)
        {
          _SelectedIds.Clear();
        }
      }

      // update new selection
      List<string> toSelect = null, toUnselect = null;
      lock (_SelectedIds)
      {
        foreach (var _id in idList.Split(','))
        {
          string id = _id;
          string trimId = id.Trim();
          // Blank tokens and tokens of one char are skipped; "ip" alone yields an empty element
          // id.
          if (trimId.Length <= 1) continue;

          // decompose request
          var toOperateType = trimId[0];
          var dataType = trimId[1];
          string elementId = trimId.Substring(2);

          if (dataType == 'p')
          {
            if (toOperateType == 'i')
            {
              if (!_SelectedIds.Contains(elementId)) _SelectedIds.Add(elementId);
            }
            else
              _SelectedIds.Remove(elementId);
          }
          else // a group have been toggled, try to select/deselect all subordonate dataline
          {
            // Group keys are collected first so each direction costs one SQL query instead of one
            // per group.
            if (toOperateType == 'i')
            {
              if (toSelect == null) toSelect = new List<string>();
              toSelect.Add(elementId);
            }
            else
            {
              if (toUnselect == null) toUnselect = new List<string>();
              toUnselect.Add(elementId);
            }
          }
        }
      }

      if (toSelect != null || toUnselect != null)
      {
        // Builds "SELECT DISTINCT JoinField FROM Join WHERE <group field> IN ({0})" from the first
        // FROM query and column 0's first SQL field; {0} is filled per direction with the quoted
        // keys.
        var selectAllSql = new StringBuilder();
        selectAllSql.Append("SELECT DISTINCT ");
        selectAllSql.Append(DataConnector.GlobalDefinition.FromQueries[0].JoinField);
        selectAllSql.Append(" FROM ");
        selectAllSql.Append(DataConnector.GlobalDefinition.FromQueries[0].Join);
        selectAllSql.Append(" WHERE ");

        var field = _Columns[0].FieldDataDefinition.Element.SqlFields[0];
        selectAllSql.Append(
          field.EquivalentSQLFieldFor(HTMLDoc.Context.MetierEnv.Pool.BaseSchema, selectAllSql.ToString()));
        selectAllSql.Append(" IN ({0})");

        if (toSelect != null && toSelect.Count > 0)
        {
          SQLDirectReader findAllLines = new SQLDirectReader(
            HTMLDoc.Context.MetierEnv.Pool,
            string.Format(selectAllSql.ToString(), StringSQL.GenerationINCote(toSelect)));
          findAllLines.DatasTraitment += (reader, result) =>
          {
            while (result.DataReader.Read())
            {
              string id = result.DataReader.GetString(0);
              lock (_SelectedIds)
              {
                if (!_SelectedIds.Contains(id)) _SelectedIds.Add(id);
              }
            }
          };
          // Execute runs the reader, whose callback adds each returned id under the set's lock.
          findAllLines.Execute(HTMLDoc.Context.MetierEnv.ProgressTraitment);
        }

        // Removal runs after addition, so a key both added and removed in one request ends up
        // unselected.
        if (toUnselect != null && toUnselect.Count > 0)
        {
          SQLDirectReader findAllLines = new SQLDirectReader(
            HTMLDoc.Context.MetierEnv.Pool,
            string.Format(selectAllSql.ToString(), StringSQL.GenerationINCote(toUnselect)));
          findAllLines.DatasTraitment += (reader, result) =>
          {
            while (result.DataReader.Read())
            {
              string id = result.DataReader.GetString(0);
              lock (_SelectedIds)
              {
                _SelectedIds.Remove(id);
              }
            }
          };
          findAllLines.Execute(HTMLDoc.Context.MetierEnv.ProgressTraitment);
        }
      }

      // put all existant selected id into the list
      // and setup the global state
      string[] allUIDs;
      // Copies the set under the lock so the title and event work on a stable array.
      lock (_SelectedIds)
      {
        allUIDs = new string[_SelectedIds.Count];
        _SelectedIds.CopyTo(allUIDs);
      }

      // Example: ids {"4","9"} with labels "Paris" and "Lyon" give "Paris, Lyon"; ids without a
      // cached label are skipped, and four or more ids give an empty title.
      if (allUIDs.Length <= 3)
      {
        StringBuilder sb = new StringBuilder();
        foreach (var id in allUIDs)
        {
          string title;
          if (_LibSelection.TryGetValue(id, out title))
          {
            if (sb.Length > 0) sb.Append(", ");
            sb.Append(title);
          }
        }

        _LastSelectionRefTitle = sb.ToString();
      }
      else
      {
        _LastSelectionRefTitle = "";
      }

      // Compares the count with TotalRows, so the flag is right only when every id in the set
      // belongs to the connector's data.
      _AllSelected = allUIDs.Length == DataConnector.TotalRows;

      // notify selection change and raise updating view job
      if (FindForm().SelectionList != this && HTMLDoc.Response.Request.QueryData["event"] != "getcontent")
        HTMLDoc.RenderThrowJQuery(_ID_Combo, "replaceWith", this);
      // The combo is replaced first, unless the full list is shown or this is a getcontent
      // request, and then SelectChange is raised with the copied ids.
      if (SelectChange != null)
        SelectChange(new SelectChangeEventArgs(this, HTMLDoc, allUIDs));
    }

    /// <summary>
    /// Builds the label for a row that has an id and stores it in _LibSelection, overwriting any
    /// earlier label for that id.
    /// </summary>
    private void StoreLibelle(HTTPContext httpContext, MetierData row)
    {
      var id = row.GetId();
      if (id == null) return;

      StringBuilder sb = new StringBuilder();
      // Each slot adds a space before its text, then the result is trimmed; with the default 3,
      // columns 2, 3 and 4 "A", "B", "C" give "A B C", and a missing middle column leaves "A  C".
      for (int colIndex = 2; colIndex < 2 + _NbLibComposition; colIndex++)
      {
        sb.Append(' ');

        if (_Columns.Count > colIndex)
        {
          var column = _Columns[colIndex];
          if (column != null && column.FieldDataDefinition != null)
            sb.Append(column.FieldDataDefinition.GetFormatedData(httpContext.MetierEnv, row));
        }
      }

      var lib = sb.ToString().Trim();
      _LibSelection.AddOrUpdate(id.ToString(), lib, (o, n) => lib);
    }

    public event SelectChangeEventHandler SelectChange;

    /// <summary>
    /// Selects one row as if the client had sent "ip" plus its id; rows without an id are ignored.
    /// </summary>
    public void PreSelect(HTMLRenderer HTMLDoc, MetierData rowToSelect, bool doNotRender = true)
    {
      var id = rowToSelect.GetId();
      if (id == null) return;

      // The label must be stored before Select runs, since Select reads it to build the combo
      // title.
      StoreLibelle(HTMLDoc.Context, rowToSelect);

      // With doNotRender, rendering done inside Select goes through
      // StartSendToGarbage/StopSendToGarbage; finally makes sure Stop runs even if Select throws.
      if (doNotRender) HTMLDoc.StartSendToGarbage();
      try
      {
        Select(HTMLDoc, "ip" + rowToSelect.GetId());
      }
      finally
      {
        if (doNotRender) HTMLDoc.StopSendToGarbage();
      }
    }

    /// <summary>
    /// Renders either the full list or the combo header, after making sure a single-selection list
    /// is never left with nothing chosen.
    /// </summary>
    protected override void ToHTML(HTMLRenderer HTMLDoc)
    {
      if (!MultiSelection)
      {
        int nbSelected;
        lock (_SelectedIds)
        {
          nbSelected = _SelectedIds.Count;
        }

        // Fetches just the first row and pre-selects it silently, so the combo shows a real value.
        if (nbSelected == 0)
        {
          var rows = DataConnector.FetchDatas(HTMLDoc.Context.MetierEnv, 0, 1);
          if (rows.Count > 0) PreSelect(HTMLDoc, rows[0]);
        }
      }

      // The full list is rendered when the form shows this control or when the client asked for
      // its content; otherwise only the combo div.
      if (FindForm().SelectionList == this || HTMLDoc.Response.Request.QueryData["event"] == "getcontent")
      {
        base.ToHTML(HTMLDoc);
      }
      else
      {
        {
          HTMLDoc.Renderer.OpenTag("div", false, _ID_Combo, "WComboBox", null, null, false, null);
          try
          {
            string title = GetTitle(HTMLDoc.Culture);

            // Title order: AllRefSelected when everything is selected, NoneRefSelected when
            // nothing is, else the cached labels, else the list's own title.
            if (_AllSelected)
            {
              if (DataConnector.GlobalDefinition.AllRefSelected != null)
                title = DataConnector.GlobalDefinition.AllRefSelected.Translate(HTMLDoc.Culture);
            }
            else
            {
              lock (_SelectedIds)
              {
                if (_SelectedIds.Count == 0)
                {
                  if (DataConnector.GlobalDefinition.NoneRefSelected != null)
                    title = DataConnector.GlobalDefinition.NoneRefSelected.Translate(HTMLDoc.Culture);
                }
                else if (_LastSelectionRefTitle != "")
                  title = _LastSelectionRefTitle;
              }
            }

            HTMLDoc.Renderer.OpenTag("p", false, null, "combohead", title, null, false, null);

            // Binds the client combo behaviour to the div through the jQuery call at load.
            HTMLDoc.Renderer.JS_CallJQueryAtLoad(_ID_Combo, "wiselectionlist", true);

            var tooltip = DataConnector.GlobalDefinition.ListName == null
                            ? ""
                            : DataConnector.GlobalDefinition.ListName.Translate(HTMLDoc.Culture);
            // Adds the list name as a tooltip on the combo's p element, only when the browser
            // reports mouse support, after a 10 ms timeout.
            HTMLDoc.Renderer.JS_AtLoad(
              "if (supportsMouse) { $('#" + _ID_Combo
              + "').each(function (index, elt) { setTimeout(function () { $(elt).tooltip({ tooltipClass: 'ptooltip', items: 'p', position: { my: \"left+20 top\" }, track: true, content: function () { return \""
              + FormatString.Escape(tooltip, false, true, false) + "\"; } }); }, 10); }); }");
          }
          finally
          {
            HTMLDoc.Renderer.CloseTag();
          }
        }
      }
    }

    /// <summary>
    /// Dispatches on the "event" query value: "select" updates the selection from "selected",
    /// "getcontent" renders the full list, and anything else goes to the base list.
    /// </summary>
    public override void OnRequest(HTMLRenderer HTMLDoc)
    {
      string idEvent = HTMLDoc.Response.Request.QueryData["event"];

      switch (idEvent)
      {
        case "select":
          Select(HTMLDoc, HTMLDoc.Response.Request.QueryData["selected"]);
          break;
        case "getcontent":
          Render(HTMLDoc);
          break;
        default:
          base.OnRequest(HTMLDoc);
          break;
      }
    }

    #endregion
  }

  namespace WList
  {
    using ManagedReports.Elements;

    using RepMetier;

    using VReport.Constantes;

    /// <summary>
    /// Selection list fed from in-memory items through a MemConnector instead of a SQL description.
    /// </summary>
    public class WManualSelectionList : WSelectionList
    {
      #region private member

      private static readonly EMSQLElement ICON_ELT = null;

      private static readonly EMSQLElement TITLE_ELT = null;

      private static readonly EMSQLElement TRI_ELT = null;

      private static readonly EMSQLElement EXPLAIN_ELT = null;

      #endregion

      #region constructor/destructor

      /// <summary>
      /// Creates the four elements whose UIDs Item.GetElement matches against; they must exist
      /// before any constructor builds the field list.
      /// </summary>
      static WManualSelectionList()
      {
        ICON_ELT = new EMSQLElement { Type = ElementFieldType.Image, UID = "{WMSL_ICON}" };
        TITLE_ELT = new EMSQLElement { Type = ElementFieldType.Reference, UID = "{WMSL_TITLE}" };
        EXPLAIN_ELT = new EMSQLElement { Type = ElementFieldType.Reference, UID = "{WMSL_EXPLAIN}" };
        TRI_ELT = new EMSQLElement { Type = ElementFieldType.Quantity, UID = "{WMSL_TRI}" };
      }

      /// <summary>
      /// The field layout is: nothing at index 0, then icon, title and the detail-flagged
      /// explanation, with sorting on TRI_ELT, which Item maps to its Index.
      /// </summary>
      public WManualSelectionList(HTTPContext httpContext, LocalizableString title, bool multiSelection, params Item[] items)
        : base(httpContext, new MemConnector(httpContext, new ConnectorDesc(null,
            new ConnectorDesc.Field[] { null, new ConnectorDesc.Field(customElement: ICON_ELT), new ConnectorDesc.Field(customElement: TITLE_ELT),
              new ConnectorDesc.Field(customElement: EXPLAIN_ELT, detail: true) },
            title, null, null, null, new ConnectorDesc.SortingField[] { new ConnectorDesc.SortingField(TRI_ELT, true) })), multiSelection)
      {
        Add(items);
      }

      #endregion

      #region  methods

      /// <summary>
      /// Both methods cast DataConnector to MemConnector, which holds because the constructor
      /// always passes one.
      /// </summary>
      public void ClearData()
      {
        (DataConnector as MemConnector).ClearData();
      }

      public void Add(params Item[] items)
      {
        (DataConnector as MemConnector).Add(items);
      }

      #endregion

      /// <summary>
      /// One in-memory row; Index is the sort key and Id is the value stored in the selection.
      /// </summary>
      public class Item : MetierData
      {
        #region public member

        public readonly int Index;

        public readonly string Id;

        public readonly string Icon;

        public readonly LString Title;

        public readonly LString Explainations;

        public readonly object Tag;

        #endregion

        #region constructor/destructor

        public Item(int index, LString title, string id = null, string icon = null, 
          LString explainations = null, object tag = null)
        {
          Index = index;
          Id = id;
          Icon = icon;
          Title = title;
          Explainations = explainations;
          Tag = tag;
        }

        #endregion

        #region property/indexeur

        /// <summary>
        /// Maps the static element UIDs to this item's values; unknown UIDs, and an explanation
        /// that is null, yield null.
        /// </summary>
        public override object GetElement(string propriete, string sqlField = null, object indice = null)
        {
          if (propriete == TRI_ELT.UID)
          {
            return Index;
          }
          else if (propriete == ICON_ELT.UID)
          {
            // An empty or null icon falls back to a fixed image path.
            if (Icon == null || Icon == "") return "/iw/imgs/puce.png";
            else return Icon;
          }
          else if (propriete == TITLE_ELT.UID)
          {
            // Translate is called with a null culture, so the title does not follow the user's
            // profile culture.
            return Title.Translate(null);
          }
          else if (propriete == EXPLAIN_ELT.UID)
          {
            if (Explainations != null)
              return Explainations.Translate(null);
          }

          return null;
        }

        /// <summary>
        /// A null Id means the item cannot be pre-selected or labelled, and it is rendered with id
        /// "p0".
        /// </summary>
        public override object GetId()
        {
          return Id;
        }

        #endregion
      }
    }
  }
}
