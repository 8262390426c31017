/*
 * Checks a typed gencod. Empty text is accepted unchanged. Otherwise the text is trimmed and its
 * leading zeros removed, so "0012345" becomes "12345"; it must then be numeric with a valid check
 * key to be stored in Donnee. A wrong key shows the expected key, computed from all but the last
 * digit. Non-numeric text is cleared.
 */
using System;
using TemplateObjet.API;
using ObnoTor;
using logger;
using Listes;

namespace TelleLio.Gencod
{
    public class SaisieGencod : Listes.EditBoxSaisie
    {
        public override bool OnValidating()
        {
            if (Text == "")
                return true;
            string t = Text.Trim().TrimStart(new char[] { '0' });
            if (Ean13.Numeric(t))
            {
                if (Ean13.VerificationKey(t))
                {
                    Donnee = t;
                    return true;
                }
                else
                {
                    // The hotspot message shows the key expected for the digits before the last
                    // one.
                    new VCtrlHotSpot(_Edit, new UEG_Error(150994960, new object[] { Ean13.CalCulKey(t.Substring(0, t.Length - 1)).ToString() }));
                }
            }
            else
            {
                _Edit.Text = "";
            }
            return false;
        }
    }
}
