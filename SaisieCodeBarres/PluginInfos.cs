/*
 * Registers the barcode-entry plugin with the host. GetName returns its fixed identifier, and
 * GetEntries builds six form entries, each pairing a translated menu path with the form type to
 * open and the rights attached to it. Each path is built from separately translated segments
 * joined by "|". The stock folder is the common root of the first five entries, and the last entry
 * sits under utilities instead.
 */
using System.Windows.Forms;
using PlugIns;
using IOLicence;
using LoadResources;
using ObnoTor;

namespace SaisieCodeBarres
{
    public class PluginInfos : Plugin
    {
        /// <summary>
        /// Returned as a literal and not passed through LoadPack.Translate, unlike every entry
        /// label.
        /// </summary>
        protected override string GetName()
        {
            return "SaisieCodeBarres";
        }
        protected override PluginEntry[] GetEntries()
        {
            // Each segment is translated on its own and then joined, so the "|" separators never
            // go through translation; the trailing "|" lets a label be appended directly.
            string sFolder = LoadPack.Translate("&Stock") + "|";
            string sFolder2 = sFolder + LoadPack.Translate("&Commandes") + "|";
            string sFolder3 = sFolder + LoadPack.Translate("&Livraisons && Ajustements") + "|";
            string sFolder4 = sFolder + LoadPack.Translate("&Transferts") + "|";
            // The first entry sits directly under the stock folder and carries all five barcode
            // rights. Entries two to four use the sFolder3 path and entry five uses sFolder4, each
            // with only the right for its own form. The last entry, unlike the others, has a
            // non-empty first argument, opens Communication.ReceptionDonnee and carries the
            // inventory right.
            PluginEntry[] Entries = new PluginEntry[] { 
                new VFormPluginEntry("",
                                    sFolder+LoadPack.Translate("Saisie par codes barres"),
                                    "",
                                    typeof(ListeSaisieAll),
                                    new CSTRights[]{CSTRights.SaisieParCodeBarre_Reception,
                                                    CSTRights.SaisieParCodeBarre_RetourFournisseur,
                                                    CSTRights.SaisieParCodeBarre_ChangementPrix,
                                                    CSTRights.SaisieParCodeBarre_Transfert,
                                                    CSTRights.SaisieParCodeBarre_Inventaire }),
                new VFormPluginEntry("",
                                    sFolder3 + LoadPack.Translate("Saisie par code barres"),
                                    "",
                                    typeof(ListeSaisieRecept),
                                    new CSTRights[]{ CSTRights.SaisieParCodeBarre_Reception }),
                new VFormPluginEntry("",
                                    sFolder3 + LoadPack.Translate("Saisie des retours par code barres"),
                                    "",
                                    typeof(ListeSaisieRetour),
                                    new CSTRights[]{ CSTRights.SaisieParCodeBarre_RetourFournisseur }),
                new VFormPluginEntry("",
                                    sFolder3+LoadPack.Translate("Saisie des changements de prix par code barres"),
                                    "",
                                    typeof(ListeSaisieChangement),
                                    new CSTRights[]{ CSTRights.SaisieParCodeBarre_ChangementPrix }),
                new VFormPluginEntry("",
                                    sFolder4+LoadPack.Translate("Saisie par code barres"),
                                    "",
                                    typeof(ListeSaisieTrf),
                                    new CSTRights[]{ CSTRights.SaisieParCodeBarre_Transfert }),
                new VFormPluginEntry(LoadPack.Translate("&Utilitaires") + "|" +
                                    LoadPack.Translate("&Pocket PC") + "|" +
                                    LoadPack.Translate("&Communication"),
                                    LoadPack.Translate("&Utilitaires") + "|" +
                                    LoadPack.Translate("Portable d'in&ventaire"),
                                    "",
                                    typeof(Communication.ReceptionDonnee),
                                    new CSTRights[]{ CSTRights.SaisieParCodeBarre_Inventaire })
            };
            // A new array, with labels translated again, is built on every call.
            return Entries;
        }
    }
}
