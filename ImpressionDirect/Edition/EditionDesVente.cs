#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using ImpressionDirect.Ticket;
using LienSGBDM;
using LoadResources;
using logger;
using Port;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
#endregion

namespace ImpressionDirect.Edition
{
    public class EditionDesVente : CodePos, IEditPort
    {
        #region Constructeurs

        #endregion

        #region IEditPort Members

        /// <summary>
        ///     Impression
        /// </summary>
        /// <param name="Traitment">Gestionnaire d'impression</param>
        /// <param name="donnees">donnees[0]DateTime, donnees[1]DateTime, donnee[2]List[string] magasins, donnees[3]bool toutes les caisses</param>
        public void Print(ProgressTraitment Traitment, params object[] donnees)
        {
            // The donnees slots are read out of order: [2] is the store list, [3] the all-tills
            // flag, [4] and [5] the till range, [6] the label switch, [7] to [9] the hour filter,
            // [10] to [12] the code range. A missing slot or a boxed value of another type throws
            // before the port is opened.
            _Print((DateTime) donnees[0], (DateTime) donnees[1], (bool) donnees[3],
                (int) donnees[4], (int) donnees[5], (List<string>) donnees[2], (bool) donnees[6],
                (bool) donnees[7], (DateTime) donnees[8], (DateTime) donnees[9], (bool) donnees[10], (long) donnees[11], (long) donnees[12]);
        }

        #endregion

        public void _Print(DateTime DateDeb, DateTime DateFin, bool AllCaisse, int CaisseDeb, int CaisseFin, List<string> Mags, bool EditLibelle, bool FiltreH, DateTime HeureDeb, DateTime HeureFin, Boolean FiltreD, long CodeDeb, long CodeFin)
        {
            //Si il n'y a pas de port de défini
            if (!IsPort()) throw new UEG_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            //Ouverture du port
            Open();
            try
            {
                #region récupération des magasins

                //les magasins de la liste
                SQLDirectReader readermagasin = new SQLDirectReader(SGBDM.ListeConnexions, string.Format("SELECT ma.code_magasin, ma.nom, ma.ville, ma.t_nomsociete FROM magasin AS ma " +
                                                                                                         " WHERE ma.no_magasin IN({0})",
                    StringSQL.GenerationIN(Mags)));
                readermagasin.DatasTraitment += readermagasin_DatasTraitment;
                readermagasin.Execute(Source);

                // This is filled by readermagasin_DatasTraitment during Execute, which stores a
                // one-element object array. The cast fails if that handler did not run.
                Dictionary<string, string> libelles = (Dictionary<string, string>)readermagasin.ContextReturnDatas[0];

                #endregion

                #region chargement des articles

                //Requete
                StringBuilder requete = new StringBuilder();
                requete.Append("SELECT ");
                requete.Append("m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, COALESCE(lt.libelle, ''), f.nom, m.libelle, c.libelle, SUM(d.qt_vte), ");
                // Stock is summed per criterion and size across the selected stores, not only for
                // the rows that were sold, so an unsold store still adds its stock.
                requete.AppendFormat("(SElECT SUM(a1.stock) FROM article AS a1 WHERE a1.no_critmod = a.no_critmod AND a1.no_magasin IN({0}) AND a1.no_libtaille = a.no_libtaille), ", StringSQL.GenerationIN(Mags));
                // Column 11 counts only units whose full price (qt_vte * pv) exceeds the amount
                // charged (pvt), which makes them the discounted sales. Column 12 is the size
                // order and column 13 the highest linked code, with empty text when there is none.
                requete.Append("SUM(CASE WHEN ABS(d.qt_vte * d.pv) > ABS(d.pvt) THEN d.qt_vte ELSE 0 END), COALESCE(lt.ordre, 0), COALESCE((SELECT MAX(co.code) FROM critcode AS cc LEFT JOIN code AS co ON(co.no_code = cc.no_code) WHERE cc.no_critmod = a.no_critmod AND a.no_libtaille = cc.no_libtaille),  '')");

                requete.Append("FROM detvte AS d ");
                requete.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
                requete.Append("LEFT JOIN entvte AS e ON(l.no_entvte = e.no_entvte) ");
                requete.Append("LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod) ");
                requete.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                requete.Append("LEFT JOIN marque AS f ON(m.no_marque = f.no_marque) ");
                requete.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                requete.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) ");
                requete.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) ");
                requete.Append("LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
                requete.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) ");
                requete.Append("LEFT JOIN niveau4 AS n4 ON(c.no_niveau4 = n4.no_niveau4) ");
                requete.Append("WHERE d.code IS not null AND d.no_critmod IS not null ");

