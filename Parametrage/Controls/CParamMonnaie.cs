/*
 * Currency parameter shown through the inherited AvRechFile lookup and flagged as needing a SQL
 * connection. UpdateControl points the lookup at the Monnaie table. An empty stored value shows
 * the current culture's currency native name in lower case, and any other value goes through the
 * inherited AffichageLibelle.
 */
using System;
using System.Collections.Generic;
using MelnoBex;
using TemplateObjet.ParamsControl;
using norroZo.Parametre;
using AvTextBox;
using System.Windows.Forms;
using System.Globalization;
using LoadResources;

namespace Parametrage.Controls
{
    class CParamMonnaie : CParamAvTextBox
    {
        public CParamMonnaie(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            :base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        public override bool NeedSQLConnection
        {
            get
            {
                return true;
            }
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {
                AvRechFile.TableToUse = AvRechFile.table.Monnaie;

                // Only an exact empty string takes the default branch; a null or non-string value
                // yields null from as and goes to AffichageLibelle.
                if (ParamValue as string == "")
                {
                    //Affichage par défaut
                    RegionInfo _RegionInfo = new RegionInfo(LoadPack.CurrentCulture.LCID);

                    AvRechFile.InitText(_RegionInfo.CurrencyNativeName.ToLower());
                }
                else
                {
                    AffichageLibelle();
                }
            }
        }
    }
}
