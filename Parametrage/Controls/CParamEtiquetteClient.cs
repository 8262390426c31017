/*
 * Binds the search box to the EtiquetteClient table and looks up a non-empty stored value; an
 * empty value leaves the box as it is.
 */
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;
using AvTextBox;

namespace Parametrage.Controls
{
    class CParamEtiquetteClient : CParamAvTextBox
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

        public CParamEtiquetteClient(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {
                AvRechFile.TableToUse = AvRechFile.table.EtiquetteClient;

                // A non-string value makes this cast throw; null passes on to the lookup.
                if ((string)ParamValue != "")
                {
                    AffichageLibelle();
                }
            }
        }
    }
}