                requete.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(DateDeb), StringSQL.FormatSQLDate(DateFin));

                //Si on n'a pas précisé toutes les caisses
                if (!AllCaisse) requete.AppendFormat("AND e.caisse >= {0} AND e.caisse <= {1} ", CaisseDeb, CaisseFin);

                //Filtre des heures
                if (FiltreH) requete.AppendFormat("AND to_char(d.heure, 'HH24:MI:SS') >= '{0}' AND to_char(d.heure, 'HH24:MI:SS') <= '{1}' ", StringSQL.FormatSQLTime(HeureDeb), StringSQL.FormatSQLTime(HeureFin));
                //Filtre des codes a barre
                if (FiltreD) requete.AppendFormat("AND l.n_debit >= {0} AND l.n_debit <= {1} ", CodeDeb, CodeFin);

                //on applique le filtre des magasins
                requete.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(Mags));

                //On groupe
                requete.Append("GROUP BY m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, COALESCE(lt.libelle, ''), f.nom, m.libelle, c.libelle, COALESCE(lt.ordre, 0), a.no_critmod, a.no_libtaille ");
                // The ticket body depends on this order. Rows for one supplier must be
                // consecutive, and rows for one model and its levels must be consecutive within
                // it, so that each header is printed only once.
                requete.Append("ORDER BY f.nom, m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, COALESCE(lt.ordre, 0) ");

                //on execute la requete
                SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, requete.ToString());

                //on préciser une action lors d'une lecture sur ligne dans le résultat de la requete
                reader.DatasTraitment += reader_DatasTraitment;
                reader.Execute(Source);

                //On recupère le resultat
                List<_Info> resultat = (List<_Info>)reader.ContextReturnDatas[0];

                #endregion

                #region Traitement des données

                //Recupération de la liste des magasins
                List<string> listem = new List<string>(libelles.Values);
                // Stores are printed in ordinal-culture CompareTo order of their formatted labels.
                listem.Sort(_ComparisonString);

                #region Entête

                //On initialise le port
                Command(InitPrint);
                //On definie le code page a utiliser
                CommandCodePage();
                //On se place en mode ticket (HP  FP)
                Command(SelectTicket);
                //Style Normal
                Command(FontBNormal);

                //si c'est en mode economique
                if (ParamIDirect.OptionIDirect.Economique) Command(SautLigne);

                //Ligne 1
                WriteLn(LoadPack.StringFormat(("Edition des modèles du {0:d} au {1:d}"), DateDeb, DateFin));
                //Ligne 2
                WriteLn(LoadPack.Translate("Magasin(s)"));
                //Ligne des magasins
                foreach (var o in listem)
                {
                    //Pour chaque societe
                    WriteDecaleZB(o);
                }

                //Ligne H
                if (AllCaisse) WriteLn(LoadPack.Translate("Toutes les caisses existantes"));
                else WriteLn(LoadPack.StringFormat(("Caisse {0} a la caisse {1}"), CaisseDeb, CaisseFin));

                #endregion

                #region corp du ticket
                string cModele = null;
                string cf = null;
                string cn1 = null;
                string cn2 = null;
                string cn3 = null;
                string cn4 = null;
                int ttStock = 0;
                int ttVente = 0;
                int ttSolde = 0;

                foreach (_Info o in resultat)
                {
                    // A new supplier block begins whenever the name changes from the previous row.
                    // On the first row cf is null, so the block always opens.
                    if (cf != o.Fournisseur)
                    {
                        Command(FontBNormal);
                        SeparateurZB();

                        //  Ligne Fournisseur
                        Command(FontAGras);
                        WriteCentreA(o.Fournisseur.ToUpper());
                        Command(FontBNormal);
                        SeparateurZB();
                    }

                    //Si c'est une nouvelle ligne de modele
                    if (cModele != o.Code_Modele || cn1 != o.Niveau1 || cn2 != o.Niveau2 || cn3 != o.Niveau3 || cn4 != o.Niveau4 || cf != o.Fournisseur)
                    {
                        Command(FontBGras);
                        //Ligne du modele de l'article
                        WriteMaxB(FormatString.SansChaineVide(new[]{o.Code_Modele.ToUpper(), 
                            FormatString.Style(o.Niveau1), FormatString.Style(o.Niveau2), FormatString.Style(o.Niveau3), FormatString.Style(o.Niveau4)})
                           );
                        if (EditLibelle)
                        {
                            Command(FontANormal);
                            // The labels come from a query that has no COALESCE, so a null label
                            // is read as empty in the reader and an empty label is skipped here.
                            if (o.LibelleModele != "") WriteMaxB(LoadPack.StringFormat(("LM : {0}"), FormatString.Style(o.LibelleModele)));
                            if (o.LibelleCritere != "") WriteMaxB(LoadPack.StringFormat(("LC : {0}"), FormatString.Style(o.LibelleCritere)));
                        }

                        cModele = o.Code_Modele;
                        cn1 = o.Niveau1;
                        cn2 = o.Niveau2;
                        cn3 = o.Niveau3;
                        cn4 = o.Niveau4;

                        Command(FontBNormal);
                    }
                    // The totals add up every row, so the Total line covers all suppliers on the
                    // ticket.
                    cf = o.Fournisseur;
                    ttStock += o.Stock;
                    ttVente += o.Vente;
                    ttSolde += o.Solde;

                    // The code is left-padded with zeros to 13 characters. For example, "12345"
                    // prints as 0000000012345.
                    WriteLigne(o.code.Trim().PadLeft(13, '0'), o.Taille, o.Vente, o.Stock, o.Solde);
                } //fin parcours du resultat

                Command(FontBNormal);
                SeparateurZB();

                Command(FontBGras);
                WriteLigne(LoadPack.Translate("Total : "), "", ttVente, ttStock, ttSolde);

                #endregion 

                #region fin du ticket

                //On saute des ligne                        
                Command(SautLigne);

                //info du ticket
                OptionVente infoticket = new OptionVente();
                //Si on a pas les infos du ticket on sort celle du poste
                if (TicketEpson._InfoTicket.No_Magasin == "") infoticket.No_Magasin = SGBDM.Replicateur.CurrentService.NoMagasin;
                else infoticket.No_Magasin = TicketEpson._InfoTicket.No_Magasin;
                // When the current ticket info has no store number, the store of the current
                // service is used.
                TicketEpson.FinTicket(this, infoticket);

                //on coupe
                CutTicket();
                #endregion
                #endregion
            }
            finally
            {
                // The port is closed even if a query or a write throws.
                Close();
            }
        }
        //Recupere les magasin
        void readermagasin_DatasTraitment(SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            Dictionary<string, string> retour = new Dictionary<string, string>();

            //On lit les datas
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                IParamsValues valuesget = Parametre.CurrentUser.Params;
                string resulm = ProcedureFormatage.PMagasin(valuesget, SqlDataResult.DataReader.GetInt32(0), SqlDataResult.DataReader.GetString(1)
                    , SqlDataResult.DataReader.GetString(2), SqlDataResult.DataReader.GetString(3));

                // Stores with the same formatted label are printed only once. The value is unused
                // and only the keys matter.
                if (!retour.ContainsKey(resulm)) retour.Add(resulm, resulm);
            }

            Reader.ContextReturnData = new object[] { retour };

        }
        //Recupere les resultat de la requette
        /// <summary>
        ///     Recupere les resultat de la requette
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            //liste du retour
            List<_Info> retour = new List<_Info>();

            //On lit les datas
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                _Info info = new _Info();

                info.Code_Modele = SqlDataResult.DataReader.GetString(0);
                info.Niveau1 = SqlDataResult.DataReader.IsDBNull(1) ? "" : SqlDataResult.DataReader.GetString(1);
                info.Niveau2 = SqlDataResult.DataReader.IsDBNull(2) ? "" : SqlDataResult.DataReader.GetString(2);
                info.Niveau3 = SqlDataResult.DataReader.IsDBNull(3) ? "" : SqlDataResult.DataReader.GetString(3);
                info.Niveau4 = SqlDataResult.DataReader.IsDBNull(4) ? "" : SqlDataResult.DataReader.GetString(4);
                info.Taille = SqlDataResult.DataReader.GetString(5);
                info.Fournisseur = SqlDataResult.DataReader.IsDBNull(6) ? "" : SqlDataResult.DataReader.GetString(6);
                info.LibelleModele = SqlDataResult.DataReader.IsDBNull(7) ? "" : SqlDataResult.DataReader.GetString(7);
                info.LibelleCritere = SqlDataResult.DataReader.IsDBNull(8) ? "" : SqlDataResult.DataReader.GetString(8);
                info.Vente = SqlDataResult.DataReader.GetInt32(9);
                // GetInt32 on a SUM throws when the database returns a null or a type other than
                // int, for example when no stock rows match.
                info.Stock = SqlDataResult.DataReader.GetInt32(10);
                info.Solde = SqlDataResult.DataReader.GetInt32(11);
                // Column 12, the size order, is not read back. It only drives the ORDER BY.
                info.code = SqlDataResult.DataReader.GetString(13);

                retour.Add(info);


            }//fin parcours du reader

            Reader.ContextReturnData = new object[] { retour };

        } //fin parcours des datas

        //trie des magasins
        /// <summary>
        ///     Trie des magasins
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <returns></returns>
        int _ComparisonString(string X, string Y)
        {
            return X.CompareTo(Y);
        }

        #region decoupage

        #region ecriture ligne du tichet

        #region 2 noir simple

        /// <summary>
        /// Ecrit sur une ligne de caractere precis un libelle s'il est plus grand on ne l'ecrit pas en totalité
        /// </summary>
        /// <param name="Libelle">Libelle a rentré sur le ticket</param>
        public void WriteDecaleZB(string Libelle)
        {
            //Sur la derniere ligne decallé sur les 4 derniers caractere
                    WriteLn(string.Format("{0}{1}", "".PadRight(4), FormatString.PadRight(Libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 4)));
        }

        /// <summary>
        /// Ecrit sur une ligne de caractere precis un libelle s'il est plus grand on ne l'ecrit pas en totalité
        /// </summary>
        /// <param name="Libelle">Libelle a rentré sur le ticket</param>
        private void WriteMaxB(string Libelle)
        {
            // The label is truncated to the font B width. Text shorter than that width is written
            // as it is.
            WriteLn(Libelle.Substring(0, Math.Min(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, Libelle.Length)));
        }

        #endregion
        #region 1 noir centre

        /// <summary>
        /// Ecrit sur une ligne de caractere precis un libelle s'il est plus grand on ne l'ecrit pas en totalité
        /// </summary>
        /// <param name="Libelle">Libelle a rentré sur le ticket</param>
        public void WriteCentreA(string Libelle)
        {
            //Position
            int l = (ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA - Libelle.Length) / 2;
            // When the label is wider than the font A line, the padding would be negative, so it
            // is clamped to 0 and the text is cut to the width instead.
            if (l < 0) l = 0;

            WriteLn("".PadLeft(l) + Libelle.Substring(0, Math.Min(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA, Libelle.Length)));
        }

        #endregion

        # region ligne

        /// <summary>
        /// Ecrit sur une ligne de caractere precis un libelle s'il est plus grand on ne l'ecrit pas en totalité
        /// </summary>
        /// <param name="Code">Code de l'article</param>
        /// <param name="Taille">Le libelle de la taille</param>
        /// <param name="Vente">Quantite vendue</param>
        /// <param name="Stock">Stock</param>
        /// <param name="Solde">Quantite vendue en solde</param>
        private void WriteLigne(string Code, string Taille, int Vente, int Stock, int Solde)
        {
            if (Taille == null) Taille = "";
            if (Code == null) Code = "";

            //construction de la ligne
            string c = string.Format("{0} {1}", Code.Trim(), Taille.ToUpper());
            // The line uses fixed columns: 20 characters for code and size, then sales, stock and
            // discounted sales, each right-aligned in 6. The whole line is then cut to the font B
            // width.
            string l = FormatString.PadRight(c,20)
                + FormatString.PadLeft(Vente.ToString(), 6)
                + FormatString.PadLeft(Stock.ToString(), 6)
                + FormatString.PadLeft(Solde.ToString("s####0"), 6);

            WriteLn(l.Substring(0, Math.Min(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, l.Length)));

        }
        
        #endregion

        #endregion
        #region separateur

        /// <summary>
        /// Ecrit sur une ligne un separateur
        /// </summary>
        public void SeparateurZB()
        {

            // The separator is one full line of dashes at the font B width.
            WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));

        }

        #endregion        

        /// <summary>
        /// There is one row per model, criterion and size. The string fields default to empty, so
        /// the tests against "" still work on an object that was never filled.
        /// </summary>
        private class _Info
        {
            public string Code_Modele = "";
            public string Niveau1 = "";
            public string Niveau2 = "";
            public string Niveau3 = "";
            public string Niveau4 = "";
            public string Taille = "";
            public string Fournisseur = "";
            public string LibelleModele = "";
            public string LibelleCritere = "";
            public string code = "";

            public int Vente = 0;
            public int Stock = 0;
            public int Solde = 0;
        }

        #endregion
    }
}
