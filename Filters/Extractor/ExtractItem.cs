/*
 * One selectable value of a category. It holds an identifier, branch indexes into the category's
 * label table, and a title kept as a raw object. Format turns titles and branch values into
 * display text, handling plain values and object arrays tagged with a TypeFormat.
 */
using System;
using System.Xml.Serialization;

using LoadResources;
using TemplateObjet.ParamsControl;
using DalvaFen;
using logger;
using TemplateObjet;

namespace Filters.Extractor
{
    /// <summary>
    /// Lets the XML serializer write and read titles that are object arrays in the disk cache.
    /// </summary>
    [XmlInclude(typeof(object[]))]
    public class ExtractItem
    {
        public string Identifier;
        public int[] Branches;
        private object _Title;

        public object Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        public ExtractItem()
        {
        }
        
        public string GetTitre(IParamsValues UserParam)
        {
            return Format(UserParam, _Title);
        }

        /// <summary>
        /// For an array, element 0 picks the kind: Normal returns element 1, Magasin passes
        /// elements 1 to 4 and Vendeur elements 1 to 3 to the formatting procedures. Any other
        /// value is trimmed, and null or blank text gives the translated "Par défaut".
        /// </summary>
        public static string Format(IParamsValues UserParam, object Donnee)
        {
            if (Donnee is object[])
            {
                object[] val = ((object[])Donnee);

                //object [], [0]: int = ("Normal", "Magasin", "Vendeur"), [1] à [n] valeurs des formatages en fonction des types 

                switch ((TypeFormat)Convert.ToInt32(val[0]))
                {
                    case TypeFormat.Normal:
                        return Convert.ToString(val[1]);
                    
                    case TypeFormat.Magasin:
                        return ProcedureFormatage.PMagasin(UserParam, Convert.ToInt32(val[1]), val[2], val[3], val[4]);
                    
                    case TypeFormat.Vendeur:
                        return ProcedureFormatage.PVendeur(UserParam, Convert.ToInt32(val[1]), val[2], val[3]);
                }
            }
            else
            {
                string titre = Convert.ToString(Donnee).Trim();

                if (titre != "")
                    return titre;

                return LoadPack.Translate("Par défaut");
            }

            // Reached only for an array whose tag matches no TypeFormat value.
            return "";
        }

        public ExtractItem(string id, object title, int[] rubr)
        {
            Identifier = id;
            _Title = title;
            Branches = rubr;
        }

        public override string ToString()
        {
            return _Title.ToString();
        }

        public enum TypeFormat
        {
            Normal = 0, Magasin = 1, Vendeur = 2
        }
    }
}
