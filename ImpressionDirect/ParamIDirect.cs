/*
 * Holds the direct-printing settings as public fields with default values. They cover the ticket,
 * facturette, cheque, cash voucher, customer display and Eltron devices, plus the Epson width and
 * font parameters. A single shared instance, OptionIDirect, is what the printing code reads;
 * FacturetteSD, for example, uses its NbLigneDebut and facturette width. ReturnLibelleArticle
 * builds the label printed for each sale line from the ImpressionArticle mode on that shared
 * instance.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

using TemplateObjet.API;
using LoadResources;

using Port;
using Parametre;
using logger;
using ImpressionDirect;
using ImpressionDirect.Class;

namespace ImpressionDirect
{
    public class ParamIDirect
    {
        #region Class Variables

        //Parametre pour l'EPSON et CitizenS
        public class TInformationEpson
        {
            /// <summary>
            /// Each paper kind has its own column counts for the two fonts.
            /// </summary>
            public TColonne LargeurTicket = new TColonne();
            public TColonne LargeurBande = new TColonne();
            public TColonne LargeurFacturette = new TColonne();

            public int CodePage = 0;
            public bool SupportAccent = false;
            public bool SupportEuro = false;
            public bool NewCut = false;
            public int SautFin = 9;
            public int LargeurPixel = 180;
            public int HauteurLigneLogo = 16;
            public int HauteurLigneNormal = 24;
            public decimal RapportImpression = 1;
            public bool SupportCodeBarre = false;

            /// <summary>
            /// Gives the number of columns per font, 30 for font A and 40 for font B by default.
            /// With 40, FacturetteSD takes its narrow customer layout, which applies below 60.
            /// </summary>
            public class TColonne
            {
                public int PoliceA = 30;
                public int PoliceB = 40;
            }
        }

        #endregion

        //Config Ticket
        public TOptionPort PortTicket = new TOptionPort();
        public TOptionPort PortBand;
        public TOptionPort PortTiroir;
        /// <summary>
        /// Selects which of the label forms ReturnLibelleArticle builds; the default is the code
        /// followed by the model code.
        /// </summary>
        public ImpressionArticle ImpressionArticle = ImpressionArticle.CodeModele;
        public bool Economique = true;
        public bool EditeLogo = true;
        public bool EditeTNomMag = true;
        public bool EditeTAdresseMag = true;
        public bool EditeTPaysMag = false;
        public bool EditeTTelFaxMag = true;
        public bool EditeTMailMag = true;
        public bool EditeTWebMag = true;
        public bool EditeTCaissier = false;
        public bool EditeTVA = false;
        public bool EditeClient = true;
        public string MessageDeFinDeTicket = "";
        public string MessageDeFinDeTicketCP_Carte = "";
        public bool EditeTicketCP_Carte = true;
        public string TitreCP_Carte = "";
        public Ticket.TypeRegroupementTicket TypeRegroupement = Ticket.TypeRegroupementTicket.Aucun;
        /// <summary>
        /// Number of line feeds FacturetteSD emits before its content.
        /// </summary>
        public int NbLigneDebut = 0;

        //parametre facturette
        public TOptionPort PortFacturette; 
        public bool EditeFNomMag = true;
        public bool EditeFAdresseMag = true;
        public bool EditeFPaysMag = false;
        public bool EditeFTelFaxMag = true;
        public bool EditeFMailMag = true;
        public bool EditeFWebMag = true;
        public bool EditeFCaissier = false;

        //parametre cheque
        public TOptionPort PortCheque; 
        public bool ChVertical = true;
        public Point ChOrdre = new Point(0, 0);
        public Point ChVille = new Point(0, 0);
        public Point ChMontant1 = new Point(0, 0);
        public Point ChMontant2 = new Point(0, 0);
        public Point ChDate = new Point(0, 0);
        public int ChRetourLigne = 0;

        //parametre bon caisse
        public Point BCMontantA = new Point(0, 0);
        public Point BCMontantB = new Point(0, 0);
        public Point BCVille1 = new Point(0, 0);
        public Point BCVille2 = new Point(0, 0);
        public Point BCClient = new Point(0, 0);
        public Point BCCodeClient = new Point(0, 0);
        public Point BCCodeBarreClient = new Point(0, 0);
        public Point BCCodeCheque = new Point(0, 0);
        public Point BCCodeBarreCheque = new Point(0, 0);
        public Point BCDateValidite = new Point(0, 0);
        public Point BCDateCreation = new Point(0, 0);
        public Point BCMagasin = new Point(0, 0);

        //parametre Afficheur Client
        public TOptionPort PortAfficheur; 
        public bool AvecPRN = true;
        /// <summary>
        /// Both display command sets start from their factory methods, Default and DefaultFin.
        /// </summary>
        public Parametrage.Controls.Afficheur.Commandes Commandes = Parametrage.Controls.Afficheur.Commandes.Default();
        public Parametrage.Controls.Afficheur.Commandes MessageFin  = Parametrage.Controls.Afficheur.Commandes.DefaultFin();

        //elton bon
        public TOptionPort PortEltron; 
        public bool EltronBon = false; 
        public bool EltronCli = false; 
        public bool EltronCarte = false; 
        public bool EltronAutoCli = false; 
        public int EltronX = 0; 
        public int EltronY = 0; 
        public int EltronX5 = 0; 
        public int EltronY5 = 0; 
        public int EltronX1 = 0; 
        public int EltronY1 = 0; 
        public int EltronX7 = 0; 
        public int EltronY7 = 0; 
        public int EltronDelay = 0; 
        public int EltronDelay5 = 0; 
        public int EltronDelay1 = 0; 
        public int EltronDelay7 = 0; 

        //elton client
        public TOptionPort PortEltronCli; 
        public int EltronXCli = 0; 
        public int EltronYCli = 0; 
        public int EltronDelayCli = 0; 
        public int EltronTypeCli = 1; 

        //elton carte
        public TOptionPort PortEltronCarte; 
        public int EltronXCarte = 0; 
        public int EltronYCarte = 0; 
        public int EltronDelayCarte = 0; 

        public string EltronBonGencod = ""; 
        public bool EltronBonActif = false;
        
        //Autre
        public TInformationEpson InformationEpson = new TInformationEpson();
        /// <summary>
        /// Created once when the type is first used and shared by every reader. Assigning a new
        /// instance changes the settings for all printing code that reads it afterwards.
        /// </summary>
        public static ParamIDirect OptionIDirect = new ParamIDirect();

        /// <summary>
        /// Builds the article label in two steps: a base text chosen by ImpressionArticle, then a
        /// size suffix for the Taille modes. An empty code or the "%nil%" marker returns the
        /// sub-family label right away.
        /// </summary>
        public static string ReturnLibelleArticle(GestionBase.ClassWrite.TDetVte DetVte)
        {
            if (DetVte.Code.Trim() == "" || DetVte.Code=="%nil%") return DetVte.Sous_Famille.Libelle.Style();

            string res = "";

            // For every mode except Ean, a sale line with no critmod (empty or "%nil%") returns
            // only the trimmed code, which also skips the size suffix. A mode matched by no case
            // leaves res empty.
            switch (ParamIDirect.OptionIDirect.ImpressionArticle)
            {
                case ImpressionArticle.CodeModele:
                case ImpressionArticle.CodeModeleTaille:
                    if (DetVte.No_Critmod == "" || DetVte.No_Critmod == "%nil%") return DetVte.Code.Trim();
                    // For code "123" and model code "ab" this gives "123 AB".
                    res = DetVte.Code.Trim() + " " + DetVte.Critmod.Modele.Code_Modele.ToUpper();
                    break;
                case ImpressionArticle.LibelleCritmod:
                case ImpressionArticle.LibelleCritmodTaille:
                    if (DetVte.No_Critmod == "" || DetVte.No_Critmod == "%nil%") return DetVte.Code.Trim();
                    res = DetVte.Code.Trim() + " " + DetVte.Critmod.Libelle.Style();
                    break;
                case ImpressionArticle.LibelleModele:
                case ImpressionArticle.LibelleModeleTaille:
                    if (DetVte.No_Critmod == "" || DetVte.No_Critmod == "%nil%") return DetVte.Code.Trim();
                    res = DetVte.Code.Trim() + " " + DetVte.Critmod.Modele.Libelle.Style();
                    break;
                case ImpressionArticle.RFS:
                case ImpressionArticle.RFSTaille:
                    if (DetVte.No_Critmod == "" || DetVte.No_Critmod == "%nil%") return DetVte.Code.Trim();
                    res = DetVte.Code.Trim() + " " + DetVte.Critmod.Modele.Sous_Famille.Libelle.Style();
                    break;
                // The Ean modes use only the trimmed code and never touch Critmod, so they work
                // without a critmod.
                case ImpressionArticle.Ean:
                case ImpressionArticle.EanTaille:
                    res = DetVte.Code.Trim();
                    break;
                case ImpressionArticle.CodeModeleCrit:
                case ImpressionArticle.CodeModeleCritTaille:
                    if (DetVte.No_Critmod == "" || DetVte.No_Critmod == "%nil%") return DetVte.Code.Trim();
                    // The model code is upper-cased and trimmed, then followed by the four level
                    // labels combined by SansChaineVide.
                    res = DetVte.Code.Trim() + " " + DetVte.Critmod.Modele.Code_Modele.ToUpper().Trim() + " " + FormatString.SansChaineVide(
                        DetVte.Critmod.Niveau1.Libelle.Style(), DetVte.Critmod.Niveau2.Libelle.Style(), DetVte.Critmod.Niveau3.Libelle.Style(), DetVte.Critmod.Niveau4.Libelle.Style()
                        );
                    break;
            }

            // The Taille variants append the upper-cased, trimmed size label after a space: "123
            // AB" with size "m" becomes "123 AB M".
            switch (ParamIDirect.OptionIDirect.ImpressionArticle)
            {
                case ImpressionArticle.LibelleModeleTaille:
                case ImpressionArticle.LibelleCritmodTaille:
                case ImpressionArticle.EanTaille:
                case ImpressionArticle.CodeModeleTaille:
                case ImpressionArticle.RFSTaille:
                case ImpressionArticle.CodeModeleCritTaille:
                    res = res.Trim() + " " + DetVte.Article.LibTaille.Libelle.ToUpper().Trim();
                    break;
            }
            // Every non-Taille mode returns the base text unchanged.
            return res;
        }
    }
}
