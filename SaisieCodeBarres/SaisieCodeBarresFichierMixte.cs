/*
 * Declares six ListeSaisie subclasses that differ only in the ListeSaisieType passed to
 * InitSpecific. A caller picks the entry mode (all, inventory, reception, transfer, supplier
 * return, price change) by choosing which class to instantiate.
 */
using AvControl;
using LogApplicatif;
using RepGestionSQL;
using DalvaFen;
using ObnoTor;
using RepClient;
using LienSGBDM;
using Listes;
using RepGestionBase.Replication;
using LectureCodeBarres;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace SaisieCodeBarres
{
    #region ListeSaisieAll
    /// <summary>
    /// Selects the All list type; like its siblings it adds no members beyond its constructor.
    /// </summary>
    public class ListeSaisieAll : ListeSaisie
    {
        public ListeSaisieAll()
        {
            // Called after the base constructor has run, so the list type is applied before the
            // instance reaches any caller.
            this.InitSpecific(ListeSaisie.ListeSaisieType.All);
        }
    }
    #endregion

    #region ListeSaisieInv
    public class ListeSaisieInv : ListeSaisie
    {
        public ListeSaisieInv()
        {
            this.InitSpecific(ListeSaisie.ListeSaisieType.Inventaire);
        }
    }
    #endregion

    #region ListeSaisieRecept
    public class ListeSaisieRecept : ListeSaisie
    {
        public ListeSaisieRecept()
        {
            this.InitSpecific(ListeSaisie.ListeSaisieType.Reception);
        }
    }
    #endregion

    #region ListeSaisieTrf
    public class ListeSaisieTrf : ListeSaisie
    {
        public ListeSaisieTrf()
        {
            this.InitSpecific(ListeSaisie.ListeSaisieType.Transfert);
        }
    }
    #endregion

    #region ListeSaisieRetour
    public class ListeSaisieRetour : ListeSaisie
    {
        public ListeSaisieRetour()
        {
            this.InitSpecific(ListeSaisie.ListeSaisieType.RetourFournisseur);
        }
    }
    #endregion

    #region ListeSaisieChangement
    /// <summary>
    /// Last of the six variants, selecting the price change list type through the same single
    /// InitSpecific call.
    /// </summary>
    public class ListeSaisieChangement : ListeSaisie
    {
        public ListeSaisieChangement()
        {
            this.InitSpecific(ListeSaisie.ListeSaisieType.ChangementDePrix);
        }
    }
    #endregion
}
