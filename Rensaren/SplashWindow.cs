/*
 * Borderless splash window without a taskbar entry, centred on screen, showing the program title
 * and one line that names the item currently being loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace Rensaren
{
    /// <summary>
    /// Fenêtre de démarrage montrée pendant le chargement des plugins (sauf "nosplash") :
    /// PluginLoaded affiche le nom du dernier fichier chargé.
    /// </summary>
    public class SplashWindow : Form
    {
        private Label _Loaded = new Label();

        public SplashWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 120);

            Label title = new Label();
            title.Text = "Rensaren";
            title.Font = new Font(FontFamily.GenericSansSerif, 18, FontStyle.Bold);
            title.TextAlign = ContentAlignment.MiddleCenter;
            title.SetBounds(0, 16, 360, 48);

            _Loaded.TextAlign = ContentAlignment.MiddleCenter;
            _Loaded.SetBounds(0, 80, 360, 24);

            Controls.Add(title);
            Controls.Add(_Loaded);
        }

        public string PluginLoaded
        {
            set
            {
                // The property is write-only: each value replaces the text, formatted through the
                // translation pack.
                _Loaded.Text = LoadPack.StringFormat("Chargement de {0}...", value);
                // Refresh repaints the label at once instead of waiting for the message loop, so
                // the text changes even while loading keeps the UI thread busy.
                _Loaded.Refresh();
            }
        }
    }
}
