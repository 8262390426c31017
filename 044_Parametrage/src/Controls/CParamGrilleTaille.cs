using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;
using AvTextBox;

namespace Parametrage.Controls
{
    /// <summary>
    /// Size grid setting, looked up in the size grid table.
    /// </summary>
    class CParamGrilleTaille : CParamAvTextBox
    {
        public override bool NeedSQLConnection
        {
            get
            {
                return true;
            }
        }

        public CParamGrilleTaille(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {
                AvRechFile.TableToUse = AvRechFile.table.Grille_tailles;
                if (ParamValue as String == "")
                {
                    // With no grid stored, the box is prefilled with the lowercased display name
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
