/*
 * Base for exporters that query the database, build an EDIFACT interchange tree from the rows and
 * write it to a file. The constructor resolves the export date and indexes the store and brand
 * arguments by their numbers. InitEDI builds or accepts the UNB header and raises EvUNB so that
 * subclasses can attach their groups. Export then runs RechercheInformation, which executes the
 * subclass Query and hands the buffered rows to the subclass Enregistrement. The file is written
 * only when _Cpt is non-zero, and _UNB must be set by InitEDI before Export runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using RepGestionSQL;
using mellaNia.TacheCron;
using System.IO;
using RepGestionBase.Replication;
using TemplateObjet;
using DalvaFen;
using FormatDate = TemplateObjet.API.FormatDate;
using mellaNia.EDI.Block;

namespace mellaNia.ExportationEDI
{
    internal abstract class ExportateurEDI
    {
        protected UNB _UNB;

        /// <summary>
        /// Item count maintained by subclasses. If it stays zero, Export creates no file and
        /// returns 0.
        /// </summary>
        protected int _Cpt = 0;
        /// <summary>
        /// Evenement sur la création du segment UNB
        /// </summary>
        protected event EventHandler EvUNB;
        protected ParamExportEdi _ParamExportEdi = null;
        /// <summary>
        /// Export date. The constructor replaces it with the parsed argument or with the local
        /// time.
        /// </summary>
        protected DateTime _Date = DateTime.UtcNow;

        protected List<string> _Magasin = new List<string>();
        protected List<string> _Marque = new List<string>();
        /// <summary>
        /// Keyed by store number. Dictionary.Add throws on a store number that appears twice in the
        /// arguments.
        /// </summary>
        protected Dictionary<string, CronArgsExportEDI.DonneParMagasin> _DMagasin = new Dictionary<string, CronArgsExportEDI.DonneParMagasin>();
        protected Dictionary<string, CronArgsExportEDI.DonneParMarque> _DMarque = new Dictionary<string, CronArgsExportEDI.DonneParMarque>();
        public ExportateurEDI(ParamExportEdi ParamExportEdi)
        {
            _ParamExportEdi = ParamExportEdi;
            // The whole string is lowercased, then the token <date> is replaced by today's short
            // date in the current culture. This rewrites the argument object itself.
            ParamExportEdi.CronArgsExportEDI.Date = ParamExportEdi.CronArgsExportEDI.Date.ToLower().Replace("<date>", DateTime.Now.ToString("d"));
            try
            {
                _Date = FormatDate.GetDate(ParamExportEdi.CronArgsExportEDI.Date);
            }
            catch
            {
                // Any parse failure falls back to the local time, whereas the field initializer
                // used UTC.
                _Date = DateTime.Now;
            }

            foreach (CronArgsExportEDI.DonneParMagasin item in _ParamExportEdi.CronArgsExportEDI.Magasins)
            {
                _Magasin.Add(item.No_Magasin);
                _DMagasin.Add(item.No_Magasin, item);
            }
            foreach (CronArgsExportEDI.DonneParMarque item in _ParamExportEdi.CronArgsExportEDI.Marques)
            {
                _Marque.Add(item.No_Marque);
                _DMarque.Add(item.No_Marque, item);
            }
        }

        /// <summary>
        /// Initialisation du docuement edi
        /// </summary>
        public virtual void InitEDI()
        {
            // Each call starts a new interchange with a new UNA service string advice.
            _UNB = new UNB(new UNA());

            _UNB.IdentifiantDeSyntaxe = "UNOA";
            _UNB.NumeroDeLaVersion = "3";

            _UNB.S002.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            // Qualifier 14 marks the sender and recipient ids as EAN codes.
            _UNB.S002.QualifiantDuCodeIdentificationEmetteur = "14";

            _UNB.S003.IdentificationDuDestinataire = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNB.S003.QualifiantDuCodeIdentificationDestinataire = "14";

            // Date and time are written with a two-digit year followed by month and day, then
            // hours and minutes on the 24-hour clock.
            _UNB.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date);
            _UNB.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);

            // The control reference is a number obtained from the replicator through CalCulNoEdi.
            _UNB.ReferenceDeControleDeLInterchange = CalCulNoEdi();
            // Raised only after the header is filled, so handlers can use its UNA and add groups
            // to it.
            if (EvUNB != null)
                EvUNB(this, EventArgs.Empty);

        }

        /// <summary>
        /// Initialisation du docuement edi
        /// </summary>
        public virtual void InitEDI(UNB UNB)
        {
            // Adopts a header built elsewhere without changing any of its fields.
            _UNB = UNB;

            if (EvUNB != null)
                EvUNB(this, EventArgs.Empty);

        }

        /// <summary>
        /// Edition d'un fichier EDI
        /// </summary>
        public int Export()
        {
            // Fills the message tree and _Cpt before anything is written.
            RechercheInformation();
            if (_Cpt != 0)
            {
                // Opens the file in ASCII and overwrites any existing file.
                StreamWriter FileWrite = new StreamWriter(_ParamExportEdi.NameFileComplet, false, System.Text.Encoding.ASCII);
                try
                {
                    // The UNA comes first, then the UNB; _Writer skips any segment that returns
                    // null.
                    _Writer(FileWrite, _UNB.UNA.WriteEDI());
                    _Writer(FileWrite, _UNB.WriteEDI());
                    foreach (UNG UNG in _UNB.UNGs)
                    {
                        // Group header and closing segments are written only when there are
                        // several groups. With a single group, its messages sit directly inside
                        // the interchange.
                        if (_UNB.UNGs.Count > 1)
                            _Writer(FileWrite, UNG.WriteEDI());
                        foreach (UNH item in UNG.UNHs)
                        {
                            _Writer(FileWrite, item.WriteEDI());
                            // Writes the message header, then its body depth-first, then the
                            // closing segment.
                            _WriterMessageEDI(FileWrite, item.WriteEDIs);
                            _Writer(FileWrite, item.FinUN());
                        }
                        if (_UNB.UNGs.Count > 1)
                            _Writer(FileWrite, UNG.FinUN());
                    }
                    _Writer(FileWrite, _UNB.FinUN());
                }
                finally
                {
                    FileWrite.Close();
                }
            }
            return _Cpt;
        }

        private void _Writer(StreamWriter File, string Ligne)
        {
            if (Ligne != null)
                File.WriteLine(Ligne);
        }

        /// <summary>
        /// Recursive: each segment is written before its nested segments, so a parent's whole
        /// subtree precedes its next sibling.
        /// </summary>
        private void _WriterMessageEDI(StreamWriter File, ListUNA<IWriteEDIs> List)
        {
            foreach (IWriteEDIs item in List)
            {
                _Writer(File, item.WriteEDI());
                _WriterMessageEDI(File, item.WriteEDIs);
            }
        }

        public virtual void RechercheInformation()
        {
            List<object[]> listDonnee = new List<Object[]>();

            SQLDirectReader SQLReader =
                new SQLDirectReader(_ParamExportEdi.SqlConnection, Query());

            // The handler copies every row into an object array in column order and calls
            // CancelCheck once per row.
            SQLReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    object[] values = new object[SqlDataResult.DataReader.FieldCount];
                    SqlDataResult.DataReader.GetValues(values);

                    listDonnee.Add(values);
                }
            };

            SQLReader.Execute(_ParamExportEdi.CronTraitment);

            // Called after Execute returns, with every row the handler collected, possibly none.
            Enregistrement(_ParamExportEdi.CronTraitment, listDonnee);
        }

        protected abstract void Enregistrement(ProgressTraitment Traitment, List<object[]> ListDonnee);

        protected abstract string Query();

        /// <summary>
        /// Sends an insert instruction for refedi to the replicator and returns the internal number
        /// it reports. Interchange, group and message references all come from here.
        /// </summary>
        protected string CalCulNoEdi()
        {
            string Resulat = "";

            //Création d'un porteur d'information
            InstructionInsert instructionInsert =
                new InstructionInsert("refedi");

            //Envoi du porteur au réplicateur avec retour dans le porteur du résultat
            NoReturns noReturn =
                _ParamExportEdi.IEReplicateur.SendToReplicateur(_ParamExportEdi.CronTraitment, instructionInsert);

            Resulat = noReturn.ReturnNo_Interne("refedi");

            return Resulat;
        }
    }
}
