using System.Drawing;
using System.Windows.Forms;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>A Browse (008) read from the local database and drawn under Xvfb.</summary>
    [Collection("Fenêtres")]
    public class BrowseTests
    {
        /// <summary>First and last screen row, on the column x, of the pixels of colour c (-1 if none).</summary>
        static int[] Bande(Bitmap Image, Point Origine, int x, Color c)
        {
            int debut = -1, fin = -1;
            for (int y = 0; y < Image.Height; y++)
                if (Image.GetPixel(x, y).ToArgb() == c.ToArgb())
                {
                    if (debut < 0) debut = y;
                    fin = y;
                }
            return new[] { debut < 0 ? -1 : debut + Origine.Y, fin < 0 ? -1 : fin + Origine.Y };
        }

        [Fact]
        public void RowsAreDrawnWholeBelowTheColumnHeader()
        {
            SGBDM.ListeConnexions.DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren");
            Filters.FilterComponent.ReconstructBuildinCategories();
            FenetresDeTest.Run(() =>
            {
                ObnoTor.VForm Principale = new ObnoTor.VForm();
                ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                Principale.Show();
                using (Form Fenetre = new Form { ClientSize = new Size(400, 240), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) })
                {
                    Browse.Browse Liste = new Browse.Browse { Dock = DockStyle.Fill, UneLigneSur_2 = true, ActiveSelection = false };
                    // One colour per row, to find each row where it is drawn
                    Liste.BackColor_ligne1 = Color.Red;
                    Liste.BackColor_ligne2 = Color.Lime;
                    Browse.BrowseColumnHeader Nom = new Browse.BrowseColumnHeader { Text = "Nom", ChampSQL = "v.l", Width = 150 };
                    Liste.Columns.Add(Nom);
                    Liste.SqlAddTable = "(VALUES (1, 'a'), (2, 'b')) AS v(n, l)";
                    Liste.SqlChampDeReference = "v.n";
                    Liste.SqlAddOrder = "v.n";
                    Fenetre.Controls.Add(Liste);
                    Fenetre.Show();
                    Liste.GeneListeNonThread();
                    FenetresDeTest.Pump(1000);
                    Assert.Equal(2, Liste.Items.Count);

                    Control Corps = Liste.Controls.Find("bPanel", true)[0];
                    Rectangle Zone = Corps.RectangleToScreen(Corps.ClientRectangle);
                    int BasEntete = Nom.Control.PointToScreen(new Point(0, Nom.Control.Height)).Y;
                    int[] Premiere, Seconde;
                    using (Bitmap Image = new Bitmap(1, Zone.Height))
                    {
                        // A column of pixels inside the first column, right of its text
                        int x = Nom.Control.PointToScreen(new Point(Nom.Control.Width - 10, 0)).X;
                        using (Graphics g = Graphics.FromImage(Image))
                            g.CopyFromScreen(new Point(x, Zone.Top), Point.Empty, Image.Size);
                        Premiere = Bande(Image, Zone.Location, 0, Color.Red);
                        Seconde = Bande(Image, Zone.Location, 0, Color.Lime);
                    }

                    Assert.True(Premiere[0] >= BasEntete, "first row top " + Premiere[0] + ", header bottom " + BasEntete);
                    int Hauteur = Premiere[1] - Premiere[0] + 1;
                    Assert.True(Hauteur >= Nom.Control.Font.Height, "first row drawn " + Hauteur + " px high");
                    // The second row follows, as high, still inside the list's body
                    Assert.InRange(Seconde[0], Premiere[1] + 1, Premiere[1] + 2);
                    Assert.Equal(Hauteur, Seconde[1] - Seconde[0] + 1);
                    Assert.True(Seconde[1] < Zone.Bottom);
                }
            });
        }
    }
}
