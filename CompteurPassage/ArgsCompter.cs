/*
 * Edits the settings of a scheduled passage-counter task: LoadFromString reads them from XML into
 * the controls, and SaveToString checks the controls, writes them back into the same settings
 * object and returns it as XML. LoadFromString must run first, since every other method reads
 * _CronArgsCompter. The chosen counter model sets how many sensor rows exist and whether the port
 * and sensor grid or the file and FTP panel are usable. Direction edits in the grid are written
 * straight into the sensor option objects.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Utilitaire;
using System.Windows.Forms;
using melnoZo;
using Listes;
using DalvaFen;

namespace CompteurPassage
{
    public partial class ArgsCompter : MelnoBex.VUserControl, RepGestionBase.Utilitaire.TacheCron.ICronConfControl
    {
        /// <summary>
        /// Null until LoadFromString runs; a model change before then would fail in
        /// ChargementCompter.
        /// </summary>
        private CronArgsCompter _CronArgsCompter = null;
        
        
        public ArgsCompter()
        {
            InitializeComponent();
            bColumnHeader2.procStyle = new ProcedureFormatage.PTransform(DalvaFen.ProcedureFormatage.PEnum);
        }
        
        
        #region ICronConfControl membres

        public void LoadFromString(string XML)
        {
            // When the XML cannot be read, default settings are used so the form still opens.
            _CronArgsCompter = TemplateObjet.SerializableXml<CronArgsCompter>.LoadFromXML(XML);
            if (_CronArgsCompter == null)
                _CronArgsCompter = new CronArgsCompter();

            // The grid is given the settings' sensor list; ChargementCompter resizes that list and
            // then rebuilds the grid.
            browseCapteur1.Liste = _CronArgsCompter.OptionCompter.OptionsCapteurs;
            avCompter1.ClassXML = melnoZo.GestionCompter.TypeCompters.Compters;
            controlParamPort1.SerialiseurOption = _CronArgsCompter.OptionCompter.SerialiseurOption;
            // The saved file names and folder are shown before the model is chosen, so that a new
            // task's file model fills in its default names and folder (ChargementCompter).
            vNameFiles.Text = _CronArgsCompter.OptionCompter.NameFiles;
            ftpConfigurator1.URL = _CronArgsCompter.OptionCompter.URL;
            // A saved model name that is unknown to the model table falls back to the first model.
            if (melnoZo.GestionCompter.TypeCompters.Compters.DicDonnee.ContainsKey(_CronArgsCompter.OptionCompter.Nom))
            {
                avCompter1.SelectedXML = melnoZo.GestionCompter.TypeCompters.Compters.DicDonnee[_CronArgsCompter.OptionCompter.Nom];
            }
            else
            {
                avCompter1.SelectedXML = melnoZo.GestionCompter.TypeCompters.Compters.List[0];
            }
            // Called directly so the sensor list matches the model even if the selection did not
            // change.
            ChargementCompter();
            browseCapteur1.GeneListeNonThread();
            avRechFile1.Choix = _CronArgsCompter.OptionCompter.No_Magasin;
            vNumericUpDown1.Value = _CronArgsCompter.OptionCompter.IdMachine;
            vSupFile.Checked = _CronArgsCompter.OptionCompter.DeleteServeur;
            vArchive.Checked = _CronArgsCompter.OptionCompter.Archive;
            // The path is stored with forward slashes and shown with backslashes; SaveToString
            // converts it back.
            avRepertoire1.Repertoire = _CronArgsCompter.OptionCompter.CheminArchive.Replace('/', '\\');
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            // All checks run before returning, so each invalid control gets its own marker.
            bool erreur = false;
            //**** Contrôles
            if (!avRechFile1.CheckMustExist(true))
                erreur = true;
            if (vArchive.Checked && avRepertoire1.Repertoire == "")
            {
                new ObnoTor.VCtrlHotSpot(avRepertoire1, 150994945);
                erreur = true;
            }
            else if(vArchive.Checked)
            {
                try
                {
                    // The object is only built to test the path: an invalid path throws, but the
                    // folder need not exist.
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(avRepertoire1.Repertoire);
                }
                catch
                {
                    new ObnoTor.VCtrlHotSpot(avRepertoire1, 150994999);
                    erreur = true;
                }
            }
            // An empty string tells the caller the settings were not saved; the settings object is
            // left unchanged.
            if (erreur)
                return "";
            
            _CronArgsCompter.OptionCompter.No_Magasin = avRechFile1.Choix;
            _CronArgsCompter.OptionCompter.IdMachine = vNumericUpDown1.ValueInt;
            _CronArgsCompter.OptionCompter.SerialiseurOption = controlParamPort1.SerialiseurOption;
            _CronArgsCompter.OptionCompter.Nom = avCompter1.SelectedXML.Name;
            _CronArgsCompter.OptionCompter.NbCapteur = avCompter1.SelectedXML.NbCapteur;
            _CronArgsCompter.OptionCompter.NameFiles = vNameFiles.Text;
            _CronArgsCompter.OptionCompter.URL = ftpConfigurator1.URL;
            _CronArgsCompter.OptionCompter.DeleteServeur = vSupFile.Checked;
            _CronArgsCompter.OptionCompter.Archive = vArchive.Checked;
            _CronArgsCompter.OptionCompter.CheminArchive = avRepertoire1.Repertoire.Replace('\\','/');
            return _CronArgsCompter.ToXml();
        }

        #endregion

        private void avCompter1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChargementCompter();
        }

        private void ChargementCompter()
        {
            // Rows are removed from the end so the remaining indexes stay valid: with 5 sensors
            // and a 3-sensor model, indexes 4 then 3 are removed.
            if (_CronArgsCompter.OptionCompter.OptionsCapteurs.Count > avCompter1.SelectedXML.NbCapteur)
            {
                for (Int32 i = _CronArgsCompter.OptionCompter.OptionsCapteurs.Count - 1; i >= avCompter1.SelectedXML.NbCapteur; i--)
                {
                    _CronArgsCompter.OptionCompter.OptionsCapteurs.RemoveAt(i);
                }
                browseCapteur1.GeneListeNonThread();
            }
            else if (_CronArgsCompter.OptionCompter.OptionsCapteurs.Count < avCompter1.SelectedXML.NbCapteur)
            {
                // New sensors get their position as id: with 1 sensor and a 3-sensor model, ids 1
                // and 2 are added.
                for (Int32 i = _CronArgsCompter.OptionCompter.OptionsCapteurs.Count; i < avCompter1.SelectedXML.NbCapteur; i++)
                {
                    OptionCompter.OptionCapteur o = new OptionCompter.OptionCapteur();
                    o.IdCapteur = i;
                    _CronArgsCompter.OptionCompter.OptionsCapteurs.Add(o);
                }
                browseCapteur1.GeneListeNonThread();
            }

            melnoZo.GestionCompter.InfoCompter compter = (melnoZo.GestionCompter.InfoCompter)avCompter1.SelectedItem;
            // File-based models use the file and FTP panel, so the serial port and sensor grid are
            // turned off.
            if (compter.TypeFile)
            {
                browseCapteur1.Enabled = false;
                controlParamPort1.Enabled = false;
                vPanel1.Enabled = true;
                // Model defaults are filled in only when no file names were saved.
                if (_CronArgsCompter.OptionCompter.NameFiles == "")
                {
                    vNameFiles.Text = compter.TypeFichierDefaut;
                    ftpConfigurator1.URL.Path = compter.CheminDefaut;
                    // The URL is assigned back to itself so its setter runs with the changed path.
                    ftpConfigurator1.URL = ftpConfigurator1.URL;
                }
            }
            else
            {
                browseCapteur1.Enabled = true;
                controlParamPort1.Enabled = true;
                vPanel1.Enabled = false;
            }
                
        }



        private void browseCapteur1_ValideChampSaisie(object sender, EventArgsEdit e)
        {
            // The cell just past the last visible column holds the sensor option object for the
            // row.
            OptionCompter.OptionCapteur o = (OptionCompter.OptionCapteur)browseCapteur1.Items[e.Ligne].data[browseCapteur1.Columns.Count].donnee;
            o.Sens = (TSens)(((Object[])e.ControlSaisie.Donnee)[0]);
        }

        private void vArchive_CheckedChanged(object sender, EventArgs e)
        {
            // The archive folder can be edited only while archiving is checked.
            avRepertoire1.Enabled = vArchive.Checked;
        }
    }
}
