/*
 * Manages one numbered category table, si_categorie1 to si_categorie4, whose rows are addressed by
 * MagicNumber. The nested plugin registers the table through Ref_SiCategorie, which sets column
 * modes and empty read values. After each load, a handler rebuilds a map from no_si_site to row,
 * and AddSiCategorie consults that map so it never adds a second row for a site already in it.
 * Around each save, row access modes are switched and then restored. The public getters and
 * setters read and write single columns, lowercasing text and deriving smart_url from the label.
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
  public class PMSiCategorie : PMInternet
  {
    #region Action

    /// <summary>
    /// Plugin hook that, when the table set is built, attaches a TClassTables for this category
    /// number using Ref_SiCategorie.
    /// </summary>
    private class PSiCategorie : TPluginTable
    {
      private byte _NumeroCategorie = 0;

      public PSiCategorie( byte NumeroCategorie )
      {
        _NumeroCategorie = NumeroCategorie;
      }

      public override void EvConstruction( object sender, TRefTable.EventArgsConstruction e )
      {
        new TClassTables( e.Parent, new Ref_SiCategorie( _NumeroCategorie ) );
      }
    }

    /// <summary>
    /// The table name is si_categorie plus the number, so 3 gives si_categorie3, the same name the
    /// outer class keeps in _Table; both therefore address one table.
    /// </summary>
    private class Ref_SiCategorie : TRefTable
    {
      public Ref_SiCategorie( byte NumeroCategorie )
        : base( "si_categorie" + NumeroCategorie.ToString() )
      {
        EvConstruction += delegate ( object sender, EventArgsConstruction e )
        {
          // published is forced to TypeRW.Lecture and smart_url to TypeRW.Ecriture, while libelle,
          // description and summary get an empty string as their read value.
          e.Parent.Comportement.Force( TypeRW.Lecture, new string[] { "published" } );
          e.Parent.Comportement.Force( TypeRW.Ecriture, new string[] { "smart_url" } );
          e.Parent.SetLecture( "libelle", "" );
          e.Parent.SetLecture( "description", "" );
          e.Parent.SetLecture( "summary", "" );
        };
      }
    }

    protected internal override TPluginTable PluginTable { get { return _PSiCategorie; } }

    #endregion

    #region Private Members

    private readonly object _Mutex = new object();

    private byte _NumeroCategorie;
    private PSiCategorie _PSiCategorie;
    private string _Table;

    /// <summary>
    /// Maps each no_si_site to the MagicNumber of its row. It is rebuilt after every load and
    /// extended by AddSiCategorie, so both must key on the same column.
    /// </summary>
    private Dictionary<long, MagicNumber> _DicSiSite = new Dictionary<long, MagicNumber>();

    #endregion

    #region Constructeur

    public PMSiCategorie( byte NumeroCategorie )
      : base( "categorie" + NumeroCategorie.ToString() )
    {
      // Only 1 to 4 are accepted, so 0 or 5 throws before any field or handler is set up.
      if ( ( NumeroCategorie < 1 ) || ( NumeroCategorie > 4 ) ) throw new UEG_Exception( 16777378, LoadPack.Translate( "La categorie doit être comprise entre 1 et 4" ) );
      _NumeroCategorie = NumeroCategorie;
      _Table = "si_categorie" + _NumeroCategorie.ToString();

      _PSiCategorie = new PSiCategorie( _NumeroCategorie );

      EvApresLoad += delegate ( object sender, ContexteMetierForLoadEventArgs e )
      {
        lock ( _Mutex )
        {
          _DicSiSite.Clear();

          // Only the first row seen for a site is kept, so duplicate no_si_site values in loaded
          // data do not throw. The cast to long requires no_si_site to be set on every loaded row.
          foreach ( TClassTable tSiCategorie in ( TClassTable )_Parent.GetTables( _Table ) )
          {
            long no_si_site = ( long )tSiCategorie["no_si_site"];
            if ( !_DicSiSite.ContainsKey( no_si_site ) ) _DicSiSite.Add( no_si_site, tSiCategorie.MagicNumber );
          }
        }
      };

      EvAvantSauvegarde += delegate ( object sender, ContexteMetierEventArgs e )
      {
        foreach ( TClassTable tSiCategorie in ( TClassTable )_Parent.GetTables( _Table ) )
        {
          // Rows that were created but never given a field value are switched to Lecture for the
          // save, and all others to LectureEcriture. EvApresSauvegarde then resets every row to
          // LectureEcriture, so the two handlers must stay paired.
          if ( tSiCategorie.IsCreation && !tSiCategorie.IsModificationChamps ) tSiCategorie.LectureON( TypeRW.Lecture );
          else tSiCategorie.LectureON( TypeRW.LectureEcriture );
        }
      };
      EvApresSauvegarde += delegate ( object sender, ContexteMetierNoReturnsEventArgs e )
      {
        foreach ( TClassTable tSiCategorie in ( TClassTable )_Parent.GetTables( _Table ) ) tSiCategorie.LectureON( TypeRW.LectureEcriture );
      };
    }

    #endregion

    #region Publique

    public string GetSiCategorieSummary( MagicNumber MagicSiCategorie )
    {
      return ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["summary"];
    }

    public string GetSiCategorieSmartURL( MagicNumber MagicSiCategorie )
    {
      return ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["smart_url"];
    }

    public string GetSiCategorieLibelle( MagicNumber MagicSiCategorie )
    {
      return ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["libelle"];
    }

    public string[] GetSiCategorieDescription( MagicNumber MagicSiCategorie )
    {
      // Carriage returns are removed before splitting on line feeds, so "a\r\nb" and "a\nb" both
      // give ["a", "b"], and an empty description gives one empty string.
      return ( ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["description"] ).Replace( "\r", "" ).Split( new char[] { '\n' } );
    }

    public long GetSiCategorieNoSequencePhoto( MagicNumber MagicSiCategorie )
    {
      object value = ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["no_sequencephoto"];
      // A null column reads as 0, matching SetSiCategorieNoSequencePhoto, which stores 0 as null.
      if ( value != null ) return ( long )value;
      return 0;
    }

    public long GetSiCategorieNoSiSite( MagicNumber MagicSiCategorie )
    {
      object value = ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["no_si_site"];
      if ( value != null ) return ( long )value;
      return 0;
    }

    public MagicNumber AddSiCategorie( long No_Si_Site )
    {
      // Site 0 yields null, and each setter below treats a null MagicNumber as a no-op.
      if ( No_Si_Site == 0 ) return null;

      TClassTables tablesSiCategorie = _Parent.GetTables( _Table );

      // An existing row for the site is returned instead of adding a second one, so calling twice
      // with 42 returns the same MagicNumber.
      if ( _DicSiSite.ContainsKey( No_Si_Site ) )
      {
        return _DicSiSite[ No_Si_Site ];
      }

      TClassTable tSiCategorie = tablesSiCategorie.AddNewClassTable();
      _DicSiSite.Add( No_Si_Site, tSiCategorie.MagicNumber );

      tSiCategorie[ "no_si_site" ] = No_Si_Site;

      return tSiCategorie.MagicNumber;
    }

    /// <summary>
    /// Stores the summary trimmed and lowercased; a null MagicNumber leaves the row untouched.
    /// </summary>
    public void SetSiCategorieSummary( MagicNumber MagicSiCategorie, string Summary )
    {
      if ( MagicSiCategorie == null ) return;
      ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["summary"] = Summary.Trim().ToLower();
    }

    public void SetSiCategorieLibelle( MagicNumber MagicSiCategorie, string Libelle )
    {
      if ( MagicSiCategorie == null ) return;
      Libelle = Libelle.Trim().ToLower();
      string smart_url = ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["smart_url"];
      // smart_url is regenerated only when it is empty or still equals the URL derived from the
      // old label, so a hand-set URL survives a label change. With libelle "shoes" and smart_url =
      // SmartURLize("shoes"), setting " Boots" stores "boots" and SmartURLize("boots"). The old
      // label is read here before it is overwritten below.
      if ( smart_url == null || smart_url == "" || SmartURLize( ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["libelle"] ) == smart_url )
        ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["smart_url"] = SmartURLize( Libelle );
      ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["libelle"] = Libelle;
    }

    /// <summary>
    /// Unlike summary and label, the description is stored without trimming or case change.
    /// </summary>
    public void SetSiCategorieDescription( MagicNumber MagicSiCategorie, string Description )
    {
      if ( MagicSiCategorie == null ) return;
      ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["description"] = Description;
    }

    public void SetSiCategorieSmartURL( MagicNumber MagicSiCategorie, string SmartURL )
    {
      if ( MagicSiCategorie == null ) return;
      SmartURL = SmartURL.Trim();
      // A URL that is blank after trimming falls back to one derived from the current label; any
      // other value is still passed through SmartURLize.
      if ( SmartURL == "" ) ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["smart_url"] = SmartURLize( ( string )( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["libelle"] );
      else ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["smart_url"] = SmartURLize( SmartURL );
    }
    public void SetSiCategorieNoSequencePhoto( MagicNumber MagicSiCategorie, object No_SequencePhoto )
    {
      if ( MagicSiCategorie == null ) return;
      // Only a boxed long or null is accepted, so a boxed int such as 5 throws. A value of 0 is
      // stored as null, and the getter turns null back into 0.
      if ( No_SequencePhoto == null || No_SequencePhoto is long )
      {
        if ( No_SequencePhoto != null && ( long )No_SequencePhoto == 0 ) No_SequencePhoto = null;
        ( ( TClassTable )_Parent.GetTables( _Table ) )[ MagicSiCategorie ]["no_sequencephoto"] = No_SequencePhoto;
      }
      else throw new UEG_Exception( 16777378, LoadPack.Translate( "La valeur de No_SequencePhoto ne peut être qu'un long ou null" ) );
    }
    #endregion
  }
}
