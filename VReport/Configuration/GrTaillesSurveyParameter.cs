using System;
using System.Collections.Generic;
using System.Text;
using RepGestionSQL;

namespace VReport.Configuration
{
	/// <summary>
	/// Une composante représentant sous forme d'un tableau à deux dimensions les différentes tailles d'un article  
	/// </summary>
    [Serializable]
	public class GrTaillesSurveyParameter : SurveyParameter
	{
		/// <summary>
		/// L'UID déterminant la colonnne réservée aux grilles de taille
		/// </summary>
		public const String GrTailleUID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";

		#region Private Members
        /// <summary>
        /// Clé délivrant le libelle d'une position donnée
        /// </summary>
        private struct TailleGrKey
        {
            /// <summary>
            /// Both parts are held as object, so the dictionary matches keys by the boxed values'
            /// Equals; a grid number read as Int32 does not match the same number boxed as Int16 or
            /// Int64.
            /// </summary>
            public object No_Grille;
            public object Ordre;
            public TailleGrKey(object No_Grille, object Ordre)
            {
                this.No_Grille = No_Grille;
                this.Ordre = Ordre;
            }
        }
		/// <summary>
		/// Tableau contenat les noms de la deuxième dimension
		/// </summary>
		/// <remarks>
        /// Dictionary 
        /// <description>
        /// clef :
        /// 
        /// \code
        ///  No_Grille & : & Ordre
        /// \endcode
        /// 
        /// Valeur :
        /// 
        /// \code
        ///  libelle de Ordre
        /// \endcode
        /// </description>
		/// </remarks>
        [TemplateObjet.NonClone]
        [System.Xml.Serialization.XmlIgnore]
		private Dictionary<TailleGrKey, string> _Titles = new Dictionary<TailleGrKey, string>();
		#endregion


		#region Construction
		/// <summary>
		/// Constructeur
		/// </summary>
		public GrTaillesSurveyParameter()
		{
			// The UID, preferred type and label request below are the defaults a new size-grid
			// column starts with.
			UID = "GRTAILLE";
			// Preferred
			Type = Constantes.ElementFieldType.Reference;
			// The empty middle column pads the result to the same three-column shape as the label
			// query run in SurveyInit.
			LibRequest = "SELECT no_grille_taille, '', libelle FROM grille_taille";
			LastLevelOnly = true;
			PreferedLevels = new string[] {"{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}","{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}","{91ea9c59-b680-4d8d-8fa1-953ab63f7ee5}"};
			// Default settings
			RepeatOnNewPage = true;
		}
		#endregion


		#region SurveyParameter Implementation
		/// <summary>
		/// Initialise le Survey en gérant notamment les noms des tailles
		/// </summary>
        /// <param name="RenderCulture">Culture à utiliser dans les traitements</param>
        /// <param name="UserParams">Paramètres utilisateurs disponbiles</param>
        /// <param name="SQLLink">Serveur SQL à utiliser</param>
        /// <param name="InitTraitment">Traitement permettant un Rendering en tache de fond</param>
        /// <param name="DataIndex">Index des données dans DataLine.Datas</param>
        /// <param name="DataStockIndex">Index des données dans DataLine.ColumnDatas</param>
        public override void SurveyInit(System.Globalization.CultureInfo RenderCulture, TemplateObjet.ParamsControl.IParamsValues UserParams, ISqlConnectionsPool SQLLink, TemplateObjet.ProgressTraitment InitTraitment, int DataIndex, int DataStockIndex)
		{
			base.SurveyInit(RenderCulture, UserParams, SQLLink, InitTraitment, DataIndex, DataStockIndex);

			// Init Titles
			_Titles.Clear();
			// A failing label query is only logged as a warning, so rendering goes on and every
			// size title comes back as an empty string.
			try
			{
                SQLDirectReader LibReader = new SQLDirectReader(SQLLink, "SELECT no_grille_taille, ordre, libelle FROM libtaille");
				// The handler is attached before Execute, because the rows are delivered through
				// this event while Execute runs.
				LibReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(LibReader_DatasTraitment);
				LibReader.Execute(InitTraitment);
			}
			catch (Exception e)
			{
				logger.RensarenLogs.logs.AddWarning(new Exception(LoadResources.LoadPack.Translate("Erreur lors de la rétribution des tailles, vous n'aurez aucun libellés !"), e));
			}
		}
		/// <summary>
		/// Retourne l'objet qui correspond a la valeur de la grille de taille
		/// </summary>
		/// <param name="Line"></param>
		/// <returns></returns>
		public virtual object GetGrTaille(ReportDatas.DataSetLine Line)
		{
			// The grid value sits at DataStockIndex here; the RFS subclass reads it one slot
			// further on.
			return Line.ColumnsDatas[DataStockIndex];
		}
        #endregion


