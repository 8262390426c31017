/*
 * Points the inherited AvRechFile search box at the Magasin table. An empty-string ParamValue sets
 * Choix to "16384"; any other value, including null, shows its label through AffichageLibelle.
 * NeedSQLConnection is left as inherited.
 */
using AvTextBox;
using norroZo.Parametre;
using System.Collections.Generic;
using GestionBase;

namespace Parametrage.Controls
{
    internal class CParamDepot : CParamAvTextBox
    {
        public CParamDepot(TemplateObjet.ParamsControl.Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base(definition, MetierParametre, ListDesControlParametre)
        { }


        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {
                AvRechFile.TableToUse = AvRechFile.table.Magasin;
                if ((ParamValue as string) == "")
                {
                    AvRechFile.Choix = 16384.ToString();
                }
                else
                {

                    AffichageLibelle();
                }
            }
        }

    }
}
