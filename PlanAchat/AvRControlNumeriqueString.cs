/*
 * Exposes the numeric control's value as text: reading converts the base value with
 * Convert.ToString, and writing parses the value to a decimal, keeping the previous value if
 * conversion throws.
 */
using System;
using System.Windows.Forms;
using DalvaFen;
using AvTextBox;
using Listes;
using Templates;
using MelnoBex;
using TemplateRecord;
using Browse;

namespace PlanAchat
{
    public class AvRControlNumeriqueString : AvRControlNumerique
    {
        public override object Donnee
        {
            get
            {
                return Convert.ToString(base.Donnee);
            }
            set
            {
                try
                {
                    base.Donnee = Convert.ToDecimal(value);
                }
                catch
                {
                }
            }
        }
    }
}
