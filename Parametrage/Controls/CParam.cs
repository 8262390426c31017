/*
 * Defines the abstract base for a parameter editor. Each instance pairs one Param definition with
 * the MetierParametre store that holds its value and with the shared dictionary of editors.
 * GetCParam picks the concrete editor class from the definition's type, and falls back to a text
 * editor for any type it does not list. A subclass builds its WinForms control in ConstructControl
 * and keeps it in GeneratedControl, after which Enable can toggle it. Reading ParamValue asks the
 * store by the definition's name; writing it first lets ValueChanged subscribers replace the
 * value, then saves whatever they leave.
 */
#region Using Directives
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using MelnoBex;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using Parametre;
using norroZo.Parametre;

using LoadResources;


#endregion

namespace Parametrage.Controls
{
    public abstract class CParam
    {
        /// <summary>
        /// Handlers receive the new value by reference, so one of them may rewrite it before
        /// ParamValue stores it.
        /// </summary>
        public delegate void ParamValueChangedEventHandler(CParam Source, Param Param, ref object NewValue);

        /// <summary>
        /// Stays null until a subclass assigns it. While it is null, Enable reads false and ignores
        /// writes.
        /// </summary>
        protected Control GeneratedControl = null;
        /// <summary>
        /// Acts as a mask on Enable: if a subclass clears it, setting Enable to true still leaves
        /// the control disabled, because true &amp; false is false.
        /// </summary>
        protected bool _OriginalEnabledFlag = true;
        public bool Enable
        {
            get
            {
                // Reports false rather than throwing when no control has been built yet.
                if (GeneratedControl != null)
                    return GeneratedControl.Enabled;
                else return false;
            }
            set
            {
                if (GeneratedControl != null)
                    GeneratedControl.Enabled = value & _OriginalEnabledFlag;
            }
        }


        /// <summary>
        /// Supplies both the Type that GetCParam switches on and the Name used as the key for every
        /// read and write in MetierParametre.
        /// </summary>
        public readonly Param Definition = null;
        public readonly MetierParametre MetierParametre = null;
        /// <summary>
        /// Stored as the same reference the caller passed, so every editor built with one
        /// dictionary shares it rather than holding its own copy.
        /// </summary>
        public readonly Dictionary<string, CParam> ListDesControlParametre = null;

        public CParam(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
        {
            Definition = definition;
            this.MetierParametre = MetierParametre;
            this.ListDesControlParametre = ListDesControlParametre;
        }

        /// <summary>
        /// Each case passes its arguments through unchanged, except the port types. ptPort and
        /// ptPortEltron both build CParamPort and differ only in the boolean, false or true. Any
        /// type not listed reaches default and gets a CParamText, the same editor as
        /// ParamType.String. A null definition throws as soon as its Type is read.
        /// </summary>
        public static CParam GetCParam(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
        {
            switch (definition.Type)
            {
                case ParamType.Bool: return new CParamBool(definition, MetierParametre, ListDesControlParametre);
                case ParamType.String: return new CParamText(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptPassword: return new CParamPassword(definition, MetierParametre, ListDesControlParametre); 
                case ParamType.Enum: return new CParamList(definition, MetierParametre, ListDesControlParametre);
                case ParamType.Color: return new CParamAvCouleurs(definition, MetierParametre, ListDesControlParametre);
                case ParamType.Integer: return new CParamSpin(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptSpinDecimal: return new CParamSpinDecimal(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptDate: return new CParamDate(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptTime: return new CParamTime(definition, MetierParametre, ListDesControlParametre);
                case ParamType.Font: return new CParamAvFont(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptPays: return new CParamPays(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptEtiquette: return new CParamEtiquette(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptGrilleTaille: return new CParamGrilleTaille(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptMagasin: return new CParamMagasin(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptMonnaie: return new CParamMonnaie(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptCollection: return new CParamCollection(definition, MetierParametre, ListDesControlParametre); 
                case ParamType.ptDepot: return new CParamDepot(definition, MetierParametre, ListDesControlParametre); 
                case ParamType.ptSociete: return new CParamSociete(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptRepertoire: return new CParamAvRepertoire(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptMemoJour: return new CParamAvSelectDay(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptArrondi: return new CParamControlArrondi(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptMemo: return new CParamMemo(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptCaissier: return new CParamCaissier(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptMultiList: return new CParamMultiList(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptSortedMultiList: return new CParamSortedMultiList(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptTaxe: return new CParamTaxe(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptTypeCarte: return new CParamTypeCarte(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptPort: return new CParamPort(definition, MetierParametre, false, ListDesControlParametre);
                case ParamType.ptPortEltron: return new CParamPort(definition, MetierParametre, true, ListDesControlParametre);
                case ParamType.ptKeyboard: return new CParamTypeClaviers(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptTactile: return new CParamClaviersTactile(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptPoint: return new CParamPoints(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptAutoParam: return new CParamAutoParam(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptEtiquetteClient: return new CParamEtiquetteClient(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptPlanAchat: return new CParamPlanAchat(definition, MetierParametre, ListDesControlParametre); 
                case ParamType.ptAfficheur: return new CParamControlAfficheur(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptSiteInternet: return new CParamSiteInternet(definition, MetierParametre, ListDesControlParametre);
                case ParamType.ptSaison: return new CParamSaison(definition, MetierParametre, ListDesControlParametre);
                default: return new CParamText(definition, MetierParametre, ListDesControlParametre); 
            }
        }

		/// <summary>
		/// The abstract contract each subclass fulfils to build its control under pParent. TabIndex
		/// is passed by reference, so an implementation's changes carry over to the caller's
		/// counter for the next editor. The meaning of the int result and of WhereIAm is left to
		/// each subclass.
		/// </summary>
		public abstract int ConstructControl(System.Windows.Forms.Control pParent, VTooltip toolTip, ref int TabIndex, int WhereIAm, System.EventHandler myEventHandler, bool Right);

        public event ParamValueChangedEventHandler ValueChanged; 

        public object ParamValue
        {
            get
            {
                // Nothing is cached: every read goes back to MetierParametre under
                // Definition.Name.
                return MetierParametre.GetValue(Definition.Name);
            }
            set
            {
                // Order matters here: handlers run before SetValue, so any value a handler writes
                // back is the one stored. No comparison with the current value is made, so
                // handlers fire even when the value is unchanged.
                if (ValueChanged != null) ValueChanged(this, Definition, ref value);
                MetierParametre.SetValue(Definition.Name, value);
            }
        }

        /// <summary>
        /// Defaults to false, and subclasses may override it to report that they need a connection.
        /// </summary>
        public virtual bool NeedSQLConnection { get { return false; } }

        /// <summary>
        /// Write-only, and each subclass decides how to apply the object it is given.
        /// </summary>
        public abstract object SetParametre { set; }

    }

}
