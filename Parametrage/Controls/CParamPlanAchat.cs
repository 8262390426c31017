/*
 * Binds the search box to the PlanAchat table; an empty value clears the choice, and any other
 * value is looked up and shown.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;
using AvTextBox;

namespace Parametrage.Controls
{
    class CParamPlanAchat : CParamAvTextBox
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

        public CParamPlanAchat(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {
                AvRechFile.TableToUse = AvRechFile.table.PlanAchat;

                // Only an empty string clears the choice; a null value goes to the lookup.
                if (ParamValue as String == "")
                {
                    AvRechFile.Choix = "";
                }
                else
                {
                    AffichageLibelle();
                }
            }
        }
    }
}
