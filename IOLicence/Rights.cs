using System;
using System.Collections.Generic;
using System.Text;

namespace IOLicence
{
    /// <summary>
    /// Ensemble de droits CSTRights. Un droit est identifié par sa valeur numérique (voir
    /// CSTRights) : c'est elle qui est enregistrée, séparée par des virgules
    /// (colonne rights de profil et groupe_profils, droits envoyés par le service).
    /// </summary>
    public class Rights
    {
        private readonly HashSet<int> _Rights = new HashSet<int>();

        /// <summary>
        /// true : tous les droits du catalogue CSTRights ; false : aucun droit.
        /// </summary>
        public Rights(bool All)
        {
            if (All)
                foreach (CSTRights right in Enum.GetValues(typeof(CSTRights)))
                    _Rights.Add((int)right);
        }

        public bool this[CSTRights Right]
        {
            get { return _Rights.Contains((int)Right); }
            set
            {
                if (value)
                    _Rights.Add((int)Right);
                else
                    _Rights.Remove((int)Right);
            }
        }

        /// <summary>
        /// Vrai si tous les droits demandés sont accordés (vrai pour une liste vide).
        /// </summary>
        public bool ContainsAll(params CSTRights[] Needed)
        {
            if (Needed == null)
                return true;
            foreach (CSTRights right in Needed)
                if (!_Rights.Contains((int)right))
                    return false;
            return true;
        }

        /// <summary>
        /// Vrai si au moins un des droits demandés est accordé (faux pour une liste vide).
        /// </summary>
        public bool ContainsAtLeastOne(params CSTRights[] Needed)
        {
            if (Needed == null)
                return false;
            foreach (CSTRights right in Needed)
                if (_Rights.Contains((int)right))
                    return true;
            return false;
        }

        /// <summary>
        /// Ne garde que les droits présents aussi dans Other (intersection). Other null : plus
        /// aucun droit.
        /// </summary>
        public void LogicalAnd(Rights Other)
        {
            if ((object)Other == null)
                _Rights.Clear();
            else
                _Rights.IntersectWith(Other._Rights);
        }

        /// <summary>
        /// Ajoute les droits de Other (union).
        /// </summary>
        public void LogicalOr(Rights Other)
        {
            if ((object)Other != null)
                _Rights.UnionWith(Other._Rights);
        }

        public string SaveToString()
        {
            List<int> values = new List<int>(_Rights);
            values.Sort();
            StringBuilder str = new StringBuilder();
            foreach (int value in values)
            {
                if (str.Length > 0)
                    str.Append(',');
                str.Append(value);
            }
            return str.ToString();
        }

        /// <summary>
        /// Relit une chaîne de SaveToString. Une chaîne vide donne Rights(Default). Ce qui n'est
        /// pas un numéro de droit est ignoré : le marqueur "*" des groupes de diffusion ne donne
        /// donc aucun droit.
        /// </summary>
        public static Rights FromString(string Text, bool Default)
        {
            if (String.IsNullOrEmpty(Text) || Text.Trim() == "")
                return new Rights(Default);
            Rights result = new Rights(false);
            foreach (string part in Text.Split(new char[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int value;
                if (Int32.TryParse(part, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value))
                    result._Rights.Add(value);
            }
            return result;
        }
    }
}
