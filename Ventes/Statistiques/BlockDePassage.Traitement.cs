/*
 * Implements the background steps that move the selection to the previous or next sale, and the
 * step that refreshes the label. A button click builds a Traitment that carries a day offset. Its
 * step procedure holds the control lock, queries PostgreSQL for the neighbouring sale in (date,
 * store code, till) order, narrows ParameCaisse to that sale's single day, till and store, and
 * leaves the row as its result. The completion handler then calls Lecture. Lecture raises the
 * command event and restarts the label step, which loads the store rows and writes the description
 * into the label and tooltip.
 */
namespace Ventes.Statistiques
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using GestionBase;
    using LienSGBDM;
    using LoadResources;
    using DesignProgress;
    using DalvaFen;
    using TemplateObjet;
    using RepGestionSQL;

    public partial class BlockDePassage
    {
        /// <summary>
        /// Runs in the background and fetches the code, name, town and company of each store in the
        /// IN list passed as the first context value, in store-code order. reader_DatasTraitment
        /// packs the rows, and the packed array becomes this step's result for
        /// traitement_TraitmentComplete.
        /// </summary>
        private void traitement_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, string.Format("SELECT m.code_magasin, m.nom, m.ville, m.t_nomsociete " + 
                " FROM magasin AS m WHERE no_magasin IN({0}) ORDER BY m.code_magasin", (string)Source.ContextDatas[0]));
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.reader_DatasTraitment);
            reader.Execute(Source, new object[0]);
            Source.ContextReturnData = reader.ContextReturnData;
        }

        /// <summary>
        /// Escapes a value for use inside a PostgreSQL E'...' literal, where backslash is an escape
        /// character. Each backslash and each quote is doubled, so a\b becomes a\\b and O'Neil
        /// becomes O''Neil. A null object converts to an empty string.
        /// </summary>
        private static string LitteralPgSQL(object valeur)
        {
            return Convert.ToString(valeur).Replace("\\", "\\\\").Replace("'", "''");
        }

        private void traitement_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // The label reads the dates and tills under the same lock as the step handlers, so
                // it matches one consistent state.
                lock (this)
                {
                    Label vLabel = this.vLabel1;
                    DateTime dateDeb = this.ParameCaisse.DateDeb;
                    DateTime dateFin = this.ParameCaisse.DateFin;
                    if (this.ModeSemaine)
                    {
                        // Week mode widens the range to Sunday through Saturday, matching
                        // Commande. DayOfWeek counts Sunday as 0, so a Wednesday start (3) moves
                        // back 3 days to Sunday, and a Wednesday end moves forward 6 - 3 = 3 days
                        // to Saturday.
                        dateDeb = dateDeb.AddDays(-(int)dateDeb.DayOfWeek);
                        dateFin = dateFin.AddDays(6 - (int)dateFin.DayOfWeek);
                    }
                    // Slot 0 holds the store codes of every row, and slots 1 to 4 hold the fields
                    // of the last row read.
                    List<string> list = (List<string>)Source.ContextReturnDatas[0];
                    string str = "";
                    if (dateDeb == dateFin)
                        str = LoadResources.LoadPack.StringFormat("De la date du {0:d}", new object[] { dateDeb });
                    else
                        str = LoadResources.LoadPack.StringFormat("De la date du {0:d} au {1:d}", new object[] { dateDeb, dateFin });
                    string str2 = "";
                    // With zero or one store the single-store text is used. When no row came back,
                    // it formats the defaults 0 and empty strings.
                    if (list.Count > 1)
                        str2 = LoadResources.LoadPack.StringFormat("des magasins : {0}", new object[] { StringSQL.GenerationIN(list) });
                    else
                        str2 = LoadResources.LoadPack.StringFormat("du magasin : {0}", new object[] { ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, 
                            new object[] { Source.ContextReturnDatas[1], Source.ContextReturnDatas[2], Source.ContextReturnDatas[3], Source.ContextReturnDatas[4] }) });
                    string str3 = "";
                    // The till part reads all tills, a single till when both bounds match, or
                    // otherwise a range.
                    if (this._ParameCaisse.AllCaisse)
                        str3 = LoadResources.LoadPack.Translate("de toutes les caisses");
                    else if (this._ParameCaisse.CaisseDeb == this._ParameCaisse.CaisseFin)
                        str3 = LoadResources.LoadPack.StringFormat("de la caisse {0}", new object[] { this._ParameCaisse.CaisseDeb });
                    else
                        str3 = LoadResources.LoadPack.StringFormat("de la caisse {0} à la caisse {1}", new object[] { this._ParameCaisse.CaisseDeb, this._ParameCaisse.CaisseFin });
                    // The three parts are joined with spaces. The tooltip repeats the full text
                    // because the label uses AutoEllipsis and may cut it.
                    vLabel.Text = string.Format("{0} {1} {2}", str, str2, str3);
                    this.vTooltip1.SetToolTip(this.vLabel1, this.vLabel1.Text);
                }
            }
        }

        private void Lecture_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // The step procedures set a result only when they found a neighbouring sale and
            // rewrote ParameCaisse, so a step that fails or finds nothing leaves the view
            // unchanged.
            if (Error == null && Source.ContextReturnData != null)
            {
                this.Lecture();
            }
        }

        private void vPrecedant_Click(object sender, EventArgs e)
        {
            // Day offset applied to the reference date, 7 in week mode and 0 otherwise. It reaches
            // tPrecedant_TraitmentProc as the first context value.
            int num = 0;
            if (this._ModeSemaine)
            {
                num = 7;
            }
            DesignProgress.Traitment traitement = new DesignProgress.Traitment();
            traitement.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.Lecture_TraitmentComplete);
            traitement.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(this.tPrecedant_TraitmentProc);
            // The step runs with the form as owner, and Lecture_TraitmentComplete reloads only if
            // a sale was found.
            traitement.BeginExecute(base.FindForm(), new object[] { num });
        }

        private void tPrecedant_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
        {
            int num = (int)Source.ContextDatas[0];
            // Cleared first, so an early return or an exception leaves no result and triggers no
            // reload.
            Source.ContextReturnData = null;
            // The lock covers both reading the current selection and rewriting ParameCaisse.
            // Commande takes the same lock again, which Monitor allows on the same thread.
            lock (this)
            {
                string str;
                object[] contextReturnDatas;
                string str2;
                SQLDirectReader reader;
                // The queries rely on PostgreSQL LIMIT and E'' literals, so any other database
                // type is rejected.
                if (SGBDM.ListeConnexions.TypeBase != StringSQL.BaseType.PostgreSQL8)
                {
                    throw new TypeBaseNonSupporter();
                }
                str = "";
                // The filter is rebuilt against the sale/store join so its conditions can refer to
                // e and m. The resulting text is kept in _FilteSQL for the FilteSQL property.
                this._Filtre.FilterQuery(" FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin)");
                this._FilteSQL = this._Filtre.SQLFilter;
                if (this._FilteSQL != "")
                {
                    str = string.Format(" AND {0}", this._FilteSQL);
                }
                contextReturnDatas = null;
                // Finds the first sale of the current selection in (date, store code, till) order,
                // which is the reference point for stepping back.
                str2 = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) WHERE e.no_entvte IN({0}){1} ORDER BY e.date_vte " + 
                    ", m.code_magasin , e.caisse LIMIT 1", this.Commande(), str);
                reader = new SQLDirectReader(SGBDM.ListeConnexions, str2);
                reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.LectureDonnee_DatasTraitment);
                reader.Execute(Source, new object[0]);
                // The current selection has no sale, so this falls back to the latest sale dated
                // strictly before DateDeb minus the offset, using descending order.
                if (reader.ContextReturnData == null)
                {
                    str2 = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) " +
                        "WHERE e.date_vte < '{0}'{1} ORDER BY e.date_vte DESC, m.code_magasin DESC , e.caisse DESC LIMIT 1",
                            StringSQL.FormatSQLDate(this.ParameCaisse.DateDeb.AddDays(-num)), str);
                    SQLDirectReader reader2 = new SQLDirectReader(SGBDM.ListeConnexions,
                        str2);
                    reader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.LectureDonnee_DatasTraitment);
                    reader2.Execute(Source, new object[0]);
                    if (reader2.ContextReturnData == null)
                    {
                        return;
                    }
                    contextReturnDatas = reader2.ContextReturnDatas;
                }
                else
                {
                    // A row comparison spelled out: rows strictly before (reference date minus
                    // offset, store code, till), in descending order so LIMIT 1 gives the nearest
                    // earlier row. For example, with a reference on day D, store 12, till 3 and
                    // offset 0, it matches an earlier day, or day D with a smaller code, or day D
                    // and store 12 with a till below 3.
                    str2 = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin)" +
                        " WHERE (e.date_vte < '{0}' OR (e.date_vte = '{0}' AND m.code_magasin < E'{1}') OR (e.date_vte = '{0}' AND m.code_magasin = E'{1}' AND caisse < '{2}')){3}"+
                        " ORDER BY e.date_vte DESC , m.code_magasin DESC , e.caisse DESC LIMIT 1", new object[] { 
                        StringSQL.FormatSQLDate(((DateTime)reader.ContextReturnDatas[1]).AddDays(-num)), LitteralPgSQL(reader.ContextReturnDatas[4]), reader.ContextReturnDatas[3], str });
                    SQLDirectReader reader3 = new SQLDirectReader(SGBDM.ListeConnexions, str2);
                    reader3.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.LectureDonnee_DatasTraitment);
                    reader3.Execute(Source, new object[0]);
                    if (reader3.ContextReturnData == null)
                    {
                        return;
                    }
                    contextReturnDatas = reader3.ContextReturnDatas;
                }
                // Narrows the selection to the found sale's single day, till and store, so the
                // next Lecture shows just that block.
                this._ParameCaisse.DateFin = this._ParameCaisse.DateDeb = (DateTime)contextReturnDatas[1];
                this._ParameCaisse.CaisseDeb = this._ParameCaisse.CaisseFin = (int)contextReturnDatas[3];
                this._ParameCaisse.AllCaisse = false;
                this._ParameCaisse.ListMagasin.Clear();
                this._ParameCaisse.ListMagasin.Add((string)contextReturnDatas[2]);
                // Setting the result is what makes Lecture_TraitmentComplete reload.
                Source.ContextReturnData = contextReturnDatas;
            }
        }

        private void vSuivant_Click(object sender, EventArgs e)
        {
            int num = 0;
            if (this._ModeSemaine)
            {
                num = 7;
            }
            DesignProgress.Traitment traitement = new DesignProgress.Traitment();
            traitement.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.Lecture_TraitmentComplete);
            traitement.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(this.tsuivant_TraitmentProc);
            traitement.BeginExecute(base.FindForm(), new object[] { num });
        }

        /// <summary>
        /// Mirrors tPrecedant_TraitmentProc. The reference is the last sale of the current
        /// selection, and the fallback is the first sale after DateFin plus the offset. Otherwise
        /// it takes the first row strictly after (reference date plus offset, store code, till) in
        /// ascending order.
        /// </summary>
        private void tsuivant_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
        {
            int num = (int)Source.ContextDatas[0];
            Source.ContextReturnData = null;
            lock (this)
            {
                string str;
                object[] contextReturnDatas;
                string str2;
                SQLDirectReader reader;
                if (SGBDM.ListeConnexions.TypeBase != StringSQL.BaseType.PostgreSQL8)
                {
                    throw new TypeBaseNonSupporter();
                }
                str = "";
                this._Filtre.FilterQuery(" FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin)");
                this._FilteSQL = this._Filtre.SQLFilter;
                if (this._FilteSQL != "")
                {
                    str = string.Format(" AND {0}", this._FilteSQL);
                }
                contextReturnDatas = null;
                // Descending order with LIMIT 1 picks the last sale of the current selection as
                // the reference.
                str2 = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin)" +
                    " WHERE e.no_entvte IN({0}){1} ORDER BY e.date_vte DESC , m.code_magasin DESC , e.caisse DESC LIMIT 1", this.Commande(), str);
                reader = new SQLDirectReader(SGBDM.ListeConnexions, str2);
                reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.LectureDonnee_DatasTraitment);
                reader.Execute(Source, new object[0]);
                if (reader.ContextReturnData == null)
                {
                    str2 = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin)"+
                        " WHERE e.date_vte > '{0}'{1} ORDER BY e.date_vte , m.code_magasin , e.caisse LIMIT 1", 
                            StringSQL.FormatSQLDate(this.ParameCaisse.DateFin.AddDays(num)), str);
                    SQLDirectReader reader2 = new SQLDirectReader(SGBDM.ListeConnexions,
                        str2);
                    reader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.LectureDonnee_DatasTraitment);
                    reader2.Execute(Source, new object[0]);
                    if (reader2.ContextReturnData == null)
                    {
                        return;
                    }
                    contextReturnDatas = reader2.ContextReturnDatas;
                }
                else
                {
                    str2 = string.Format("SELECT e.no_entvte, e.date_vte, e.no_magasin, e.caisse, m.code_magasin FROM entvte AS e LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin)"+
                        " WHERE (e.date_vte > '{0}' OR (e.date_vte = '{0}' AND m.code_magasin > E'{1}') OR (e.date_vte = '{0}' AND m.code_magasin = E'{1}' AND caisse > '{2}')){3} "+
                        "ORDER BY e.date_vte , m.code_magasin , e.caisse LIMIT 1", new object[] { StringSQL.FormatSQLDate(((DateTime)reader.ContextReturnDatas[1]).AddDays(num)), 
                        LitteralPgSQL(reader.ContextReturnDatas[4]), reader.ContextReturnDatas[3], str });
                    SQLDirectReader reader3 = new SQLDirectReader(SGBDM.ListeConnexions, str2);
                    reader3.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.LectureDonnee_DatasTraitment);
                    reader3.Execute(Source, new object[0]);
                    if (reader3.ContextReturnData == null)
                    {
                        return;
                    }
                    contextReturnDatas = reader3.ContextReturnDatas;
                }
                // Same narrowing as the previous step: one day, one till and one store.
                this._ParameCaisse.DateFin = this._ParameCaisse.DateDeb = (DateTime)contextReturnDatas[1];
                this._ParameCaisse.CaisseDeb = this._ParameCaisse.CaisseFin = (int)contextReturnDatas[3];
                this._ParameCaisse.AllCaisse = false;
                this._ParameCaisse.ListMagasin.Clear();
                this._ParameCaisse.ListMagasin.Add((string)contextReturnDatas[2]);
                Source.ContextReturnData = contextReturnDatas;
            }
        }
    }
}
