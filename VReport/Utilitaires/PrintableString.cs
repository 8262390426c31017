/*
 * Holds a text together with a deleted flag. ToString returns only the text, so the flag does not
 * show when the object is printed.
 */
using System;

namespace VReport.Utilitaires
{
    public class PrintableString
    {
        public String Text;
        public bool Deleted;

        public PrintableString(String Text)
        {
            this.Text = Text;
            // New entries start as not deleted unless the two-argument constructor is used.
            Deleted = false;
        }

        public PrintableString(String Text, Boolean Deleted)
        {
            this.Text = Text;
            this.Deleted = Deleted;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
