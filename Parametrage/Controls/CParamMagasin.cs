/*
 * Lookup text-box parameter, built on CParamAvTextBox, whose NeedSQLConnection is fixed to true
 * for every instance.
 */
using System;
using System.Collections.Generic;
using MelnoBex;
using TemplateObjet.ParamsControl;
using norroZo.Parametre;
using AvTextBox;
using System.Windows.Forms;

namespace Parametrage.Controls
{
    class CParamMagasin : CParamAvTextBox
    {
        public CParamMagasin(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            :base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        /// <summary>
        /// Overrides the base flag with a constant true, so the answer never depends on the
        /// definition or the stored value.
        /// </summary>
        public override bool NeedSQLConnection
        {
            get
            {
                return true;
            }
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
