/*
 * Lists importer settings and exports the selected one to an XML file. The export button opens a
 * save dialog, and its FileOk starts a Traitment that carries the chosen path. The Traitment runs
 * a query for the selected record, and the reader callback parses the stored XML into an OptionImp
 * and saves it to that path.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using RepGestionSQL;
using DesignProgress;
using TemplateObjet;

namespace Referencier.Parametrages
{
    public partial class ListeReferencier : Templates.ManagingWindow
    {
        public ListeReferencier()
        {
            InitializeComponent();
        }

        private void vExport_Click(object sender, EventArgs e)
        {
            // The dialog opens only when the browse has a valid selection; it starts in the user's
            // Personal folder.
            if(browse.SelectValide()) {
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog1.ShowDialog(this);
            }
        }

        // ClasseSerializerXML avec la méthode .SaveToXmlFile
        private void readeur_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Only the first row is used; when the query returns no row, no file is written.
            if (SqlDataResult.DataReader.Read())
            {
                mellaNia.Common.OptionImp optionImp = mellaNia.Common.OptionImp.LoadFromXML(SqlDataResult.DataReader.GetString(0));
                // ContextDatas[0] is the file path passed down from saveFileDialog1_FileOk through
                // the Traitment.
                optionImp.SaveToXmlFile((string)Reader.ContextDatas[0]);
            }
        }

        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Traitment traitement = new Traitment();
            traitement.TraitmentProc+=new Traitment.TraitmentEventHandler(traitement_TraitmentProc);
            traitement.BeginExecute(this, new object[] { saveFileDialog1.FileName });
        }

        // Faire l'exportation
        void traitement_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // The selected key is read when this runs, and single quotes are doubled so that an id
            // like O'B stays inside the literal as O''B.
            SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, string.Format("SELECT donneexml, libelle FROM param_referencier WHERE no_param_referencier = '{0}'", Convert.ToString(browse.ChampDeReference).Replace("'", "''")));
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readeur_DatasTraitment);
            reader.Execute(Source, new object[] { (string)Source.ContextDatas[0] });
        }
    }
}
