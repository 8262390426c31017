/*
 * Links the reservation list to a record card. _No_Critmod reads the DonneeReservation stored in
 * the selected row at slot _Index and returns its critmod, or an empty string when there is no
 * valid selection.
 */
using TelleLio.Lieur;
using Listes;

namespace GestionVteBis.Reservation
{
    class GenericLieurFicheR : GenericLieurFiche
    {
        public GenericLieurFicheR(BrowseReservation Liste)
            : base(Liste)
        {
        }
        /// <summary>Retourne le No_CritMod sélectionné dans la liste</summary>
        public override string _No_Critmod
        {
            get
            {
                if (_Liste.SelectValide())
                {
                    DonneeReservation _DonneeReservation = (DonneeReservation)_Liste.Items[_Liste.Selected].data[_Index].donnee;
                    return _DonneeReservation.No_CritMod;
                }
                else
                    return "";
            }
        }
    }
}
