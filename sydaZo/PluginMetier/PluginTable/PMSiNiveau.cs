/*
 * Manages one numbered level table, si_niveau1 to si_niveau4, whose rows are addressed by
 * MagicNumber. The nested plugin registers the table through Ref_SiNiveau, which forces published
 * to Lecture and gives libelle, description and summary empty read values. After each load, a map
 * from no_si_site to row is rebuilt, and AddSiNiveau uses it to return an existing row for a site
 * rather than add another. Around each save, row access modes are switched and then restored. The
 * public methods get and set single columns of a row.
 */
using System;
using System.Collections.Generic;

using LoadResources;
using logger;
using DalvaFen;
using RepGestionBase.Replication;
using RepMetier;
using static RepMetier.CMetier;

namespace sydaZo.PluginMetier.PluginTable
{
  public class PMSiNiveau : PMInternet
  {
    #region Action

    /// <summary>
    /// Plugin hook that, when the table set is built, attaches a TClassTables for this level number
    /// using Ref_SiNiveau.
    /// </summary>
    private class PSiNiveau : TPluginTable
    {
      private byte _NumeroNiveau = 0;

      public PSiNiveau( byte NumeroNiveau )
      {
        _NumeroNiveau = NumeroNiveau;
      }

      public override void EvConstruction( object sender, TRefTable.EventArgsConstruction e )
      {
        new TClassTables( e.Parent, new Ref_SiNiveau( _NumeroNiveau ) );
      }
    }

    /// <summary>
    /// The table name is si_niveau plus the number, matching _Table in the outer class. No mode is
    /// forced on smart_url here.
    /// </summary>
    private class Ref_SiNiveau : TRefTable
    {
      public Ref_SiNiveau( byte NumeroNiveau )
        : base( "si_niveau" + NumeroNiveau.ToString() )
      {
        EvConstruction += delegate ( object sender, EventArgsConstruction e )
        {
          e.Parent.Comportement.Force( TypeRW.Lecture, new string[] { "published" } );
          e.Parent.SetLecture( "libelle", "" );
          e.Parent.SetLecture( "description", "" );
          e.Parent.SetLecture( "summary", "" );
        };
      }
    }

    protected internal override TPluginTable PluginTable { get { return _PSiNiveau; } }

    #endregion

    #region Private Members

    private readonly object _Mutex = new object();

    private byte _NumeroNiveau;
    private PSiNiveau _PSiNiveau;
    private string _Table;

    /// <summary>
    /// Maps each no_si_site to the MagicNumber of its row. It is rebuilt after every load and
    /// extended by AddSiNiveau.
    /// </summary>
    private Dictionary<long, MagicNumber> _DicSiSite = new Dictionary<long, MagicNumber>();

    #endregion

    #region Constructeur

    public PMSiNiveau( byte NumeroNiveau )
      : base( "niveau" + NumeroNiveau.ToString() )
    {
      // Only 1 to 4 are accepted, so 0 or 5 throws before any field or handler is set up.
      if ( ( NumeroNiveau < 1 ) || ( NumeroNiveau > 4 ) ) throw new UEG_Exception( 16777378, LoadPack.Translate( "Le niveau doit être comprise entre 1 et 4" ) );
      _NumeroNiveau = NumeroNiveau;
      _Table = "si_niveau" + _NumeroNiveau.ToString();

      _PSiNiveau = new PSiNiveau( _NumeroNiveau );

      EvApresLoad += delegate ( object sender, ContexteMetierForLoadEventArgs e )
      {
        lock ( _Mutex )
        {
          _DicSiSite.Clear();

          // Only the first row per site is kept, so duplicates in loaded data do not throw. The
          // cast to long requires no_si_site to be set on every row.
          foreach ( TClassTable tSiNiveau in ( TClassTable )_Parent.GetTables( _Table ) )
          {
            long no_si_site = ( long )tSiNiveau["no_si_site"];
            if ( !_DicSiSite.ContainsKey( no_si_site ) ) _DicSiSite.Add( no_si_site, tSiNiveau.MagicNumber );
          }
        }
      };

      EvAvantSauvegarde += delegate ( object sender, ContexteMetierEventArgs e )
      {
        foreach ( TClassTable tSiNiveau in ( TClassTable )_Parent.GetTables( _Table ) )
        {
          // Rows that were created but never given a field value are switched to Lecture for the
          // save, and all others to LectureEcriture. The handler after the save resets every row
          // to LectureEcriture.
          if ( tSiNiveau.IsCreation && !tSiNiveau.IsModificationChamps ) tSiNiveau.LectureON( TypeRW.Lecture );
          else tSiNiveau.LectureON( TypeRW.LectureEcriture );
        }
      };
      EvApresSauvegarde += delegate ( object sender, ContexteMetierNoReturnsEventArgs e )
      {
        foreach ( TClassTable tSiNiveau in ( TClassTable )_Parent.GetTables( _Table ) ) tSiNiveau.LectureON( TypeRW.LectureEcriture );
      };
    }

