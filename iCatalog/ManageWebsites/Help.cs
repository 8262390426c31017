/*
 * Lists the tags that can be used in site mails, in a read-only, scrollable text box that fills
 * the form. The constructor builds the layout, then asks CommandeClient.FillBalise to fill a
 * dictionary and writes one line per entry.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace iCatalog.ManageWebsites
{
    /// <summary>
    /// Aide à la saisie des mails d'un site Internet : les balises remplacées à l'envoi
    /// </summary>
    public class Help : ObnoTor.VForm
    {
        private MelnoBex.VTextBox vTextBoxBalises;

        public Help()
        {
            this.vTextBoxBalises = new MelnoBex.VTextBox();
            this.SuspendLayout();
            this.vTextBoxBalises.Dock = DockStyle.Fill;
            this.vTextBoxBalises.Multiline = true;
            this.vTextBoxBalises.ReadOnly = true;
            this.vTextBoxBalises.ScrollBars = ScrollBars.Vertical;
            this.vTextBoxBalises.Name = "vTextBoxBalises";
            this.ClientSize = new System.Drawing.Size(480, 360);
            this.Controls.Add(this.vTextBoxBalises);
            this.Name = "Help";
            this.Text = "Balises des mails";
            this.ResumeLayout(false);

            // The dictionary starts empty, so only the entries that FillBalise adds appear. If it
            // adds none, the box stays blank.
            Dictionary<string, string> Balises = new Dictionary<string, string>();
            sydaZo.GestionCdes.CommandeClient.FillBalise(null, Balises);
            List<string> Lignes = new List<string>();
            // Each entry becomes "key : value". For example, key K with value V gives the line "K
            // : V".
            foreach (KeyValuePair<string, string> Balise in Balises)
                Lignes.Add(Balise.Key + " : " + Balise.Value);
            this.vTextBoxBalises.Lines = Lignes.ToArray();
        }
    }
}
