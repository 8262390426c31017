/*
 * Points the inherited AvRechFile search box at the Collection table and declares that an SQL
 * connection is needed.
 */
using System.Collections.Generic;
using AvTextBox;
using norroZo.Parametre;
using GestionBase;
namespace Parametrage.Controls
{
    internal class CParamCollection : CParamAvTextBox
    {
        public override bool NeedSQLConnection
        {
            get { return true; }
        }

        public CParamCollection(TemplateObjet.ParamsControl.Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {
                AvRechFile.TableToUse = AvRechFile.table.Collection;
                // ParamValue as string is null for a null or non-string value, and null does not
                // equal "", so such values take the AffichageLibelle branch. Only an empty string
                // sets Choix to "16384".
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
