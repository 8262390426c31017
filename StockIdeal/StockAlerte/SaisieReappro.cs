using System;
using System.Windows.Forms;
using LoadResources;
using ObnoTor;

namespace StockIdeal.StockAlerte
{
    /// <summary>
    /// Réapprovisionnement : priorités des magasins et fournisseurs et options du réassort (Reappro) ;
    /// Enregistrer contrôle les options puis enregistre les priorités des magasins.
    /// </summary>
    public class SaisieReappro : VForm
    {
        private Reappro reappro1;
        private MelnoBex.VButton vButtonEnregistrer;

        public SaisieReappro()
        {
            Text = LoadPack.Translate("Réapprovisionnement");

            reappro1 = new Reappro();
            reappro1.Dock = DockStyle.Fill;

            vButtonEnregistrer = new MelnoBex.VButton();
            vButtonEnregistrer.Text = LoadPack.Translate("Enregistrer");
            vButtonEnregistrer.Dock = DockStyle.Bottom;
            vButtonEnregistrer.Click += delegate(object sender, EventArgs e)
            {
                if (reappro1.CheckOptions())
                    reappro1.SavePriorities();
            };

            ClientSize = new System.Drawing.Size(900, reappro1.MinimumSize.Height + vButtonEnregistrer.Height);
            Controls.Add(reappro1);
            Controls.Add(vButtonEnregistrer);
        }
    }
}