        #region Private Members
        /// <summary>
		/// Lecture des libellés des tailles
		/// </summary>
		/// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
		private void LibReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			while (SqlDataResult.DataReader.Read())
			{
				// Checked on every row so that a cancelled background render stops filling the
				// dictionary.
				Reader.CancelCheck();
				// A null label is skipped and only the first label of a duplicate grid and order
				// pair is kept. Labels are stored in upper case.
				if (SqlDataResult.DataReader.IsDBNull(2))
					continue;
				TailleGrKey key = new TailleGrKey(SqlDataResult.DataReader.GetValue(0), SqlDataResult.DataReader.GetValue(1));
				if (!_Titles.ContainsKey(key))
					_Titles.Add(key, SqlDataResult.DataReader.GetString(2).ToUpper());
			}
		}
		/// <summary>
		/// Retourne le libellé d'une position donnée de la grille est préparée
		/// </summary>
		/// <param name="Position"></param>
		/// <returns></returns>
		public string GetTailleTitle(object Position)
		{
            // The key pairs the grid last accepted by Check with the position, so titles are only
            // correct after the line for that grid has been checked.
            TailleGrKey k = new TailleGrKey(_LastDataValue, Position);
			if (_Titles.ContainsKey(k))
				return _Titles[k];
			else
				return "";
		}
        #endregion


        #region Biggest Value Determination
        /// <summary>
        /// Cherche la plus grande valeur dans la colonne qu'une fois le Rédenring effectué
        /// </summary>
        /// <param name="Set"></param>
        public override void OnInitBiggestValue(ReportDatas.DataSet Set)
		{
            base.OnInitBiggestValue(Set);

            foreach (ColumnParameter p in Set._ColumnsDef)
			{
				// Only visible columns whose details element is the size-grid column get a
				// reserved width.
				if (p.Visible && p.DetailsElement != null && p.DetailsElement.UID == GrTailleUID)
                {
                    foreach (ColumnParameter.ExtendedInfo inf in p.ExDataInfos)
                    {
                        // A negative DataIndex means the entry has no data slot, so no width is
                        // reserved for it.
                        if (inf.DataIndex < 0)
                            continue;

                        // Fixed sample values set the widest expected cell per type, for example
                        // "9999" for text and 999.99 for percentages, rather than scanning real
                        // data.
                        switch (p.Type)
                        {
                            case Constantes.ElementFieldType.Date:
                                inf.BiggestValue.AddDetailed(p, DateTime.Now);
                                break;
                            case Constantes.ElementFieldType.Texte:
                                inf.BiggestValue.AddDetailed(p, "9999");
                                break;
                            case Constantes.ElementFieldType.Multiplic:
                                inf.BiggestValue.AddDetailed(p, 99.99);
                                break;
                            case Constantes.ElementFieldType.Percentage:
                                inf.BiggestValue.AddDetailed(p, 999.99);
                                break;
                            default:
                                inf.BiggestValue.AddDetailed(p, 9999);
                                break;
                        }
                    }
                }
			}
		}
        #endregion
    }
}
