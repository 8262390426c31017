/*
 * Configures the inherited AvRechFile search box to look up the Vendeur table and always shows the
 * label for the current value through AffichageLibelle. It also reports that an SQL connection is
 * needed.
 */
using AvTextBox;
using norroZo.Parametre;
using System.Collections.Generic;
using GestionBase;
namespace Parametrage.Controls
{
    internal class CParamCaissier : CParamAvTextBox
    {
        public override bool NeedSQLConnection
        {
            get { return true; }
        }

        public CParamCaissier(TemplateObjet.ParamsControl.Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base(definition, MetierParametre, ListDesControlParametre)
        { }
        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {

                AvRechFile.TableToUse = AvRechFile.table.Vendeur;

                AffichageLibelle();
            }
        }
    }
}
