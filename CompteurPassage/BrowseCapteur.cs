using System;
using System.Collections.Generic;
using Listes;
using AvTextBox;
using LoadResources;
using melnoZo;

namespace CompteurPassage
{
    /// <summary>
    /// Liste des capteurs du compteur : le numéro du capteur et son sens de passage, modifiable
    /// par une liste déroulante (TypeSaisie 1).
    /// </summary>
    public class BrowseCapteur : BrowseMem<OptionCompter.OptionCapteur>
    {
        public BrowseCapteur()
        {
            ControlSaisies.Add(new EditBoxSaisie());
            ControlSaisies.Add(new AvRControlComboBoxEnum(typeof(TSens)));
            AppelLigneParLigne += new TAppelLigneParLigne(BrowseCapteur_AppelLigneParLigne);
        }

        private void BrowseCapteur_AppelLigneParLigne(List<OptionCompter.OptionCapteur> Liste, OptionCompter.OptionCapteur DonneeDansListe, BListViewItem Ligne)
        {
            // Les capteurs sont numérotés à partir de 1 pour l'affichage, IdCapteur part de 0.
            Ligne.data[0].donnee = LoadPack.StringFormat("Capteur {0}", DonneeDansListe.IdCapteur + 1);
            Ligne.data[1].donnee = new object[] { DonneeDansListe.Sens };
        }
    }
}