    #endregion

    #region Publique

    public string GetSiNiveauSummary( MagicNumber MagicSiNiveau )
    {
      return ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiNiveau ]["summary"];
    }

    public string GetSiNiveauSmartURL( MagicNumber MagicSiNiveau )
    {
      return ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiNiveau ]["smart_url"];
    }

    public string GetSiNiveauLibelle( MagicNumber MagicSiNiveau )
    {
      return ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiNiveau ]["libelle"];
    }

    public string[] GetSiNiveauDescription( MagicNumber MagicSiNiveau )
    {
      // Carriage returns are stripped before splitting on line feeds, so "x\r\ny" gives ["x",
      // "y"].
      return ( ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiNiveau ]["description"] ).Replace( "\r", "" ).Split( new char[] { '\n' } );
    }

    public long GetSiNiveauNoSiSite( MagicNumber MagicSiNiveau )
    {
      object value = ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiNiveau ]["no_si_site"];
      // A null column reads as 0.
      if ( value != null ) return ( long )value;
      return 0;
    }

    public MagicNumber AddSiNiveau( long No_Si_Site )
    {
      // Site 0 yields null, which each setter treats as a no-op.
      if ( No_Si_Site == 0 ) return null;

      TClassTables tablesSiNiveau = _Parent.GetTables( _Table );

      // A site already in the map gets its existing row back instead of a second one.
      if ( _DicSiSite.ContainsKey( No_Si_Site ) )
      {
        return _DicSiSite[ No_Si_Site ];
      }

      TClassTable tSiNiveau = tablesSiNiveau.AddNewClassTable();
      _DicSiSite.Add( No_Si_Site, tSiNiveau.MagicNumber );

      tSiNiveau[ "no_si_site" ] = No_Si_Site;

      return tSiNiveau.MagicNumber;
    }

    public void SetSiNiveauSummary( MagicNumber MagicSiNiveau, string Summary )
    {
      if ( MagicSiNiveau == null ) return;
      ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiNiveau ]["summary"] = Summary.Trim().ToLower();
    }

    /// <summary>
    /// The label is trimmed and lowercased, and no smart_url is derived from it here, so the stored
    /// URL is left unchanged.
    /// </summary>
    public void SetSiNiveauLibelle( MagicNumber MagicSiNiveau, string Libelle )
    {
      if ( MagicSiNiveau == null ) return;
      ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiNiveau ]["libelle"] = Libelle.Trim().ToLower();
    }

    /// <summary>
    /// The description is trimmed here, unlike in the category plugin; a null MagicNumber makes the
    /// call a no-op.
    /// </summary>
    public void SetSiNiveauDescription( MagicNumber MagicSiNiveau, string Description )
    {
      if ( MagicSiNiveau == null ) return;
      ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiNiveau ]["description"] = Description.Trim();
    }

    #endregion
  }
}
