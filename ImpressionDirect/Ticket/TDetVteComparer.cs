using System;
using System.Collections.Generic;
using GestionBase.ClassWrite;
using TemplateObjet.API;

namespace ImpressionDirect.Ticket
{
    /// <summary>
    /// Ordre des lignes du ticket regroupé (TicketEpson) : les lignes d'un même groupe (marque ou
    /// sous-famille, selon le regroupement) se suivent, les groupes par ordre alphabétique.
    /// </summary>
    public class TDetVteComparer : IComparer<TDetVte>
    {
        private readonly TypeRegroupementTicket _Regroupement;
        private readonly Dictionary<string, string> _NomsMarques;

        /// <summary>
        /// NomsMarques : nom de chaque marque par son numéro
        /// </summary>
        public TDetVteComparer(TypeRegroupementTicket Regroupement, Dictionary<string, string> NomsMarques)
        {
            _Regroupement = Regroupement;
            _NomsMarques = NomsMarques;
        }

        /// <summary>
        /// Libellé du groupe de la ligne, comme le ticket l'imprime
        /// </summary>
        private string Groupe(TDetVte Detail)
        {
            if (_Regroupement == TypeRegroupementTicket.Marque && !Detail.IsVteRFS)
            {
                string nom;
                return _NomsMarques != null && _NomsMarques.TryGetValue(Detail.Critmod.Modele.No_Marque, out nom) ? nom : "";
            }
            if (_Regroupement == TypeRegroupementTicket.Aucun) return "";
            return Detail.Critmod.Modele.Sous_Famille.Libelle;
        }

        public int Compare(TDetVte x, TDetVte y)
        {
            return string.Compare(FormatString.Style(Groupe(x)), FormatString.Style(Groupe(y)), StringComparison.CurrentCulture);
        }
    }
}
