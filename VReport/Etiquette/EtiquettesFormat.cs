/*
 * Defines the XML-serialisable label formats. An Etiquettes set holds three layouts (Normal,
 * Solde, Solde2) and forwards compaction, re-indexing and print corrections to each one that is
 * not null. CreateFromSQLResult builds a set from a database row whose columns follow SqlFields,
 * parsing the XML definition and then applying the row's correction values. EtiquetteExportFormat
 * pairs a set with its correction values, and EtiquettesExportFormat holds a list of them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Printing;

using TemplateObjet;

namespace VReport.Etiquette
{
    public class EtiquetteExportFormat : SerializableXml<EtiquetteExportFormat>
    {
        public string Libelle = "";
        public double Reduction = 0;
        public double DebutEdition = 0;
        public double Decalage = 0;
        public int TypeEtiquette = 0;
        public Etiquettes Format = null;
    }

    public class EtiquettesExportFormat : SerializableXml<EtiquettesExportFormat>
    {
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        public List<EtiquetteExportFormat> Liste = new List<EtiquetteExportFormat>();

        /// <summary>
        /// Serialised view of Liste; the getter returns a copy, and the setter replaces the list
        /// contents.
        /// </summary>
        public EtiquetteExportFormat[] Etiquettes { get { return Liste.ToArray(); } set { Liste.Clear(); Liste.AddRange(value); } }
    }

    [Serializable]
    public class Etiquettes : SerializableXml<Etiquettes>
        {
        public string Libelle = "";
        public Etiquette Normal = new Etiquette();
        public Etiquette Solde = new Etiquette();
        public Etiquette Solde2 = new Etiquette();

        public void Compact()
        {
            if (Normal != null) Normal.Compact();
            if (Solde != null) Solde.Compact();
            if (Solde2 != null) Solde2.Compact();
        }
        public void Reindex()
        {
            if (Normal != null) Normal.ReIndex();
            if (Solde != null) Solde.ReIndex();
            if (Solde2 != null) Solde2.ReIndex();
        }

        // Apply Post rendering corrections
        public void ApplyCorrections(double Decalage, double Position, double Factor)
        {
            if (Normal != null) Normal.ApplyCorrections(Decalage, Position, Factor);
            if (Solde != null) Solde.ApplyCorrections(Decalage, Position, Factor);
            if (Solde2 != null) Solde2.ApplyCorrections(Decalage, Position, Factor);
        }

        #region Fonctions SQL
        /// <summary>
        /// Column order matters: with alias "e" this gives "e.libelle, e.xml_def, e.reduction,
        /// e.debut_edition, e.decalage", and CreateFromSQLResult reads them by position 0 to 4.
        /// </summary>
        public static string SqlFields(string alias)
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.Append(alias);
            str.Append(".libelle, ");
            str.Append(alias);
            str.Append(".xml_def, ");
            str.Append(alias);
            str.Append(".reduction, ");
            str.Append(alias);
            str.Append(".debut_edition, ");
            str.Append(alias);
            str.Append(".decalage");
            return str.ToString();
        }

        public static Etiquettes CreateFromSQLResult(System.Data.IDataReader DataReader, bool CompactForm)
        {
            // A null name column means no format, and an XML definition that fails to load also
            // gives null.
            if (DataReader.IsDBNull(0))
                return null;
            Etiquettes Result = Etiquettes.LoadFromXML(Convert.ToString(DataReader.GetString(1)));
            if (Result == null)
                return null;
            Result.Libelle = DataReader.GetString(0);
            // Maps columns to arguments: decalage (4) shifts the label top margin, debut_edition
            // (3) the sheet top margin, and reduction (2) is the scale percentage.
            Result.ApplyCorrections(DataReader.GetDouble(4), DataReader.GetDouble(3), DataReader.GetDouble(2));

            // TIPS : As Design Upgrade is not stocked as big image into template, it can be safely removed from memory
            if (CompactForm) Result.Compact();

            return Result;
        }
        #endregion
    }
}
