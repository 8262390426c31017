/*
 * Stores the label sort order as XML-serializable settings: a string of integer sort codes joined
 * by '*'. GetTri and SetTri convert between that string and SortEtiquettesStock values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;
using EditionsSpec.Etiquettes;

namespace GestionVte.Solde
{
    public class ParamsEtiquettesSoldeEdit : SerializableXml<ParamsEtiquettesSoldeEdit>
    {
        public string StringTri = "0*4*1";

        public SortEtiquettesStock[] GetTri()
        {
            // Empty entries are dropped, so "" gives no values and "0**4" gives two; a non-numeric
            // entry makes int.Parse throw.
            var Values = StringTri.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
            var Ret = new List<SortEtiquettesStock>() { };
            foreach (var V in Values)
            {
                Ret.Add((SortEtiquettesStock)(int.Parse(V)));
            }
            return Ret.ToArray();
        }
        public void SetTri(params SortEtiquettesStock[] Args)
        {
            var Sb = new StringBuilder();
            foreach (var A in Args)
            {
                // Puts the separator only between values: codes 0 and 4 give "0*4", and no
                // arguments give "".
                if (Sb.Length > 0) Sb.Append("*");
                Sb.Append(((int)A).ToString());
            }
            StringTri = Sb.ToString();
        }
    }
}
