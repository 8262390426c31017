/*
 * Binds the search box to the TypeCarte table; an empty value sets the choice to the fixed code
 * 16384, and any other value is looked up and shown.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;
using AvTextBox;

namespace Parametrage.Controls
{
    class CParamTypeCarte : CParamAvTextBox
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

        public CParamTypeCarte(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {
                AvRechFile.TableToUse = AvRechFile.table.TypeCarte;

                // A null value is not equal to "" here, so it goes to the lookup branch.
                if (ParamValue as String == "")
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
