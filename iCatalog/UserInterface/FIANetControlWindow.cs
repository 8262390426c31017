/*
 * Window that shows the back-office page for one customer order in an embedded browser. ShowCde
 * builds an FIAnet_SAC client from the order's website extended configuration and asks it for a
 * URL template. It fills that template with the formatted order code and points the browser at the
 * result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;
using sydaZo.GestionCdes.FIAnet;
using sydaZo.GestionCdes;
using logger;
using TemplateObjet;

namespace iCatalog.UserInterface
{
    public class FIANetControlWindow : ObnoTor.VForm
    {
        private IContainer components = null;

        public FIANetControlWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads Id, Login, Password and the Production flag from Cde.SiteInternet.ExtendedConfig,
        /// so the order must have a website with that configuration loaded.
        /// </summary>
        public void ShowCde(CommandeClient Cde)
        {
            FIAnet_SAC Fai = new FIAnet_SAC(null, Cde.SiteInternet.ExtendedConfig.FIAnet_Id,
                                            Cde.SiteInternet.ExtendedConfig.FIAnet_Login,
                                            Cde.SiteInternet.ExtendedConfig.FIAnet_Password,
                                            Cde.SiteInternet.ExtendedConfig.FIAnet_Production);

            // GetBackOfficeURL is used as a string.Format pattern, so its {0} slot receives
            // CodeCdeFormated; the Uri constructor throws if the result is not a valid absolute
            // URI.
            vWebBrowser1.Url = new Uri(string.Format(Fai.GetBackOfficeURL(), Cde.CodeCdeFormated));
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vWebBrowser1 = new MelnoBex.VWebBrowser();
            this.SuspendLayout();
            // 
            // vWebBrowser1
            // 
            this.vWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vWebBrowser1.Location = new System.Drawing.Point(0, 0);
            this.vWebBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.vWebBrowser1.Name = "vWebBrowser1";
            this.vWebBrowser1.Size = new System.Drawing.Size(615, 322);
            this.vWebBrowser1.TabIndex = 0;
            // 
            // FIANetControlWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(615, 322);
            this.Controls.Add(this.vWebBrowser1);
            this.Name = "FIANetControlWindow";
            this.Text = "Analyse de la transaction FIAnet";
            this.ResumeLayout(false);

        }
        
        #endregion

        /// <summary>
        /// Fills the whole window and is the only control on it.
        /// </summary>
        private VWebBrowser vWebBrowser1;
    }
}
