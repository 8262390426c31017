/*
 * Loads an import configuration (OptionImp) from an XML file and stores its XML in the
 * param_referencier row named by _No_Param_Referencier. The whole file is handled at once, so
 * Importer replaces the line-based flow and Import does nothing. Importer resets the error state,
 * prepares the log and runs Init. In non-graphical mode it also skips files already processed. It
 * then deserializes the file and calls Fin, and in non-graphical mode writes when there were no
 * errors. Fin instead writes directly in graphical mode.
 */
#region Using
using System;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using LoadResources;
using logger;
using DalvaFen;
using mellaNia.Common;
using IOLicence;
using mellaNia.Utilitaire;
using DalvaFen.Constantes;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;

#endregion

namespace mellaNia.Importateur
{
	public class IReferencier: Extracteur
	{
        string _TitreTraitement = LoadPack.Translate("Importation du référencier");
        string _ActionTraitement = LoadPack.Translate("Traitement du référencier");

        public IReferencier(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", false, "")
        {
        }

        #region implementation abstract

        public override void Importer(string FileName, ProgressTraitment Source)
        {
            // The lock keeps two imports on the same instance from sharing _CptError,
            // _ToBeContinue and _OptionImp at once.
            lock (this)
            {
                _CptError = 0;
                _ToBeContinue = true;
                _FileName = FileName;
                // A new log is opened in graphical mode or when none exists; in non-graphical mode
                // an existing writer is reused.
                if (_IExtracteur.Graphique || _IExtracteur.LogWriter == null)
                    _IExtracteur.LogWriter = new LogWriter(LoadPack.StringFormat("Importation : {0}", EnumDescription.ReturnDescription(TypeImport)), TypeLogApplicatif.Importation);
                Init(Source);

                if (!_IExtracteur.Graphique)
                {
                    // A file ControleDuFichier reports as already processed is announced and
                    // skipped; this return comes before the try, so WriteLog is not called.
                    if (ControleDuFichier(Source, FileName))
                    {
                        MessageErr(LoadPack.StringFormat("Le fichier \"{0}\" a déjà été traité. Il est donc ignoré", new FileInfo(FileName).Name.ToUpper()));
                        return;
                    }
                    _IExtracteur.Message(LoadPack.StringFormat("Traitement du fichier \"{0}\"", new FileInfo(FileName).Name.ToUpper()));
                }

                try
                {
                    //Chargement de l'reférencier
                    _OptionImp = SerializableXml<OptionImp>.LoadFromXmlFileWithError(FileName);
                    // A file that fails to deserialize counts as one error, which makes Fin clear
                    // _ToBeContinue so nothing is written.
                    if (_OptionImp == null)
                    {
                        IExtracteur.Message(LoadPack.Translate("Le fichier n'est pas au bon format Xml"));
                        _CptError++;
                    }
                    Fin(Source);
                    if (!_IExtracteur.Graphique)
                    {
                        if (_ToBeContinue)
                            Enregistrement(Source);
                        else
                            IExtracteur.Message(LoadPack.Translate("Il y a eu des erreurs rien ne sera importer"));
                    }
                    IExtracteur.Message(LoadPack.Translate("Traitement terminé"));
                }
                catch (Exception Ex)
                {
                    WriteException(Ex);
                    Source.ContextReturnData = Ex;
                }
                finally
                {
                    IExtracteur.WriteLog(Source);
                }
            }
        }

        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(_TitreTraitement, LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();
            IExtracteur.Message(_ActionTraitement);
        }

        protected override void Fin(ProgressTraitment Source)
        {
            if (CptError != 0)
            {
                _ToBeContinue = false;
            }
            else
            {
                if (_IExtracteur.Graphique) Enregistrement(Source);
            }
        }

        /// <summary>
        /// Méthode d'enregistrement de l'objet.
        /// </summary>
        /// <param name="Source">Élément lance le traitement (Progression).</param>
        /// <overrides>
        /// <see cref="mellaNia.Utilitaire.Extracteur.Enregistrement(ProgressTraitment)"/>
        /// </overrides>
        public override void Enregistrement(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(_TitreTraitement, LoadPack.Translate("Ecriture dans la base"), true));
            // A single unit of progress, since the whole configuration is one update.
            Source.Stats.ChangeToStep(0, 1);
            Source.Stats.Invalidate();

            // With no configuration loaded nothing is sent.
            if (_OptionImp != null)
            {
                Instruction Upd = new InstructionUpdate("param_referencier",
                                        new Field[]
                                            {
                                                new Field("donneexml", _OptionImp.ToXml())
                                                
                                            },
                                        _No_Param_Referencier);
                NoReturns NoRet = _IExtracteur.SendToReplicateur(Source, Upd);
            }
        }
        #endregion

        public override TImp TypeImport { get { return TImp.Referencier; } }


        /// <summary>
        /// Deliberately empty: the configuration is read as one XML document in Importer, not line
        /// by line.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
        }
    }
}
