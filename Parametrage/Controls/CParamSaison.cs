/*
 * Binds the search box to the Saison table; an empty value leaves an empty search text, and any
 * other value is looked up and shown.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;
using AvTextBox;

namespace Parametrage.Controls
{
    class CParamSaison : CParamAvTextBox
    {
        /// <summary>
        /// Reports true: this setting needs an SQL connection.
        /// </summary>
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
                // Only an empty string takes the first branch; a null value goes to the lookup.
                if (ParamValue as String == "")
                {
                    // With no season stored, the box starts with an empty search text.
                    AvRechFile.InitText("");
                }
                else
                {
                    AffichageLibelle();
                }
            }
        }
    }
}
