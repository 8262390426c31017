/*
 * Edits the keyboard-type setting through the search text box of its base class. It points the
 * search at the TypeClaviers table and reports that a SQL connection is needed before the row is
 * built.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;
using AvTextBox;

namespace Parametrage.Controls
{
    /// <summary>
    /// Paramètre « type de clavier » (ParamType.ptKeyboard), cherché dans la table TypeClaviers.
    /// </summary>
    class CParamTypeClaviers : CParamAvTextBox
    {
        public override bool NeedSQLConnection
        {
            get
            {
                return true;
            }
        }

        public CParamTypeClaviers(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        protected override void UpdateControl(AvRechFile AvRechFile)
        {
            if (AvRechFile != null)
            {
                AvRechFile.TableToUse = AvRechFile.table.TypeClaviers;

                // The as-cast turns a null or non-string value into null, which does not equal the
                // empty string, so such values go to AffichageLibelle rather than to the default
                // choice.
                if (ParamValue as String == "")
                {
                    // Valeur vide : le choix par défaut 16384, comme les autres tables.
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
