using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using TemplateObjet;

namespace Port.Params
{
  /// <summary>
  /// Display settings for the bar-code entry print. These defaults apply until changed: code and
  /// label shown, no criteria detail, sorted by model code.
  /// </summary>
  public class ParametrageEditionSaisieBarre : SerializableXml<ParametrageEditionSaisieBarre>
  {
    /// <summary>
    /// Cochage affichage code modèle
    /// </summary>
    public bool AfficherCodeModele = true;
    /// <summary>
    /// Cochage affichage libellé modèle
    /// </summary>
    public bool AfficherLibelleModele = true;
    /// <summary>
    /// Mode d'affichage du détail des critères
    /// </summary>
    public ModesAffichageCritere AffichageCriteres = ModesAffichageCritere.Aucun;
    /// <summary>
    /// Mode d'affichage du tri global
    /// </summary>
    public ModesTriAffichageCritere TriCriteres = ModesTriAffichageCritere.CodeModele;
  }
}
