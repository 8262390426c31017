/*
 * Displays the HTTP page served at the host and port in LienSGBDM.SGBDM.Replicateur, reloading it
 * while the form is open. The constructor sets the URL, and Load forces an immediate refresh and
 * starts vTimer1, which ticks every 30000 ms, or 30 s. FormClosed stops the timer again.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using Listes;

namespace Rensaren.Utilitaires
{
	public partial class WhoisBox : ObnoTor.VForm
    {
        private BColumnHeader bColumnHeader1;
        private BColumnHeader bColumnHeader2;
        private BColumnHeader bColumnHeader3;
        private BColumnHeader bColumnHeader4;
        private BColumnHeader bColumnHeader5;
        private BColumnHeader bColumnHeader6;
        private MelnoBex.VTimer vTimer1;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplate1;
        private BColumnHeader bColumnHeader7;

		public WhoisBox()
		{
            InitializeComponent();

            if (LienSGBDM.SGBDM.Replicateur.Host.Contains(":")) {//C'est une adresse IPv6, les crochets en http sont nécessaires
                this.vWebBrowser1.Url = new Uri("http://[" + LienSGBDM.SGBDM.Replicateur.Host + "]:" + LienSGBDM.SGBDM.Replicateur.Port + "/");
            } else {
                this.vWebBrowser1.Url = new Uri("http://" + LienSGBDM.SGBDM.Replicateur.Host + ":" + LienSGBDM.SGBDM.Replicateur.Port + "/");
            }
		}

        private void UpdateDatas() {
            // Completely makes each timer tick fetch the page again rather than reuse a cached
            // copy.
            this.vWebBrowser1.Refresh(WebBrowserRefreshOption.Completely);
        }

        private void WhoisBox_Load(object sender, EventArgs e) {
            UpdateDatas();
            this.vTimer1.Enabled = true;
        }

        private void vTimer1_Tick(object sender, EventArgs e) {
            UpdateDatas();
        }

        private void WhoisBox_FormClosed(object sender, FormClosedEventArgs e) {
            // Stopping the timer here keeps Tick from refreshing the browser of a form that has
            // already closed.
            this.vTimer1.Enabled = false;
        }


        private void vButtonTemplate1_Click(object sender, EventArgs e) {
            this.Close();
        }

	}
}
