/*
 * Country parameter shown through the inherited AvRechFile lookup and flagged as needing a SQL
 * connection. UpdateControl points the lookup at the Pays table. An empty stored value shows the
 * display name of the current culture's region in lower case, and any other value goes through the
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
    class CParamPays : CParamAvTextBox
    {
        public CParamPays(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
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
                AvRechFile.TableToUse = AvRechFile.table.Pays;

                // Only an exact empty string shows the default; null or non-string values go to
                // AffichageLibelle.
                if (ParamValue as string == "")
                {
                    //Affichage par défaut
                    RegionInfo _RegionInfo = new RegionInfo(LoadPack.CurrentCulture.LCID);

                    AvRechFile.InitText(_RegionInfo.DisplayName.ToLower());
                }
                else
                {
                    AffichageLibelle();
                }
            }
        }
    }
}
