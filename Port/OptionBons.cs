/*
 * Carries the options for a label print job and builds them either from a prepared print job or
 * from a sheet configuration. Each factory fills only its own fields and leaves the rest at their
 * defaults, such as TypeBon Standard and empty strings.
 */
using EditionsSpec;
using EditionsSpec.Etiquettes;
using DalvaFen;
using System;
using System.Collections.Generic;

namespace Port
{
  public class OptionBons
  {
    public Int32 Qte = 0;
    public List<String> Ligne = null;
    public List<InfoEtiquetteEltron> EtiquetteDataLoaded = null;
    public TypeBon TypeBon = TypeBon.Standard;
    public String No_Etiquette = "";
    public Boolean Intercalaire = false;
    public SortEtiquettesStock[] SortEtiquettesStock;
    public String NoFiltreMarque = "";
    public String XmlFilter = "";

    public static OptionBons CreateFromTravailImpressionPreparee(EditionsSpec.TravailPrepare.TravailImpressionPreparee Travail)
    {
      OptionBons option = new OptionBons();
      option.EtiquetteDataLoaded = Travail.EltronData;
      option.TypeBon = Travail.TypeBon;
      return option;
    }

    public static OptionBons CreateFromConfigurationPlanche(ConfigurationPlanche Planche)
    {
      OptionBons option = new OptionBons();
      option.SortEtiquettesStock = Planche.SortingStock;
      option.TypeBon = Planche.TypeBon;
      option.XmlFilter = Planche.XMLFilter;
      // Tests one bit of the CalculOptions flags. If CalculOptions holds IntercalaireCommande
      // together with other flags, the masked value still equals IntercalaireCommande, so
      // Intercalaire becomes true.
      option.Intercalaire = (Planche.CalculOptions & PlancheEtiquettesOptions.IntercalaireCommande) == PlancheEtiquettesOptions.IntercalaireCommande ? true : false;
      return option;
    }
  }
}
