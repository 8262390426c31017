/*
 * Shows an HTML mail body in a form that holds a single browser docked to fill it. The caller
 * creates the form and then passes the markup through SetContent.
 */
using System.Windows.Forms;

namespace iCatalog.ManageWebsites
{
    /// <summary>
    /// Aperçu du corps HTML d'un mail de site Internet
    /// </summary>
    public class Apercu : ObnoTor.VForm
    {
        private WebBrowser webBrowser1;

        public Apercu()
        {
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Name = "webBrowser1";
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.webBrowser1);
            this.Name = "Apercu";
            this.Text = "Aperçu";
            this.ResumeLayout(false);
        }

        public void SetContent(string Html)
        {
            // Assigning DocumentText loads the string as a new page and replaces whatever the
            // browser showed before.
            this.webBrowser1.DocumentText = Html;
        }
    }
}
