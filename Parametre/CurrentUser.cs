/*
 * Holds process-wide user settings: the static CurrentUser exposes the active parameter source, a
 * UtilisateurParam for the local user and two events that callers fire to load or save settings.
 * Until another IParamsValues is assigned to Params, reads go to DefaultParamsValues, which
 * returns fixed empty or neutral values and keeps only the Comportement, Graphs and Theme objects.
 * The static constructor wires OptionsBonCadeaux's default rounding request to the rounding held
 * by the current Params.
 */
using System;
using System.Drawing;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using System.Globalization;
using IOLicence;
using TemplateObjet.ParamsControl.TypeParametre;
using TypeParametre = TemplateObjet.ParamsControl.TypeParametre;


namespace Parametre
{
	public static class CurrentUser
	{
		#region ParamsValue
		/// <summary>
		/// Starts as the fallback source; as a public field it can be replaced at any time, and
		/// later reads, including the rounding handler, see the new source.
		/// </summary>
		public static IParamsValues Params = new DefaultParamsValues();
		/// <summary>
		/// Stays null if the UtilisateurParam constructor throws, because the static constructor
		/// swallows the exception.
		/// </summary>
		public static UtilisateurParam ConfortParams = null;
		#endregion

		#region Evenement
        public static event EventHandler EventLoad;
        public static event EventHandler EventSauv;
        #endregion

		#region public
		/// <summary>
		/// Only raises EventLoad with a fresh dummy sender; subscribers do the actual work, and
		/// with no subscriber nothing happens.
		/// </summary>
		public static void AppliquerParams()
		{
			if(EventLoad!=null)EventLoad(new object(),EventArgs.Empty);
		}
		/// <summary>
		/// Same pattern as AppliquerParams, for EventSauv.
		/// </summary>
		public static void SauveParams()
		{
			if(EventSauv!=null)EventSauv(new object(),EventArgs.Empty);
		}
		#endregion

		#region Constructeur
		/// <summary>
		/// Runs once, before the first use of any CurrentUser member. If subscribing succeeds but
		/// the UtilisateurParam constructor throws, the handler stays attached while ConfortParams
		/// remains null.
		/// </summary>
		static CurrentUser()
		{
            try
            {
                OptionsBonCadeaux.GetDefaultArrondiEvent += new OptionsBonCadeaux.GetDefaultArrondiEventHandler(OptionsBonCadeaux_GetDefaultArrondiEvent);
                // The key matches Params.UserLocal in Params.cs.
                ConfortParams = new UtilisateurParam("localuser-none");
            }
            catch { }
        }

        /// <summary>
        /// Reads Params at the moment of each request rather than once, so assigning a new Params
        /// changes the rounding returned.
        /// </summary>
        static void OptionsBonCadeaux_GetDefaultArrondiEvent(ref TypeParametre.Arrondi DefaultArrondi)
        {
            DefaultArrondi = Params.Comportement.Arrondi;
        }
		#endregion
	}

    public class DefaultParamsValues : IParamsValues
    {
        #region ProfilCulture
        public CultureInfo ProfilCulture
        {
            get { return LoadResources.LoadPack.CurrentCulture; }
        }
        #endregion

        #region Comportement
        private PreParamsComportement _PreParamsComportement = new PreParamsComportement();
        public PreParamsComportement Comportement
        {
            get { return _PreParamsComportement; }
        }
        #endregion

        #region Drafting
        /// <summary>
        /// The setter discards the value, so Drafting reads false even after being set to true.
        /// </summary>
        public bool Drafting
        {
            get { return false; }
            set { }
        }
        #endregion

        #region GetBool
        /// <summary>
        /// Like every typed getter below, ignores the key and returns the type's empty value:
        /// false, Color.Empty, DateTime.MinValue, zero, null or "".
        /// </summary>
        public bool GetBool(string Params_Key)
        {
            return false;
        }
        #endregion

        #region GetColor
        public System.Drawing.Color GetColor(string Params_Key)
        {
            return Color.Empty;
        }
        #endregion

        #region GetDateTime
        public DateTime GetDateTime(string Params_Key)
        {
            return DateTime.MinValue;
        }
        #endregion

        #region GetDecimal
        public decimal GetDecimal(string Params_Key)
        {
            return decimal.Zero;
        }
        #endregion

        #region GetFont
        public System.Drawing.Font GetFont(string Params_Key)
        {
            return null;
        }
        #endregion

        #region GetInt32
        public Int32 GetInt32(string Params_Key)
        {
            return 0;
        }
        #endregion

        #region GetInt64
        public Int64 GetInt64(string Params_Key)
        {
            return 0;
        }
        #endregion

        #region GetString
        public string GetString(string Params_Key)
        {
            return "";
        }
        #endregion

        #region GetValue
        public object GetValue(string Params_Key)
        {
            return null;
        }
        #endregion

        #region Graphs
        private PreParamsGraphs _PreParamsGraphs = new PreParamsGraphs();
        public PreParamsGraphs Graphs
        {
            get { return _PreParamsGraphs; }
        }
        #endregion

        #region Licence
        /// <summary>
        /// Returns null, so code reading Licence from the fallback gets no licence object.
        /// </summary>
        public IOLicence.IOLicence Licence
        {
            get { return null; }
        }
        #endregion

        #region No_Magasin
        public string No_Magasin
        {
            get { return ""; }
        }
        #endregion

        #region No_Profil
        public string No_Profil
        {
            get { return ""; }
        }
        #endregion

        #region Theme
        private PreParamsTheme _PreParamsTheme = new PreParamsTheme();
        public PreParamsTheme Theme
        {
            get { return _PreParamsTheme; }
        }
        #endregion

        #region Username
        public string Username
        {
            get { return ""; }
        }
        #endregion

        #region ValidityDate
        public DateTime ValidityDate
        {
            // DateTime.MaxValue is later than any other DateTime value.
            get { return DateTime.MaxValue; }
        }
        #endregion

        #region XmlFilter
        public string XmlFilter
        {
            get { return ""; }
        }
        #endregion
    }
}
