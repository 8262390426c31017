using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TechUtils.Utilitaires
{
    /// <summary>
    /// Fenêtre qui lance les utilitaires (IUtilitaires.InitAndRun) : journal des étapes, barre
    /// de progression, connexions à la base du service.
    /// </summary>
    public class MainForm : Form
    {
        private readonly ListBox _Journal = new ListBox();
        private readonly ProgressBar _Progression = new ProgressBar();

        public MainForm()
        {
            Text = "Utilitaires";
            Size = new Size(640, 480);
            _Journal.Dock = DockStyle.Fill;
            _Journal.IntegralHeight = false;
            _Progression.Dock = DockStyle.Bottom;
            Controls.Add(_Journal);
            Controls.Add(_Progression);
        }

        /// <summary>
        /// Ajoute une ligne au journal (appelable depuis le traitement de l'utilitaire).
        /// </summary>
        public void DoLog(string Txt, IUtilitaires.LogType Type)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, IUtilitaires.LogType>(DoLog), Txt, Type);
                return;
            }
            switch (Type)
            {
                case IUtilitaires.LogType.Titre:
                    _Journal.Items.Add(Txt.ToUpper());
                    break;
                case IUtilitaires.LogType.Step:
                    _Journal.Items.Add("- " + Txt);
                    break;
                default:
                    _Journal.Items.Add("    " + Txt);
                    break;
            }
            _Journal.TopIndex = _Journal.Items.Count - 1;
        }

        /// <summary>
        /// Avancement de l'utilitaire en pourcentage.
        /// </summary>
        public void DoProgress(int Pourcentage)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(DoProgress), Pourcentage);
                return;
            }
            _Progression.Value = Math.Max(0, Math.Min(100, Pourcentage));
        }

        /// <summary>
        /// Fin de l'utilitaire (terminé, en erreur ou annulé).
        /// </summary>
        public void DoEnd()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DoEnd));
                return;
            }
            _Progression.Value = 0;
        }

        /// <summary>
        /// Connexion ouverte à la base du service ; en mode root, sous le compte
        /// d'administration de PostgreSQL (postgres) au lieu du compte du service.
        /// </summary>
        public IDbConnection SqlConnexion(NetworkLayer.Utilitaires.VNWURL Url, bool UseRootMode)
        {
            NetworkLayer.Utilitaires.VNWURL ConnexionUrl = Url;
            if (UseRootMode)
            {
                ConnexionUrl = NetworkLayer.Utilitaires.VNWURL.FromString(Url.ToString());
                ConnexionUrl.User = "postgres";
            }
            IDbConnection Connexion = DalvaFen.StringSQL.CreateConnection(ConnexionUrl);
            Connexion.Open();
            return Connexion;
        }

        public void SqlDeconnexion(IDbConnection Connexion)
        {
            if (Connexion != null)
                Connexion.Close();
        }
    }
}
