/*
 * Gathers the transfer options (price change, PAMP, catalogue, forced negative transfer) that
 * apply to a store. Both Lecture overloads load per-store values from params_magasin into a
 * dictionary once, and differ only in taking a connection or a pool. ReturnInfo then chooses among
 * three sources based on the behaviour flags in IParamsValues: base-wide values, profile values,
 * or the per-store dictionary. Results are cached on the instance and handed back by reference, so
 * callers share the same InfoOptionTra objects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionSQL;
using System.Data;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace RepGestionBase.Utilitaire
{
    public class OptionTra
    {
        /// <summary>
        /// Field initializers are the defaults for a store with no matching parameter rows: price
        /// change and PAMP on, catalogue and forced negative transfer off.
        /// </summary>
        public class InfoOptionTra
        {
            public bool UseChgPrix = true;
            public bool UsePAMP = true;
            public bool UseCatalogue = false;
            public bool ForceNegTra = false;
            public string No_Magasin = "";
        }

        /// <summary>
        /// Stays null until a Lecture succeeds. A failed read resets it to null so a later call can
        /// retry.
        /// </summary>
        Dictionary<string, InfoOptionTra> _DicMag = null;

        IParamsValues _ParamsValues = null;
        
        
        /// <summary>
        /// Built at most once per instance and reused by every branch of ReturnInfo that needs it,
        /// so it keeps the values of the branch that created it first.
        /// </summary>
        InfoOptionTra _Generic = null;

        public OptionTra(IParamsValues ParamsValues)
        {
            this._ParamsValues = ParamsValues;
        }

        /// <summary>
        /// Does nothing if the options were already loaded. Loading a second time requires a new
        /// instance.
        /// </summary>
        public void Lecture(ProgressTraitment ProgressTraitment, IDbConnection IDbConnection)
        {
            if (_DicMag == null)
            {
                _DicMag = new Dictionary<string, InfoOptionTra>();
                // The WHERE clause tests pa.quarantaine, which is null for a store with no
                // parameter rows. Such stores drop out despite the LEFT JOIN and get their
                // defaults later from ReturnInfo.
                SQLDirectReader read = new SQLDirectReader(IDbConnection, "SELECT m.no_magasin, params_key, params_value FROM magasin AS m LEFT JOIN params_magasin AS pa ON(pa.no_magasin = m.no_magasin) WHERE pa.quarantaine = 0 and m.quarantaine = 0");
                read.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        read.CancelCheck();
                        string No_Magasin = SqlDataResult.DataReader.GetString(0);
                        // A store appears on one row per parameter, so its entry is created on the
                        // first row and filled in by the rows that follow.
                        if (!_DicMag.ContainsKey(No_Magasin))
                        {
                            InfoOptionTra info = new InfoOptionTra();
                            _DicMag.Add(No_Magasin, info);
                        }
                        // Keys are compared in lower case, and unknown keys are skipped. If a key
                        // repeats for the same store, the last row read sets the value.
                        switch (SqlDataResult.DataReader.GetString(1).ToLower())
                        {
                            case "usechgprixmagasin":
                                // Convert.ToBoolean accepts only "True" or "False" in any case.
                                // Any other text throws FormatException, which lets the catch
                                // below discard the partial dictionary.
                                _DicMag[No_Magasin].UseChgPrix = Convert.ToBoolean(SqlDataResult.DataReader.GetString(2));
                                break;
                            case "usepampmagasin":
                                _DicMag[No_Magasin].UsePAMP = Convert.ToBoolean(SqlDataResult.DataReader.GetString(2));
                                break;
                            case "usecataloguemagasin":
                                _DicMag[No_Magasin].UseCatalogue = Convert.ToBoolean(SqlDataResult.DataReader.GetString(2));
                                break;
                            case "forcenegtramagasin":
                                _DicMag[No_Magasin].ForceNegTra = Convert.ToBoolean(SqlDataResult.DataReader.GetString(2));
                                break;
                        }
                    }
                };
                // On failure the dictionary is cleared before rethrowing, so a half-filled cache
                // is never kept.
                try
                {
                    read.Execute(ProgressTraitment);
                }
                catch
                {
                    _DicMag = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Same loading as the connection overload, but the reader takes its connection from the
        /// pool.
        /// </summary>
        public void Lecture(ProgressTraitment ProgressTraitment, ISqlConnectionsPool ISqlConnectionsPool)
        {
            if (_DicMag == null)
            {
                _DicMag = new Dictionary<string, InfoOptionTra>();
                SQLDirectReader read = new SQLDirectReader(ISqlConnectionsPool, "SELECT m.no_magasin, params_key, params_value FROM magasin AS m LEFT JOIN params_magasin AS pa ON(pa.no_magasin = m.no_magasin) WHERE pa.quarantaine = 0 and m.quarantaine = 0");
                read.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        read.CancelCheck();
                        string No_Magasin = SqlDataResult.DataReader.GetString(0);
                        if (!_DicMag.ContainsKey(No_Magasin))
                        {
                            InfoOptionTra info = new InfoOptionTra();
                            _DicMag.Add(No_Magasin, info);
                        }
                        switch (SqlDataResult.DataReader.GetString(1).ToLower())
                        {
                            case "usechgprixmagasin":
                                _DicMag[No_Magasin].UseChgPrix = Convert.ToBoolean(SqlDataResult.DataReader.GetString(2));
                                break;
                            case "usepampmagasin":
                                _DicMag[No_Magasin].UsePAMP = Convert.ToBoolean(SqlDataResult.DataReader.GetString(2));
                                break;
                            case "usecataloguemagasin":
                                _DicMag[No_Magasin].UseCatalogue = Convert.ToBoolean(SqlDataResult.DataReader.GetString(2));
                                break;
                            case "forcenegtramagasin":
                                _DicMag[No_Magasin].ForceNegTra = Convert.ToBoolean(SqlDataResult.DataReader.GetString(2));
                                break;
                        }
                    }
                };
                try
                {
                    read.Execute(ProgressTraitment);
                }
                catch
                {
                    _DicMag = null;
                    throw;
                }
            }
        }

        /// <summary>
        /// Only No_MagasinR takes part in the choice, and its value is used as the dictionary key.
        /// </summary>
        public InfoOptionTra ReturnInfo(string No_MagasinE, string No_MagasinR)
        {
            // Base options take priority. If both OptionsTraBase and OptionsTraMagasin are true,
            // the base-wide values are returned and the per-store values are ignored.
            if(_ParamsValues.Comportement.OptionsTraBase)
            {
                if (_Generic == null)
                {
                    _Generic = new InfoOptionTra();
                    _Generic.UseChgPrix = _ParamsValues.Comportement.UseChgPrixBase;
                    _Generic.UsePAMP = _ParamsValues.Comportement.UsePAMPBase;
                    _Generic.UseCatalogue = _ParamsValues.Comportement.UseCatalogueBase;
                    _Generic.ForceNegTra = _ParamsValues.Comportement.ForceNegTraBase;
                }
                return _Generic;
            }
            else if (!_ParamsValues.Comportement.OptionsTraMagasin)
            {
                if (_Generic == null)
                {
                    _Generic = new InfoOptionTra();
                    _Generic.UseChgPrix = _ParamsValues.Comportement.UseChgPrixProfil;
                    _Generic.UsePAMP = _ParamsValues.Comportement.UsePAMPProfil;
                    _Generic.UseCatalogue = _ParamsValues.Comportement.UseCatalogueProfil;
                    _Generic.ForceNegTra = _ParamsValues.Comportement.ForceNegTraProfil;
                }
                return _Generic;
            }
            else
            {
                // Before Lecture has run, or when no store is given, the shared _Generic object is
                // returned; if no earlier branch filled it, it holds the class defaults.
                if (_DicMag == null || No_MagasinR == "")
                {
                    if (_Generic == null)
                    {
                        _Generic = new InfoOptionTra();
                    }
                    return _Generic;
                }
                // An unknown store gets a default entry added to the cache, so later calls for it
                // return that same object.
                if (!_DicMag.ContainsKey(No_MagasinR))
                {
                    InfoOptionTra info = new InfoOptionTra();
                    _DicMag.Add(No_MagasinR, info);
                }
                return _DicMag[No_MagasinR];
            }
        }
    }
}
