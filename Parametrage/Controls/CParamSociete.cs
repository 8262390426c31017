/*
 * Points the inherited AvRechFile search box at the Société table and reports that an SQL
 * connection is needed.
 */
using AvTextBox;
using norroZo.Parametre;
using GestionBase;
using System.Collections.Generic;

namespace Parametrage.Controls
{
    internal class CParamSociete : CParamAvTextBox
    {
        public override bool NeedSQLConnection
        {
            get { return true; }
        }

        public CParamSociete(TemplateObjet.ParamsControl.Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base(definition, MetierParametre, ListDesControlParametre)
        { }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {

                AvRechFile.TableToUse = AvRechFile.table.Société;

                // Only an empty string sets Choix to "16384". A null or non-string ParamValue
                // becomes null under the as cast, fails the comparison and goes to
                // AffichageLibelle.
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
