using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;
using AvTextBox;

namespace Parametrage.Controls
{
    /// <summary>
    /// Season setting, looked up in the season table.
    /// </summary>
    class CParamSaison : CParamAvTextBox
    {
        public override bool NeedSQLConnection
        {
            get
            {
                return true;
            }
        }

        public CParamSaison(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {                
                AvRechFile.TableToUse = AvRechFile.table.Saison;
                // A null or non-string value also fails this test and falls through to the label
                // lookup.
                if (ParamValue as String == "")
                {
                    // With no season stored, the box is prefilled with the lowercased display name
                    // of the current culture's region as search text.
                    System.Globalization.RegionInfo myRI1 = new System.Globalization.RegionInfo(LoadResources.LoadPack.CurrentCulture.LCID);
                    AvRechFile.InitText(myRI1.DisplayName.ToLower());
                }
                else
                {
                    AffichageLibelle();
                }
            }
        }
    }
}
