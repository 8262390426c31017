#region Using

using System;
using System.Threading;

using LienSGBDM;
using LoadResources;
using logger;
using Port;

using DalvaFen;
using RepGestionSQL;

using GestionBase;
using GestionBase.ClassWrite;
using TemplateObjet;
using TemplateObjet.API;

#endregion

namespace ImpressionDirect.Eltron
{
    public class EltronCarteInterne : CodePos, IEditPort
    {
        #region Constructeur

        public EltronCarteInterne()
        {

            // This printer is not waited on as a display.
            AttentAfficheur = false;
        }

        #endregion

        #region IEditPort Members

        /// <summary>
        /// Impression de la carte interne
        /// </summary>
        /// <param name="Traitment">Gestionnaire d'impression</param>
        /// <param name="donnees">donnees[0] numero de la carte</param>
        public void Print(ProgressTraitment Traitment, params object[] donnees)
        {
            // Only donnees[0] is used, and it must be a string holding the card number.
            _Print(Traitment, (string)donnees[0]);
        }

        #endregion

        #region Print

        //Impression de l'etiquette
        /// <summary>
        /// Impression de l'etiquette
        /// </summary>
        /// <param name="Traitment"></param>
        /// <param name="No_CP_Carte"></param>
        private void _Print(ProgressTraitment Traitment, string No_CP_Carte)
        {
            //Si il n'y a pas de port de défini
            if (!IsPort()) throw new UEG_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            //Ouverture du port
            Open();

            try
            {
                //Lecture de la carte interne
                TCP_Carte carte = null;

                #region recuperation des info de la carte interne
                //on execute la requete
                SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions);

                //on préciser une action lors d'une lecture sur ligne dans le résultat de la requete
                reader.RawTraitement += delegate(SQLDirectReader Reader)
                 {
                     // The card is built from the reader while Execute is running. If this handler
                     // does not run, carte stays null and the test below throws.
                     carte = TCP_Carte.CreateCP_Carte(No_CP_Carte, Reader);
                 };

                //Execution
                reader.Execute(Traitment);
                #endregion

                #region Imprmer la carte interne
                //Impression de la carte lorsque il le faut
                if (carte.CP_Param.OptionCarte.ImprimeLeCode)
                {
                    _Carte(carte);
                }
                #endregion

                //Tempo de servicurité
                for (int i = 0; i < 1; i++)
                {
                    Traitment.CancelCheck();
                    Thread.Sleep(ParamIDirect.OptionIDirect.EltronDelayCarte);
                }
            }
            finally
            {
                // The port is closed even when reading the card or printing fails.
                Close();
            }
        }

        #endregion

        #region Decoupage Impression

        //Impression de la card incterne
        private void _Carte(TCP_Carte carte)
        {
            // These are printer commands written as raw text, each ending with a newline. The
            // coordinates are the configured offsets plus fixed shifts: 337 for the text lines and
            // 290 for the barcode.
            Write("N\nD15\n");
            // The card text is limited to 20 characters and placed inside double quotes.
            Write(String.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", ParamIDirect.OptionIDirect.EltronXCarte + 337
                , ParamIDirect.OptionIDirect.EltronYCarte + 155, FormatString.Max(carte.CP_Param.OptionCarte.TextCarte, 20)));
            // This second text line is always written empty, placed at the customer offsets.
            Write(String.Format("A{0},{1},2,3,1,1,N,\"{2}\"\n", ParamIDirect.OptionIDirect.EltronXCli + 337
                , ParamIDirect.OptionIDirect.EltronYCli + 130, FormatString.Max("", 20)));
            // The barcode data is left-padded with zeros to 13 digits. For example, "42" is sent
            // as 0000000000042.
            Write(String.Format("B{0},{1},2,E30,2,1,80,B,\"{2}\"\n", ParamIDirect.OptionIDirect.EltronXCli + 290
                , ParamIDirect.OptionIDirect.EltronYCli + 100, carte.CodeBarre.Code.PadLeft(13, '0')));
            // This prints one copy of the label that was just built.
            Write(String.Format("P{0}\n", 1));
        }
        #endregion
    }
}
