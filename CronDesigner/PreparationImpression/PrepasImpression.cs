/*
 * Lists the print preparations stored in the prepaimpression table and lets the user print them,
 * allow them to be reprinted, quarantine them or restore them. Users without the all-stores right
 * see only their own store's rows, with fewer columns and buttons, and a 30-second timer reloads
 * the list. Each button reads the selected rows first, then does its database updates and printing
 * inside a Traitment whose TraitmentProc holds the work. Printing loads each job's XML, then
 * either sends labels to the configured label-printer port or writes the job's PDF to a temp file
 * and hands it to an external PDF reader located through the registry. Status changes go through
 * the replicator, and print and reprint batches are logged with ManagePrepaImpression.Log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

using ObnoTor;
using RepClient;
using Microsoft.Win32;
using Browse;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using Parametre;
using DesignProgress;
using EditionsSpec.TravailPrepare;
using System.IO;
using LoadResources;
using MelnoBex.Templates;
using Listes;
using MelnoBex;
using DalvaFen;
using TemplateObjet;
using static ImpressionDirect.ParamIDirect;

namespace CronDesigner.PreparationImpression
{
    public class PrepasImpression : VForm
    {
        /// <summary>
        /// Grid of preparations keyed on no_prepaimpression; its SQL joins the store and label
        /// tables and adds p.quarantaine as an extra selected column.
        /// </summary>
        private Browse.Browse listeAvecBouton1;
        private MelnoBex.VButton vButtonImprimer;
        private MelnoBex.VButton vButtonReImpression;
        private Browse.BrowseColumnHeader bColNoPrepa;
        private Browse.BrowseColumnHeader bColStatut;
        private Browse.BrowseColumnHeader bColMagDest;
        private Browse.BrowseColumnHeader bColDatePrepa;
        private Browse.BrowseColumnHeader bColLibelle;
        private BrowseColumnHeader bColTypeImpression;
        private BrowseColumnHeader bColDateLastImpr;
        private BrowseColumnHeader bColNbPages;
        private BrowseColumnHeader bColNbEti;
        private VButtonTemplate vButtonClose;
        /// <summary>
        /// Enabled at start with a 30000 ms interval; each tick reloads the grid so status changes
        /// made elsewhere show up.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private VButtonTemplate vButtonDelete;
        private BrowseColumnHeader browseColTypeEti;

        /// <summary>
        /// True only for users with the all-stores right; CheckPrepasSelect skips its per-row check
        /// when this is set.
        /// </summary>
        private bool _Rights = false;

        private System.ComponentModel.IContainer components = null;

        public PrepasImpression()
        {
            InitializeComponent();
            // Store column uses the store formatter with "m" as the store table's alias; status,
            // type and number columns get custom display procedures.
            bColMagDest.ForceFormat(FormatHeaderType.Magasin, "m");
            bColTypeImpression.procStyle = ManagePrepaImpression.PTypeImpression;
            bColStatut.procStyle = ManagePrepaImpression.PStatutImpression;
            bColNoPrepa.procStyle = ProcedureFormatage.PCode;
            // Restricted users get a WHERE clause on their own store, lose the store and
            // last-print-date columns, and cannot quarantine or reopen rows for reprinting.
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Repertoire_AccesTousMagasins))
            {
                // Single quotes in the store number are doubled so it stays one SQL string
                // literal; a null store number becomes "" through the string concatenation.
                listeAvecBouton1.SqlAddWhere = string.Format("p.no_magasin = '{0}'", ("" + Parametre.CurrentUser.Params.No_Magasin).Replace("'", "''"));
                bColMagDest.Cacher();
                bColDateLastImpr.Cacher();

                vButtonDelete.Enabled = false;
                vButtonReImpression.Enabled = false;
            }
            else
                _Rights = true;

            // The print right is checked separately, so a user can see the list without being able
            // to print from it.
            if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.PrepaImpression_Impression))
            {
                vButtonImprimer.Enabled = false;
            }
        }

        /// <summary>
        /// Full reload of the grid on each timer tick; the selection shown may change under the
        /// user.
        /// </summary>
        private void refresh_Tick(object sender, EventArgs e)
        {
            listeAvecBouton1.GeneListe();
        }

        private void vButtonReImpression_Click(object sender, EventArgs e)
        {
            // Nothing happens without a valid selection.
            if (!listeAvecBouton1.SelectValide()) return;

            Dictionary<string, ParamsImpression> nos_prepa = new Dictionary<string, ParamsImpression>();
            foreach (BListViewItem ligne in listeAvecBouton1.GetMultiSelect())
            {
                // The status cell holds an object array whose first element is the raw status
                // number.
                StatutImpression statut = (StatutImpression)Convert.ToInt32(((object[])ligne.data[bColStatut.Index].donnee)[0]);
                // Only rows already marked Printed are collected; any other selected row is
                // ignored, and if none qualify nothing is sent.
                if (statut == StatutImpression.Printed)
                {
                    // The preparation number is read from the data slot just after the visible
                    // columns.
                    string noPrepa = ligne.data[listeAvecBouton1.Columns.Count].donnee.ToString();
                    int nb = int.Parse(ligne.data[bColNbPages.Index].donnee.ToString());
                    int nbPages = int.Parse(ligne.data[bColNbPages.Index].donnee.ToString());
                    // Every entry is built as a label job with empty XML, since it is used only
                    // for logging.
                    ParamsImpression paramsimpr = new ParamsImpression(noPrepa, TypeImpression.Etiquettes, "", ligne.data[bColLibelle.Index].donnee.ToString(), nb, nbPages, "", "");
                    nos_prepa.Add(noPrepa, paramsimpr);
                }
            }

            if (nos_prepa.Count > 0)
            {
                Traitment traitement = new Traitment();
                traitement.TraitmentProc += (Traitment Source, TemplateObjet.ProgressStats Stats) =>
                {
                    // One mass update sets statut to 1 on all collected keys; a non-OK answer
                    // throws before anything is logged.
                    RepMessage message = LienSGBDM.SGBDM.SendToReplicateur(Source, new InstructionUpdateMasse("prepaimpression", new Field[] { new Field("statut", 1) }, new List<string>(nos_prepa.Keys)));
                    if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                        throw new RepException(message);
                    ManagePrepaImpression.Log(Source, TypeAction.ReImpression, nos_prepa.Values);
                };
                traitement.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    // The grid is reloaded only when the update and the log both succeeded.
                    if (Error == null)
                        listeAvecBouton1.GeneListe();
                };
                traitement.BeginExecute(this);
            }
        }

        private void vButtonImprimer_Click(object sender, EventArgs e)
        {
            List<string> nos_prepa = new List<string>();
            // The selected keys are copied into a plain list here, so the background work uses a
            // fixed set and does not read the grid later.
            lock (listeAvecBouton1)
            {
                if (!listeAvecBouton1.SelectValide()) return;
                foreach (Listes.BListViewItem ligSelect in listeAvecBouton1.GetMultiSelect())
                    nos_prepa.Add(listeAvecBouton1.GetChampDeReference(ligSelect).ToString());
            }

            Traitment traitement = new Traitment();
            Dictionary<string, ParamsImpression> impressions = new Dictionary<string, ParamsImpression>();
            traitement.TraitmentProc += (Traitment Source, TemplateObjet.ProgressStats Stats) =>
            {
                // Column order matters: the reader below fetches fields by index 0 to 6 in this
                // order.
                StringBuilder instruc = new StringBuilder("SELECT no_prepaimpression, statut, typeimpression, paramsxml, libelle, nbpages, nbetiquettes ");
                instruc.AppendFormat("FROM prepaimpression WHERE no_prepaimpression IN ({0})", StringSQL.GenerationIN(nos_prepa));

                SQLDirectReader lecteur = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, instruc.ToString());
                lecteur.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        // Lets a cancel request stop the read between rows.
                        Reader.CancelCheck();
                        string noPrepa = SqlDataResult.DataReader.GetString(0);
                        StatutImpression statut = (StatutImpression)SqlDataResult.DataReader.GetInt32(1);
                        // A restricted user aborts the whole batch if any row is already Printed,
                        // which happens when someone printed it after the grid was loaded.
                        if (statut == StatutImpression.Printed && !LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Repertoire_AccesTousMagasins))
                            throw new Exception(LoadPack.Translate("La préparation vient d'être imprimée par un autre utilisateur !"));
                        int nbeti = SqlDataResult.DataReader.GetInt32(6);
                        int nbPage = SqlDataResult.DataReader.GetInt32(5);
                        TypeImpression typeI = (TypeImpression)SqlDataResult.DataReader.GetInt32(2);
                        // The total passed on is pages plus labels; for example 2 pages and 10
                        // labels give 12, with 2 kept as the page count.
                        impressions.Add(noPrepa, new ParamsImpression(noPrepa, typeI, SqlDataResult.DataReader.GetString(3), SqlDataResult.DataReader.GetString(4), nbPage + nbeti, nbPage, "", ""));
                    }
                };
                // The loop below relies on the handler above having filled impressions by the time
                // this call returns.
                lecteur.Execute(Source);

                foreach (KeyValuePair<string, ParamsImpression> item in impressions)
                {
                    // A job without stored XML cannot be printed and stops the whole batch.
                    if (item.Value.XmlParams == null)
                        throw new Exception(LoadPack.Translate("Travail d'impression introuvable !"));

                    switch (item.Value.typeImpression)
                    {
                        case TypeImpression.Etiquettes:
                            // If the normal loader returns null, an old planche-format header is
                            // refused outright; anything else is reloaded with the loader that
                            // reports the parse error.
                            TravailImpressionPreparee timp1 = TravailImpressionPreparee.LoadFromXML(item.Value.XmlParams);
                            if (timp1 == null)
                            {
                                if (item.Value.XmlParams.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?><TravailImpressionPlanche"))
                                    throw new Exception(LoadPack.Translate("Les travaux d'impression générés avec une ancienne version ne sont plus supportés par cette version de Rensaren."));
                                timp1 = TravailImpressionPreparee.LoadFromXMLWithError(item.Value.XmlParams);
                            }

                            RepMessage message;
                            // On the label-printer path the row is marked printed (statut 0 and
                            // the current date) before printing, so a printing failure leaves it
                            // marked.
                            if (OptionIDirect.EltronBon)
                            {
                                // A label-printer setup without a port is rejected before any
                                // status is written.
                                if (OptionIDirect.PortEltron.TypeDePort == Port.TypeDePort.Aucun)
                                    throw new Exception(LoadPack.Translate("Aucun port d'imprimante paramétré"));

                                message = LienSGBDM.SGBDM.SendToReplicateur(Source, new InstructionUpdate("prepaimpression", new Field[] { new Field("statut", 0), new Field("dateimpression", DateTime.Now) }, item.Key));
                                if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                                    throw new RepException(message);
                                OptionIDirect.PortEltron.PrintEtiquetteBon(Port.OptionBons.CreateFromTravailImpressionPreparee(timp1), Source);
                            }
                            else
                            {
                                // The PDF path needs the base64 PDF stored in the job; an empty
                                // one means only label printing was prepared.
                                if (timp1.b64PDF == "")
                                    throw new Exception(LoadPack.Translate("L'impression A4 n'est pas disponible pour ce travail d'impression !"));

                                bool foxitOk = false;
                                // ok comes back true only if the reader's print settings could be
                                // written; the returned path may be non-empty even when ok is
                                // false.
                                string cheminFoxit = DetectFoxitReader(ref foxitOk);
                                if (foxitOk)
                                {
                                    string nomfic = Path.GetRandomFileName();
                                    // The random name has a three-character extension, which is
                                    // swapped for pdf: "abcd1234.xyz" becomes "abcd1234.pdf".
                                    nomfic = nomfic.Remove(nomfic.Length - 3) + "pdf";
                                    Byte[] b = Convert.FromBase64String(timp1.b64PDF);
                                    string chemfich = Path.GetTempPath() + nomfic;
                                    // CreateNew throws if a file with that name already exists
                                    // rather than overwriting it.
                                    FileStream ecrireFichier = new FileStream(chemfich, FileMode.CreateNew);
                                    ecrireFichier.Write(b, 0, b.Length);
                                    ecrireFichier.Close();

                                    string argFichier = "\"" + chemfich + "\"";
                                    // Waiting for the reader to exit keeps the file in place until
                                    // the print command has finished with it.
                                    Process procFoxit = Process.Start(cheminFoxit, " /p " + argFichier + " -z 3 ");
                                    procFoxit.WaitForExit();

                                    // Deletion is retried because the file can still be locked
                                    // just after the reader exits: at most 11 attempts 200 ms
                                    // apart, after which the temp file is left behind and printing
                                    // carries on.
                                    bool supprime = false;
                                    int essais = 0;
                                    do
                                    {
                                        try
                                        {
                                            File.Delete(chemfich);
                                            supprime = true;
                                        }
                                        catch
                                        {
                                            essais++;
                                            if (essais > 10)
                                                break;
                                            Thread.Sleep(200);
                                        }
                                    } while (!supprime);

                                    // Here the status is written only after printing and cleanup,
                                    // the reverse of the label-printer order above.
                                    message = LienSGBDM.SGBDM.SendToReplicateur(Source, new InstructionUpdate("prepaimpression", new Field[] { new Field("statut", 0), new Field("dateimpression", DateTime.Now) }, item.Key));
                                    if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                                        throw new RepException(message);
                                }
                                else
                                {
                                    // No usable reader: a non-empty path means it is installed but
                                    // its settings could not be set, so the user is offered to
                                    // launch it; otherwise a download page is offered.
                                    DialogResult reponse;
                                    if (cheminFoxit != "")
                                    {
                                        reponse = MessageBox.Show(LoadPack.Translate("Vous devez mettre à jour Foxit Reader pour utiliser les impressions préparées.\n Voulez lancer le programme pour effectuer la mise à jour ? (dans Aide > Vérifier les mise à jour)"), "Foxit Reader est requis", MessageBoxButtons.OKCancel);
                                        if (reponse == DialogResult.OK)
                                            Process.Start(cheminFoxit);
                                        // Returning ends the whole TraitmentProc, so later jobs in
                                        // the batch are skipped and the log call below is not
                                        // reached, even for jobs already printed.
                                        return;
                                    }
                                    reponse = MessageBox.Show(LoadPack.Translate("Vous devez installer Foxit Reader pour utiliser les impressions préparées. Voulez le télécharger ?"), "Foxit Reader est requis", MessageBoxButtons.OKCancel);
                                    if (reponse == DialogResult.OK)
                                        Process.Start("http://www.foxitsoftware.com/pdf/reader/");
                                    return;
                                }
                            }
                            break;
                        default:
                            // Any print type other than labels stops the batch with its
                            // description in the message.
                            throw new NotSupportedException(LoadPack.StringFormat("L'impression des {0} n'est pas supportée !", EnumDescription.ReturnDescription(item.Value.typeImpression)));
                    }
                }
                // The log runs once, after every job has been printed and marked.
                ManagePrepaImpression.Log(Source, TypeAction.Impression, impressions.Values);
            };
            // No completion handler is attached, so new statuses appear on the next timer reload
            // or another action.
            traitement.BeginExecute(this);
        }

        private void vButtonDelete_Click(object sender, EventArgs e)
        {            
            // The button's template, set from the focused row in the selection handler, decides
            // between quarantining and restoring.
            if (vButtonDelete.ButtonTemplate == VButtonTemplateType.Delete)
                DeleteRestore(true);
            else
                DeleteRestore(false);
        }
        /// <summary>
        /// Builds one quarantine or restore instruction per selected row that is not already in the
        /// target state, then sends them all in a single replicator call.
        /// </summary>
        private void DeleteRestore(bool setInQuarantine)
        {
            int noPrepa;
            // Defaults to restoring; switched to quarantining when requested.
            TypeQuarantaine TypeSource = TypeQuarantaine.DeQuarantaine;

            if (setInQuarantine)
                TypeSource = TypeQuarantaine.Quarantaine;
            Instructions instsQuarantaine = new Instructions();
            // The selection is read before the confirmation so the count in the message matches
            // what will be processed.
            List<BListViewItem> select = listeAvecBouton1.GetMultiSelect();

            // Only quarantining asks for confirmation; restoring proceeds directly.
            if (setInQuarantine)
            {
                if (MessageBox.Show(LoadPack.StringFormat("Vous avez demandé à placer {0} préparation(s) d'impression en quarantaine. Souhaitez-vous continuer ?", select.Count), LoadPack.Translate("Mise en quarantaine de préparation d'impression"), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return;
                }
            }

            foreach (BListViewItem line in select)
            {
                // Despite its name, this holds the row's quarantine flag, read from the second
                // slot past the visible columns and compared to TypeQuarantaine values.
                noPrepa = Convert.ToInt32(line.data[listeAvecBouton1.Columns.Count + 1].donnee);
                // Rows already in the requested state are skipped, so a mixed selection only
                // changes the rows that need it.
                if ((setInQuarantine && noPrepa == (int)TypeQuarantaine.DeQuarantaine) || (!setInQuarantine && (noPrepa == (int)TypeQuarantaine.Quarantaine)))
                {
                    instsQuarantaine.Add(new InstructionQuarantaine("prepaimpression", Convert.ToString(listeAvecBouton1.GetChampDeReference(line)), TypeSource));
                }
            }

            Traitment traitement = new Traitment();
            traitement.TraitmentProc += (Traitment Source, TemplateObjet.ProgressStats Stats) =>
            {
                RepMessage message = LienSGBDM.SGBDM.SendToReplicateur(Source, instsQuarantaine);
                if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepException(message);
            };
            traitement.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                // Unlike the reprint handler, this reloads the grid whether or not the call
                // failed.
                listeAvecBouton1.GeneListe();
            };
            traitement.BeginExecute(this);

        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns the reader path, or "" if the executable is missing. ok becomes true only
        /// when the print settings were written.
        /// </summary>
        private string DetectFoxitReader(ref bool ok)
        {
            // Looks for the vendor key under HKLM\SOFTWARE, then under Wow6432Node; if neither
            // exists, the null key makes the next lookup throw and the outer catch resets the
            // path.
            RegistryKey LomachineHKLM = Registry.LocalMachine;
            RegistryKey softLMkey = LomachineHKLM.OpenSubKey("SOFTWARE", false);
            RegistryKey foxitLMKey = softLMkey.OpenSubKey("Foxit Software", false);
            if (foxitLMKey == null)
            {
                RegistryKey wow = softLMkey.OpenSubKey("Wow6432Node");
                foxitLMKey = wow == null ? null : wow.OpenSubKey("Foxit Software", false);
            }
            string path = "";
            try
            {
                // Any key missing along this chain throws and lands in the outer catch.
                RegistryKey foxitUpdate = foxitLMKey.OpenSubKey("Foxit Update", false);
                RegistryKey foxitKey = foxitUpdate.OpenSubKey("Foxit Reader", false);
                RegistryKey shell = foxitKey.OpenSubKey("ShellExtensions", false);
                path = shell.GetValue("SetupPath", "").ToString() + "\\";

                if (path != "")
                {
                    try
                    {
                        RegistryKey MachineCUKey = Registry.CurrentUser;
                        RegistryKey softCUKey = MachineCUKey.OpenSubKey("SOFTWARE", false);
                        RegistryKey foxitCUKey = softCUKey.OpenSubKey("Foxit Software", false);
                        // The per-user settings key is opened writable; if it is missing, the
                        // exception goes to the inner catch, which shows an error and leaves ok
                        // false while keeping the path.
                        RegistryKey foxitReader = foxitCUKey.OpenSubKey("Foxit Reader 5.0", true);
                        RegistryKey printtKey = foxitReader.OpenSubKey("printer", true);
                        // The printer subkey is created when absent so the values below can always
                        // be written.
                        if (printtKey == null)
                            printtKey = foxitReader.CreateSubKey("printer");
                        // The four layout values are written as strings, the registry kind used
                        // for them here.
                        printtKey.SetValue("ZoomMode", "0", Microsoft.Win32.RegistryValueKind.String);
                        printtKey.SetValue("LayoutScale", "1.000000", Microsoft.Win32.RegistryValueKind.String);
                        printtKey.SetValue("AutoCenter", "0", Microsoft.Win32.RegistryValueKind.String);
                        printtKey.SetValue("AutoRotate", "0", Microsoft.Win32.RegistryValueKind.String);
                        printtKey.Close();
                        foxitReader.Close();
                        ok = true;

                    }
                    catch (Exception ex)
                    {
                        // The message is not passed through LoadPack.Translate, unlike the other
                        // user messages in this form.
                        MessageBox.Show(this.FindForm(), "Impossible de définir les paramètres d'impression de Foxit Reader ! Erreur renvoyée : " + ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        RegistryKey foxityRKey = foxitLMKey.OpenSubKey("Foxit Reader", false);
                        path = foxityRKey.GetValue("InstallPath", "").ToString();
                    }
                    catch
                    {
                        path = "";
                    }

                }

            }

            catch
            {
                path = "";
            }
            // The returned path is passed to Process.Start as it is: Mono quotes it itself, and splits a quoted path at its space.
            path += "Foxit Reader.exe";
            // After a failed lookup the path is just the executable name, checked relative to the
            // working directory, so it usually ends up as "".
            if (!File.Exists(path)) path = "";
            return path;
        }
       

        /// <summary>
        /// Updates the print button, then shows Restore or Delete depending on whether the focused
        /// row is quarantined.
        /// </summary>
        private void listeAvecBouton1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listeAvecBouton1.SelectValide())
            {
                CheckPrepasSelect();
                if (Convert.ToInt32(listeAvecBouton1.Items[listeAvecBouton1.Selected].data[listeAvecBouton1.Columns.Count + 1].donnee) == (int)TypeQuarantaine.Quarantaine)
                {
                    // The template is set only when it changes, so it is not reapplied on every
                    // selection event.
                    if(vButtonDelete.ButtonTemplate != VButtonTemplateType.Restauration)
                        vButtonDelete.ButtonTemplate = VButtonTemplateType.Restauration;
                }
                else
                {
                    if(vButtonDelete.ButtonTemplate != VButtonTemplateType.Delete)
                        vButtonDelete.ButtonTemplate = VButtonTemplateType.Delete;
                }
            } 
        }
        /// <summary>
        /// Restricted users may print only when at least one row is selected and none of the
        /// selected rows has status 0, the value printing writes back.
        /// </summary>
        void CheckPrepasSelect()
        {
            // Users with all-store rights are never changed here and keep the state set in the
            // constructor.
            if (!_Rights)
            {
                if (listeAvecBouton1.SelectValide())
                {
                    List<BListViewItem> lstselect = new List<BListViewItem>(listeAvecBouton1.GetMultiSelect());
                    string statut;
                    foreach (BListViewItem select in lstselect)
                    {
                        statut = ((object[])select.data[bColStatut.Index].donnee)[0].ToString();
                        if (statut == "0")
                        {
                            vButtonImprimer.Enabled = false;

                            return;
                        }
                    }
                    vButtonImprimer.Enabled = true;
                }
                else
                    vButtonImprimer.Enabled = false;
            }
        }
        
        /// <summary>
        /// Multi-select and checkbox changes both recompute the print button, so it follows every
        /// way the selection can change.
        /// </summary>
        private void listeAvecBouton1_EvMultiSelectChange(object sender, EventArgs e)
        {
            CheckPrepasSelect();
        }

        private void listeAvecBouton1_EvMultiSelectCheckChange(object sender, EventArgs e)
        {
            CheckPrepasSelect();
        }

        /// <summary>
        /// Releases the designer container, which owns the refresh timer.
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
        /// Designer layout: the grid's SQL source, its ten columns with their SQL fields, the four
        /// buttons with their handlers, and the enabled 30000 ms refresh timer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listeAvecBouton1 = new Browse.Browse();
            this.bColNoPrepa = new Browse.BrowseColumnHeader();
            this.bColStatut = new Browse.BrowseColumnHeader();
            this.bColMagDest = new Browse.BrowseColumnHeader();
            this.bColDatePrepa = new Browse.BrowseColumnHeader();
            this.bColLibelle = new Browse.BrowseColumnHeader();
            this.bColTypeImpression = new Browse.BrowseColumnHeader();
            this.browseColTypeEti = new Browse.BrowseColumnHeader();
            this.bColDateLastImpr = new Browse.BrowseColumnHeader();
            this.bColNbPages = new Browse.BrowseColumnHeader();
            this.bColNbEti = new Browse.BrowseColumnHeader();
            this.vButtonImprimer = new MelnoBex.VButton();
            this.vButtonReImpression = new MelnoBex.VButton();
            this.vButtonClose = new MelnoBex.Templates.VButtonTemplate();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.vButtonDelete = new MelnoBex.Templates.VButtonTemplate();
            this.SuspendLayout();
            // 
            // listeAvecBouton1
            // 
            this.listeAvecBouton1.AllowDrop = true;
            this.listeAvecBouton1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listeAvecBouton1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.listeAvecBouton1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.BCreer = null;
            this.listeAvecBouton1.BLien = null;
            this.listeAvecBouton1.BModifier = null;
            this.listeAvecBouton1.BSelect = null;
            this.listeAvecBouton1.BSupprimer = null;
            this.listeAvecBouton1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeAvecBouton1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.ColorGrille = System.Drawing.Color.LightGray;
            this.listeAvecBouton1.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.listeAvecBouton1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeAvecBouton1.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.listeAvecBouton1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColNoPrepa,
            this.bColStatut,
            this.bColMagDest,
            this.bColDatePrepa,
            this.bColLibelle,
            this.bColTypeImpression,
            this.browseColTypeEti,
            this.bColDateLastImpr,
            this.bColNbPages,
            this.bColNbEti});
            this.listeAvecBouton1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.LinkedTabForms = null;
            this.listeAvecBouton1.Location = new System.Drawing.Point(12, 12);
            this.listeAvecBouton1.MultiSelect = true;
            this.listeAvecBouton1.Name = "listeAvecBouton1";
            this.listeAvecBouton1.SelectNiveauTree = 0;
            this.listeAvecBouton1.Size = new System.Drawing.Size(643, 326);
            this.listeAvecBouton1.SqlAddColSelect = "p.quarantaine";
            this.listeAvecBouton1.SqlAddTable = "prepaimpression AS p LEFT JOIN magasin AS m ON (p.no_magasin = m.no_magasin) LEFT JOIN etiquette AS eti ON (p.no_etiquette=eti.no_etiquette)";
            this.listeAvecBouton1.SqlAddWhereAvancer = "";
            this.listeAvecBouton1.SqlChampDeReference = "no_prepaimpression";
            this.listeAvecBouton1.SqlHavingFiltre = "";
            this.listeAvecBouton1.SQLLien = "";
            this.listeAvecBouton1.SupportLocalization = false;
            this.listeAvecBouton1.TabIndex = 0;
            this.listeAvecBouton1.TailleHeader = 20;
            this.listeAvecBouton1.Tailleligne = 18;
            this.listeAvecBouton1.TailleSupHeader = 20;
            this.listeAvecBouton1.Text = "listeAvecBouton1";
            this.vToolTip.SetToolTip(this.listeAvecBouton1, "");
            this.listeAvecBouton1.TreeColumn = null;
            this.listeAvecBouton1.TypeFormSaisie = "";
            this.listeAvecBouton1.EvMultiSelectChange += new System.EventHandler(this.listeAvecBouton1_EvMultiSelectChange);
            this.listeAvecBouton1.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.listeAvecBouton1_SelectedIndexChanged);
            this.listeAvecBouton1.EvMultiSelectCheckChange += new System.EventHandler(this.listeAvecBouton1_EvMultiSelectCheckChange);
            // 
            // bColNoPrepa
            // 
            this.bColNoPrepa.ChampSQL = "no_prepaimpression";
            this.bColNoPrepa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNoPrepa.ColForeColor = System.Drawing.Color.Black;
            this.bColNoPrepa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNoPrepa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNoPrepa.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bColNoPrepa.IconPackImg = null;
            this.bColNoPrepa.ListView = this.listeAvecBouton1;
            this.bColNoPrepa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNoPrepa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNoPrepa.Text = "N° préparation impression";
            this.bColNoPrepa.Width = 75;
            // 
            // bColStatut
            // 
            this.bColStatut.ChampSQL = "statut";
            this.bColStatut.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColStatut.ColForeColor = System.Drawing.Color.Black;
            this.bColStatut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColStatut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColStatut.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bColStatut.IconPackImg = null;
            this.bColStatut.ListView = this.listeAvecBouton1;
            this.bColStatut.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColStatut.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColStatut.Text = "Statut";
            this.bColStatut.Width = 75;
            // 
            // bColMagDest
            // 
            this.bColMagDest.ChampSQL = "no_magasin";
            this.bColMagDest.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagDest.ColForeColor = System.Drawing.Color.Black;
            this.bColMagDest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagDest.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMagDest.IconPackImg = null;
            this.bColMagDest.ListView = this.listeAvecBouton1;
            this.bColMagDest.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMagDest.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagDest.Text = "Magasin destinataire";
            this.bColMagDest.Width = 75;
            // 
            // bColDatePrepa
            // 
            this.bColDatePrepa.ChampSQL = "datepreparation";
            this.bColDatePrepa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDatePrepa.ColForeColor = System.Drawing.Color.Black;
            this.bColDatePrepa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDatePrepa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColDatePrepa.FormatChamp = Listes.ColumnCasing.Date;
            this.bColDatePrepa.IconPackImg = null;
            this.bColDatePrepa.ListView = this.listeAvecBouton1;
            this.bColDatePrepa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColDatePrepa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDatePrepa.Text = "Date de préparation";
            this.bColDatePrepa.Width = 75;
            // 
            // bColLibelle
            // 
            this.bColLibelle.ChampSQL = "p.libelle";
            this.bColLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.ColForeColor = System.Drawing.Color.Black;
            this.bColLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColLibelle.IconPackImg = null;
            this.bColLibelle.ListView = this.listeAvecBouton1;
            this.bColLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColLibelle.Text = "Libellé";
            this.bColLibelle.Width = 75;
            // 
            // bColTypeImpression
            // 
            this.bColTypeImpression.ChampSQL = "typeimpression";
            this.bColTypeImpression.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTypeImpression.ColForeColor = System.Drawing.Color.Black;
            this.bColTypeImpression.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTypeImpression.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColTypeImpression.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bColTypeImpression.IconPackImg = null;
            this.bColTypeImpression.ListView = this.listeAvecBouton1;
            this.bColTypeImpression.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColTypeImpression.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColTypeImpression.Text = "Type d'impression";
            this.bColTypeImpression.Width = 75;
            // 
            // browseColTypeEti
            // 
            this.browseColTypeEti.ChampSQL = "eti.libelle";
            this.browseColTypeEti.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColTypeEti.ColForeColor = System.Drawing.Color.Black;
            this.browseColTypeEti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColTypeEti.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColTypeEti.IconPackImg = null;
            this.browseColTypeEti.ListView = this.listeAvecBouton1;
            this.browseColTypeEti.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColTypeEti.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColTypeEti.Text = "Type d'étiquettes";
            // 
            // bColDateLastImpr
            // 
            this.bColDateLastImpr.ChampSQL = "dateimpression";
            this.bColDateLastImpr.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDateLastImpr.ColForeColor = System.Drawing.Color.Black;
            this.bColDateLastImpr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDateLastImpr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColDateLastImpr.FormatChamp = Listes.ColumnCasing.Date;
            this.bColDateLastImpr.IconPackImg = null;
            this.bColDateLastImpr.InfoToolTip = "Date de la dernière impression";
            this.bColDateLastImpr.ListView = this.listeAvecBouton1;
            this.bColDateLastImpr.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColDateLastImpr.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColDateLastImpr.Text = "Date d'impression";
            this.bColDateLastImpr.Width = 75;
            // 
            // bColNbPages
            // 
            this.bColNbPages.ChampSQL = "nbpages";
            this.bColNbPages.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbPages.ColForeColor = System.Drawing.Color.Black;
            this.bColNbPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbPages.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNbPages.FormatChamp = Listes.ColumnCasing.Entier;
            this.bColNbPages.IconPackImg = null;
            this.bColNbPages.ListView = this.listeAvecBouton1;
            this.bColNbPages.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNbPages.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbPages.Text = "Nombre de pages";
            this.bColNbPages.Width = 75;
            // 
            // bColNbEti
            // 
            this.bColNbEti.ChampSQL = "nbetiquettes";
            this.bColNbEti.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbEti.ColForeColor = System.Drawing.Color.Black;
            this.bColNbEti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbEti.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColNbEti.FormatChamp = Listes.ColumnCasing.Entier;
            this.bColNbEti.IconPackImg = null;
            this.bColNbEti.ListView = this.listeAvecBouton1;
            this.bColNbEti.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColNbEti.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColNbEti.Text = "Nombre d'étiquettes";
            this.bColNbEti.Width = 75;
            // 
            // vButtonImprimer
            // 
            this.vButtonImprimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonImprimer.IconSize = 32;
            this.vButtonImprimer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonImprimer.ImageFromIconPack = "imprimer";
            this.vButtonImprimer.Location = new System.Drawing.Point(499, 344);
            this.vButtonImprimer.MultiLineLabel = true;
            this.vButtonImprimer.Name = "vButtonImprimer";
            this.vButtonImprimer.Size = new System.Drawing.Size(75, 23);
            this.vButtonImprimer.TabIndex = 1;
            this.vButtonImprimer.Text = "Imprimer";
            this.vToolTip.SetToolTip(this.vButtonImprimer, "");
            this.vButtonImprimer.UseVisualStyleBackColor = true;
            this.vButtonImprimer.Click += new System.EventHandler(this.vButtonImprimer_Click);
            // 
            // vButtonReImpression
            // 
            this.vButtonReImpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonReImpression.IconSize = 32;
            this.vButtonReImpression.ImageFromIconPack = null;
            this.vButtonReImpression.Location = new System.Drawing.Point(315, 344);
            this.vButtonReImpression.MultiLineLabel = true;
            this.vButtonReImpression.Name = "vButtonReImpression";
            this.vButtonReImpression.Size = new System.Drawing.Size(178, 23);
            this.vButtonReImpression.TabIndex = 2;
            this.vButtonReImpression.Text = "Permettre la réimpression";
            this.vToolTip.SetToolTip(this.vButtonReImpression, "");
            this.vButtonReImpression.UseVisualStyleBackColor = true;
            this.vButtonReImpression.Click += new System.EventHandler(this.vButtonReImpression_Click);
            // 
            // vButtonClose
            // 
            this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonClose.IconSize = 32;
            this.vButtonClose.Image = null;
            this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonClose.ImageFromIconPack = "Fermer";
            this.vButtonClose.Location = new System.Drawing.Point(580, 344);
            this.vButtonClose.MultiLineLabel = true;
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonClose.TabIndex = 3;
            this.vButtonClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            this.vButtonClose.UseVisualStyleBackColor = true;
            this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.refresh_Tick);
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonDelete.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.vButtonDelete.IconSize = 32;
            this.vButtonDelete.Image = null;
            this.vButtonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonDelete.ImageFromIconPack = "Supprimer";
            this.vButtonDelete.Location = new System.Drawing.Point(12, 344);
            this.vButtonDelete.MultiLineLabel = true;
            this.vButtonDelete.Name = "vButtonDelete";
            this.vButtonDelete.Size = new System.Drawing.Size(83, 23);
            this.vButtonDelete.TabIndex = 4;
            this.vButtonDelete.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l'enregistrement actuellement sélectionné");
            this.vButtonDelete.UseVisualStyleBackColor = true;
            this.vButtonDelete.Click += new System.EventHandler(this.vButtonDelete_Click);
            // 
            // PrepasImpression
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(667, 379);
            this.Controls.Add(this.vButtonDelete);
            this.Controls.Add(this.vButtonClose);
            this.Controls.Add(this.vButtonReImpression);
            this.Controls.Add(this.vButtonImprimer);
            this.Controls.Add(this.listeAvecBouton1);
            this.Name = "PrepasImpression";
            this.Text = "Impressions préparées";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}
