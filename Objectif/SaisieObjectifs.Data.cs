/*
 * Fills, edits and saves a month of daily objectives for the selected store or seller, comparing
 * each open day with a counterpart day one year earlier. LoadObjectifs runs as a progress task
 * that loads two ManageObjectifs sets into _CurrentObjectifs and _AN1Objectifs, builds the list of
 * open days and then regenerates the grid. FillData writes one grid row from those two sets and
 * adds to running totals kept in fields. SaveObjectifs, the copy methods and
 * AjoutePercPrevisionnelMagasin turn changes into replication instructions and throw RepException
 * when the replicator does not answer OK. MajGraphStat reads twelve months for both sets and fills
 * the yearly chart.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor;
using Listes;
using LoadResources;
using MelnoBex;
using DesignProgress;
using Objectif.Object;
using TemplateObjet.API;
using Parametre;
using VReport.Graphs.TypeDonnees;
using RepGestionBase.Replication;
using InfosReaders;
using LienSGBDM;

namespace Objectif
{
    public partial class SaisieObjectifs : VForm
    {
        /// <summary>
        /// Writes one row: the date columns for the day and its counterpart, the four daily
        /// amounts, the four running totals and the appearance codes. It returns without touching
        /// the row if no entity is selected or either set is null. The Liste parameter is not read
        /// here.
        /// </summary>
        private void FillData(List<DateTime> Liste, DateTime date, BListViewItem Ligne)
        {
            if (_NoEntite == null || _NoEntite == "" ||
                _CurrentObjectifs == null || _AN1Objectifs == null)
                return;

            // With vCheckMJ checked, the counterpart comes from FormatDate.MemeJourAnn_1;
            // otherwise it is the same calendar date one year back, and AddYears maps a 29
            // February to 28 February.
            DateTime MemeDate = date;              //Date -1 ans.
            if (vCheckMJ.Checked)
                MemeDate = FormatDate.MemeJourAnn_1(date);
            else
                MemeDate = date.AddYears(-1);

            // The plain column and its cumulative twin (suffix C) show the same date, so both
            // halves of the grid are labelled alike.
            Ligne.data[bJour.Index].donnee = new object[] { date };
            Ligne.data[bJourC.Index].donnee = new object[] { date };
            Ligne.data[bJour2.Index].donnee = new object[] { MemeDate };
            Ligne.data[bJour2C.Index].donnee = new object[] { MemeDate };

            decimal ObjectifToDo = 0;
            decimal ObjectifDone = 0;
            decimal ObjectifToDoAn_1 = 0;
            decimal ObjectifDoneAn_1 = 0;

            // Unchecked, only the selected entity is read through the [entity, date] indexer.
            // Checked, every group in each set is summed for the day. For example, groups with
            // targets 100, 250 and 50 give an ObjectifToDo of 400.
            if (!vCheckTout.Checked)
            {
                ObjectifToDo = _CurrentObjectifs[_NoEntite, date].ObjectifToDo;    //current
                ObjectifDone = _CurrentObjectifs[_NoEntite, date].ObjectifDone;    //current
                ObjectifToDoAn_1 = _AN1Objectifs[_NoEntite, MemeDate].ObjectifToDo;  //an -1
                ObjectifDoneAn_1 = _AN1Objectifs[_NoEntite, MemeDate].ObjectifDone;  //an -1
            }
            else
            {
                foreach (ManageObjectifsGroup g in _CurrentObjectifs)
                {
                    ManageObjectifsGroup lMgMagasinsC = g;
                    ObjectifToDo += lMgMagasinsC[date].ObjectifToDo;    //current
                    ObjectifDone += lMgMagasinsC[date].ObjectifDone;    //current
                }
                // The year-earlier sums are indexed by MemeDate, not by date, so they follow
                // whichever counterpart rule was chosen above.
                foreach (ManageObjectifsGroup g1 in _AN1Objectifs)
                {
                    ManageObjectifsGroup lMgMagasinsCN_1 = g1;
                    ObjectifToDoAn_1 += lMgMagasinsCN_1[MemeDate].ObjectifToDo;  //an -1
                    ObjectifDoneAn_1 += lMgMagasinsCN_1[MemeDate].ObjectifDone;  //an -1
                }
            }
            // Each amount cell holds a pair: the value and the currency symbol.
            Ligne.data[bObjectif.Index].donnee = new object[] { ObjectifToDo, _SymboleMonetaire };
            Ligne.data[bRealiser.Index].donnee = new object[] { ObjectifDone, _SymboleMonetaire };
            Ligne.data[bOjectifAnn_1.Index].donnee = new object[] { ObjectifToDoAn_1, _SymboleMonetaire };
            Ligne.data[bRaliserAnn_1.Index].donnee = new object[] { ObjectifDoneAn_1, _SymboleMonetaire };
            // These fields persist between calls and are reset only in listeObjectif1_EventAvantGesliste.
            // If FillData runs twice without a reset, the cumulative columns double-count.
            _TotalCumulObjToDoA += ObjectifToDo;
            _TotalCumulObjToDoA1 += ObjectifToDoAn_1;
            _TotalCumulObjDoneA += ObjectifDone;
            _TotalCumulObjDoneA1 += ObjectifDoneAn_1;
            // The cumulative cells show the totals after this row's amounts are added. If the rows
            // since the last reset had targets of 100 and then 150, the cumulative objective shows
            // 100 on the first row and 250 on the second.
            Ligne.data[bObjectifC.Index].donnee = new object[] { _TotalCumulObjToDoA, _SymboleMonetaire };
            Ligne.data[bRealiserC.Index].donnee = new object[] { _TotalCumulObjDoneA, _SymboleMonetaire };
            Ligne.data[bOjectifAnn_1C.Index].donnee = new object[] { _TotalCumulObjToDoA1, _SymboleMonetaire };
            Ligne.data[bRaliserAnn_1C.Index].donnee = new object[] { _TotalCumulObjDoneA1, _SymboleMonetaire };

            // Called only after every amount and cumulative cell of the row holds this day's
            // values.
            _CalculSurLaLigne(Ligne);

            //Apparence des jours
            if (date.DayOfWeek == DayOfWeek.Saturday)
            {
                // Saturday date cells get appearance code 2, and every other day gets code 3.
                Ligne.data[bJour.Index].Apparence = 2;
                Ligne.data[bJourC.Index].Apparence = 2;
            }
            else
            {
                Ligne.data[bJour.Index].Apparence = 3;
                Ligne.data[bJourC.Index].Apparence = 3;
            }

            // The counterpart columns are coloured by MemeDate's own weekday, which can differ
            // from the day's weekday when a plain year shift is used.
            if (MemeDate.DayOfWeek == DayOfWeek.Saturday)
            {
                Ligne.data[bJour2.Index].Apparence = 2;
                Ligne.data[bJour2C.Index].Apparence = 2;
            }
            else
            {
                Ligne.data[bJour2.Index].Apparence = 3;
                Ligne.data[bJour2C.Index].Apparence = 3;
            }

            // Only the appearance of the six variation columns is set here; no values are written
            // to them in this method.
            Ligne.data[bVariation.Index].Apparence = 3;
            Ligne.data[bVariationAnn_1.Index].Apparence = 3;
            Ligne.data[bVariationC.Index].Apparence = 3;
            Ligne.data[bVariationAnn_1C.Index].Apparence = 3;
            Ligne.data[bVariationAAnn_1.Index].Apparence = 3;
            Ligne.data[bVariationAAnn_1C.Index].Apparence = 3;
        }

        /// <summary>
        /// Completion callback with the Traitment signature. It reloads the month of avDate only
        /// when the task ended without an error, so after a failure the grid stays as it was.
        /// </summary>
        private void TraitementTermineRecharge(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
                LoadObjectifs(avDate.Date);
        }

        /// <summary>
        /// Charge les objectifs du mois.
        /// </summary>
        /// <param name="baseDate">La date pour le mois</param>
        private void LoadObjectifs(DateTime baseDate)
        {
            // The checkbox is read here, before the work is queued, so the work uses the state at
            // the time of the call and never reads the control itself.
            ProgressTasks tasks = new ProgressTasks();
            bool tous = vCheckTout.Checked;

            //Charge les données pour le mois en cour
            tasks.AddWork((Source, Stats) =>
            {
                DateTime dateDebut = FormatDate.PremierJourDuMois(baseDate);
                DateTime dateFin = FormatDate.DernierJourDuMois(baseDate);

                // The new sets take their type from the current set, so the store or seller type
                // chosen by the subclass carries over to every reload.
                ManageObjectifs mo = new ManageObjectifs(_CurrentObjectifs.TypeObjectif);
                mo.LoadObjectifs(Source, SGBDM.ListeConnexions, dateDebut, dateFin, tous, _NoEntite);

                //Charge les données pour l'année précédente.
                DateTime dateDebut2 = FormatDate.MemeJourAnn_1(dateDebut);
                // The year-earlier range is only ever widened. Its start is moved back to at most
                // one calendar year before dateDebut, and its end to at least one calendar year
                // before dateFin. This way both counterpart rules FillData may use with vCheckMJ
                // stay inside the loaded days.
                DateTime dateFin2 = FormatDate.MemeJourAnn_1(dateFin);

                //On décale les dates en cas de problèmes.
                if (dateDebut2 > dateDebut.AddYears(-1))
                    dateDebut2 = dateDebut.AddYears(-1);

                if (dateFin2 < dateFin.AddYears(-1))
                    dateFin2 = dateFin.AddYears(-1);

                ManageObjectifs mo2 = new ManageObjectifs(_CurrentObjectifs.TypeObjectif);
                mo2.LoadObjectifs(Source, SGBDM.ListeConnexions, dateDebut2, dateFin2, tous, _NoEntite);

                // Both loads finish before either field is replaced. If a load throws, the fields
                // keep the previous sets.
                _CurrentObjectifs = mo;
                _AN1Objectifs = mo2;

                // A day is kept when the flag for its weekday is set in the _JoursOuverture
                // bitmask, with both month bounds included. For example, flags for Monday to
                // Saturday keep every day except Sundays.
                List<DateTime> list = new List<DateTime>();

                //Charge les jours du mois (seulement ceux ouvert).
                for (DateTime date = dateDebut; date <= dateFin; date = date.AddDays(1.0))
                    if (date.DayOfWeek == DayOfWeek.Monday && (_JoursOuverture & FormatDate.JourBase.Lundi) == FormatDate.JourBase.Lundi ||
                        date.DayOfWeek == DayOfWeek.Tuesday && (_JoursOuverture & FormatDate.JourBase.Mardi) == FormatDate.JourBase.Mardi ||
                        date.DayOfWeek == DayOfWeek.Wednesday && (_JoursOuverture & FormatDate.JourBase.Mercredi) == FormatDate.JourBase.Mercredi ||
                        date.DayOfWeek == DayOfWeek.Thursday && (_JoursOuverture & FormatDate.JourBase.Jeudi) == FormatDate.JourBase.Jeudi ||
                        date.DayOfWeek == DayOfWeek.Friday && (_JoursOuverture & FormatDate.JourBase.Vendredi) == FormatDate.JourBase.Vendredi ||
                        date.DayOfWeek == DayOfWeek.Saturday && (_JoursOuverture & FormatDate.JourBase.Samedi) == FormatDate.JourBase.Samedi ||
                        date.DayOfWeek == DayOfWeek.Sunday && (_JoursOuverture & FormatDate.JourBase.Dimanche) == FormatDate.JourBase.Dimanche)
                        list.Add(date);

                // The new list is assigned inside the work. The grid is rebuilt only in the
                // completion, and only when no error occurred.
                listeObjectif1.Liste = list;
            });

            tasks.Execute(
                (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    if (Error == null)
                    {
                        listeObjectif1.GeneListeNonThread();
                    }
                });
        }

        /// <summary>
        /// Enregistre les objectifs.
        /// </summary>
        /// <param name="closeAfterSave">Indique si la fenêtre doit être fermée après avoir sauvegardé les données.</param>
        public void SaveObjectifs(bool closeAfterSave)
        {
            // The work saves the current set and sends the result. A non-OK answer is raised as
            // RepException, which becomes the task's Error, so the completion neither closes the
            // form nor reloads.
            DesignProgress.Traitment t = new DesignProgress.Traitment();
            t.Work((Source, Stats) =>
            {
                RepGestionBase.Replication.Instructions instructions = _CurrentObjectifs.Sauvegarde(Source, SGBDM.ListeConnexions);
                // As for the copies, nothing is sent when no objective changed.
                if (instructions.Count > 0)
                {
                    // An answer code other than OK aborts the work with the replicator's message.
                    RepClient.RepMessage retours = SGBDM.SendToReplicateur(Source, instructions);
                    if (retours.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                        throw new RepGestionBase.RepException(retours);
                }
            });

            t.Execute((DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                if (Error == null)
                {
                    // On success the form either closes or reloads the month, so the grid shows
                    // the data as saved.
                    if (closeAfterSave)
                    {
                        // Before the form closes, the saved set is replaced by an empty one of the
                        // same type.
                        _CurrentObjectifs = new ManageObjectifs(_CurrentObjectifs.TypeObjectif);
                        this.Close();
                    }
                    else
                        LoadObjectifs(avDate.Date);
                }
            });
        }

        /// <summary>
        /// Sauvegarde les objectifs de l'entité en cour pour les enregistrer pour les autres.
        /// </summary>
        /// <param name="listEntites">liste des entitées a dupliquer.</param>
        public void CopieObjectifs(List<string> listEntites, DateTime dateDebut, DateTime dateFin)
        {
            // For each target entity in list order, the method loads that entity's objectives over
            // the given span, copies the current entity's group into it, saves it and sends it on
            // its own. A non-OK answer stops the loop, leaving earlier entities already sent and
            // later ones untouched. An empty list does nothing. Execute has no completion
            // callback, so the grid is not regenerated.
            DesignProgress.Traitment t = new DesignProgress.Traitment();
            t.Work((Source, Stats) =>
            {
                foreach (string magasin in listEntites)
                {
                    ManageObjectifs dest = new ManageObjectifs(_CurrentObjectifs.TypeObjectif);
                    // The name is used both as the key to load and as the key to index dest, so
                    // the copied group lands under that same key.
                    dest.LoadObjectifs(Source, SGBDM.ListeConnexions, dateDebut, dateFin, false, magasin);

                    //Copie les objectifs du magasin en cour.
                    dest[magasin].CopyFrom(_CurrentObjectifs[_NoEntite]);

                    //Sauvegarde les objectifs.
                    RepGestionBase.Replication.Instructions instructions = dest.Sauvegarde(Source, SGBDM.ListeConnexions);
                    if (instructions.Count > 0)
                    {
                        RepClient.RepMessage retours = SGBDM.SendToReplicateur(Source, instructions);
                        if (retours.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                            throw new RepGestionBase.RepException(retours);
                    }
                }
            });

            t.Execute();
        }

        /// <summary>
        /// Sauvegarde les objectifs du vendeur en cour pour les enregistrer pour les autres.
        /// </summary>
        /// <param name="listEntites">liste des vendeurs a dupliquer.</param>
        public void CopieObjectifsVendeurs(List<string> listEntites, DateTime dateDebut, DateTime dateFin)
        {
            // Follows the same steps as CopieObjectifs: each name is loaded, filled from the
            // current entity's group, saved and sent on its own, and the loop stops at the first
            // non-OK answer.
            DesignProgress.Traitment t = new DesignProgress.Traitment();
            t.Work((Source, Stats) =>
            {
                foreach (string magasin in listEntites)
                {
                    ManageObjectifs dest = new ManageObjectifs(_CurrentObjectifs.TypeObjectif);
                    dest.LoadObjectifs(Source, SGBDM.ListeConnexions, dateDebut, dateFin, false, magasin);

                    //Copie les objectifs du magasin en cour.
                    dest[magasin].CopyFrom(_CurrentObjectifs[_NoEntite]);

                    //Sauvegarde les objectifs.
                    RepGestionBase.Replication.Instructions instructions = dest.Sauvegarde(Source, SGBDM.ListeConnexions);
                    if (instructions.Count > 0)
                    {
                        RepClient.RepMessage retours = SGBDM.SendToReplicateur(Source, instructions);
                        if (retours.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                            throw new RepGestionBase.RepException(retours);
                    }
                }
            });

            t.Execute();
        }

        /// <summary>
        /// Fills the current entity's listed days from another entity's objectives or realised
        /// values, multiplied by taux (a source of 200 with taux 1.1 gives 220). The changes stay
        /// in _CurrentObjectifs and are not saved here. With an empty day list nothing is changed,
        /// but the grid is still regenerated.
        /// </summary>
        public void Copie(string copyNoEntite, DateTime copyDate, bool copyObjectif, decimal taux)
        {
            DesignProgress.Traitment t = new DesignProgress.Traitment();
            // copyDate is moved forward, by at most six days, to the weekday of the first listed
            // day, so that weekdays line up between source and target.
            t.Work((Source, Stats) =>
            {
                //Copie les données.
                if (listeObjectif1.Liste.Count > 0)
                {
                    //Calcule des dates en fonction des jours de la semaine puis remplie les objectifs.
                    while (copyDate.DayOfWeek != listeObjectif1.Liste[0].DayOfWeek)
                        copyDate = copyDate.AddDays(1);

                    //Charge les objectifs.
                    ManageObjectifs mo = new ManageObjectifs(_CurrentObjectifs.TypeObjectif);
                    // The source is loaded from the aligned copyDate to 38 days later, and only
                    // for copyNoEntite.
                    mo.LoadObjectifs(Source, SGBDM.ListeConnexions, copyDate, copyDate.AddDays(38), false, copyNoEntite);

                    //Vide les objectifs de l'entité en cour.
                    _CurrentObjectifs.Empty(_NoEntite);

                    //parcours les dates de la liste.
                    DateTime prec = listeObjectif1.Liste[0];
                    foreach (DateTime dt in listeObjectif1.Liste)
                    {//Copie en fonction de si ont doit copier les objectifs ou le réalisé.
                        // The source date advances by the same gap as between consecutive listed
                        // days. For example, listed days on Monday, Tuesday and Thursday read the
                        // source at M, M+1 and M+3, where M is the aligned Monday. Skipped closed
                        // days therefore stay skipped.
                        copyDate = copyDate.AddDays((dt - prec).TotalDays);
                        if (copyObjectif)
                            _CurrentObjectifs.ModifierObjectif(_NoEntite, dt, mo[copyNoEntite, copyDate].ObjectifToDo * taux);
                        else
                            _CurrentObjectifs.ModifierObjectif(_NoEntite, dt, mo[copyNoEntite, copyDate].ObjectifDone * taux);

                        prec = dt;
                    }
                }
            });
            t.Execute((DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                if (Error == null)
                    listeObjectif1.GeneListeNonThread();
            });
        }

        /// <summary>
        /// Ajoute un pourcentage au prévisionnel de tout les vendeurs.
        /// </summary>
        /// <param name="perc">Pourcentage.</param>
        public void AjoutePercPrevisionnelMagasin(List<string> listEntites, DateTime dateDebut, DateTime dateFin, decimal perc)
        {
            // Sellers that cannot be found, or that have no store, are dropped first. For each
            // remaining seller, the seller's objectives for the span are emptied. Each listed day
            // is then set to perc percent of the store's objective, divided by the number of
            // listed sellers in the same store. The result is saved and sent per seller, and the
            // loop stops at the first non-OK answer.
            DesignProgress.Traitment t = new DesignProgress.Traitment();
            t.Work((Source, Stats) =>
            {
                InfosVendeurs vendeurs = InfosVendeur.CreateFromBase(Source, SGBDM.ListeConnexions, SGBDM.Magasins);

                List<InfosVendeur> lstVendeurs = new List<InfosVendeur>();
                List<string> list = new List<string>();
                foreach (string magasin in listEntites)
                {
                    InfosVendeur iv = vendeurs.GetByNo(magasin);
                    if (iv != null && iv.Magasin != null)
                    {
                        lstVendeurs.Add(iv);
                        // Store numbers are collected per seller, so one store can appear several
                        // times in the array passed to the single store load below.
                        list.Add(iv.Magasin.NoMagasin);
                    }
                }

                //Charge les objectifs de tout les vendeurs.
                ManageObjectifs objectifsm = new ManageObjectifs(ManageObjectifs.TypesObjectif.Magasin);
                objectifsm.LoadObjectifs(Source, SGBDM.ListeConnexions, dateDebut, dateFin, false, list.ToArray());

                foreach (InfosVendeur vendeur in lstVendeurs)
                {
                    InfosVendeur iv2 = vendeur;
                    ManageObjectifs objectifs = new ManageObjectifs(_CurrentObjectifs.TypeObjectif);
                    objectifs.LoadObjectifs(Source, SGBDM.ListeConnexions, dateDebut, dateFin, false, iv2.NoVendeur);

                    // Counts the listed sellers whose store IsSameEntity with this seller's store.
                    // A seller whose count is zero is skipped with nothing emptied or saved.
                    decimal lNbreVendeurs = 0;
                    foreach (InfosVendeur vendeur2 in lstVendeurs)
                    {
                        if (iv2.Magasin == null || !iv2.Magasin.IsSameEntity(vendeur2.Magasin))
                            continue;

                        lNbreVendeurs++;
                    }

                    if (lNbreVendeurs == 0)
                        continue;

                    //Vide les objectifs du vendeur.
                    objectifs.Empty(iv2.NoVendeur);

                    // The days written are those of the grid's current list, not every day between
                    // dateDebut and dateFin.
                    foreach (DateTime dt in listeObjectif1.Liste)
                    {
                        if (iv2.Magasin == null)
                            continue;

                        decimal lTotal = objectifsm[iv2.Magasin.NoMagasin][dt].ObjectifToDo;
                        // For example, a store objective of 1000 with perc 50 and two listed
                        // sellers in that store gives each seller 1000 × 50 / 2 / 100 = 250.
                        decimal lPoucentage = (lTotal * perc / lNbreVendeurs) / 100.0m;
                        objectifs.ModifierObjectif(iv2.NoVendeur, dt, lPoucentage);
                    }

                    RepGestionBase.Replication.Instructions instructions = objectifs.Sauvegarde(Source, SGBDM.ListeConnexions);
                    if (instructions.Count > 0)
                    {
                        RepClient.RepMessage retours = SGBDM.SendToReplicateur(Source, instructions);
                        if (retours.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                            throw new RepGestionBase.RepException(retours);
                    }
                }
            });

            t.Execute();
        }

        /// <summary>
        /// In relative mode the result is the percentage gap of realised against objective:
        /// objective 200 and realised 250 give 25. A zero objective with realised 3 gives 300, and
        /// both zero give 0, so the method never divides by zero. In absolute mode it is just
        /// realised minus objective (50 in the same example).
        /// </summary>
        public decimal Variation(decimal objectifs, decimal realise, bool relatif)
        {
            if (relatif)
            {  //Calculs en relatif.
                if (realise != 0 && objectifs == 0)
                    return realise * 100.0m;
                else if (objectifs != 0)
                    return ((realise - objectifs) / objectifs) * 100.0m;
                else
                    return 0;
            }
            else
            {
                return realise - objectifs;
            }
        }

        /// <summary>
        /// Fait la mise à jours des graphes de l'année.
        /// </summary>
        private void MajGraphStat(DateTime DateRef, bool Tous, string NoRef)
        {
            // Series using format "p" hold variations and take an extra argument of 0. The others
            // hold amounts, shown either as histograms (objectives) or as lines (realised).
            Serie Serie1 = new Serie(LoadPack.Translate("Objectif"), "#0.##", VReport.Graphs.TypeGraphSerie.Histogramme);
            Serie Serie2 = new Serie(LoadPack.Translate("Réalisé"), "#0.##", VReport.Graphs.TypeGraphSerie.Ligne);
            Serie Serie3 = new Serie(LoadPack.Translate("Objectif N-1"), "#0.##", VReport.Graphs.TypeGraphSerie.Histogramme);
            Serie Serie4 = new Serie(LoadPack.Translate("Réalisé N-1"), "#0.##", VReport.Graphs.TypeGraphSerie.Ligne);
            Serie Serie5 = new Serie(LoadPack.Translate("Variation"), "p", VReport.Graphs.TypeGraphSerie.Ligne, 0);
            Serie Serie6 = new Serie(LoadPack.Translate("Objectif cumulé"), "#0.##", VReport.Graphs.TypeGraphSerie.Histogramme);
            Serie Serie7 = new Serie(LoadPack.Translate("Réalisé cumulé"), "#0.##", VReport.Graphs.TypeGraphSerie.Ligne);
            Serie Serie8 = new Serie(LoadPack.Translate("Objectif cumulé N-1"), "#0.##", VReport.Graphs.TypeGraphSerie.Histogramme);
            Serie Serie9 = new Serie(LoadPack.Translate("Réalisé cumulé N-1"), "#0.##", VReport.Graphs.TypeGraphSerie.Ligne);
            Serie Serie10 = new Serie(LoadPack.Translate("Variation cumulé"), "p", VReport.Graphs.TypeGraphSerie.Ligne, 0);
            Serie Serie11 = new Serie(LoadPack.Translate("Variation N-1"), "p", VReport.Graphs.TypeGraphSerie.Ligne, 0);
            Serie Serie12 = new Serie(LoadPack.Translate("Variation A/AN-1"), "p", VReport.Graphs.TypeGraphSerie.Ligne, 0);
            Serie Serie13 = new Serie(LoadPack.Translate("Variation cumulé N-1"), "p", VReport.Graphs.TypeGraphSerie.Ligne, 0);
            Serie Serie14 = new Serie(LoadPack.Translate("Variation cumulé A/AN-1"), "p", VReport.Graphs.TypeGraphSerie.Ligne, 0);

            ProgressTasks tasks = new ProgressTasks();

            tasks.AddWork((Source, Stats) =>
            {
                // LectureSurUnAn runs on the same set objects that FillData reads, not on new
                // ones.
                _CurrentObjectifs.LectureSurUnAn(Source, SGBDM.ListeConnexions, DateRef, Tous, NoRef);
                _AN1Objectifs.LectureSurUnAn(Source, SGBDM.ListeConnexions, DateRef.AddYears(-1), Tous, NoRef);
            });

            tasks.Execute((DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                if (Error == null)
                {
                    //Calcul des valeurs des deux années en cour par rapport aux mois.
                    DateTime lDate = DateRef.AddMonths(-11);
                    DateTime lDateAn_1 = DateRef.AddMonths(-23);

                    decimal tmpObjAnTotal = 0;
                    decimal tmpReaAnTotal = 0;
                    decimal tmpObjAn_1Total = 0;
                    decimal tmpReaAn_1Total = 0;

                    for (int Mois = 0; Mois < 12; Mois++)
                    {
                        // Month keys are built as year, a dash and the month number without zero
                        // padding, so March gives "-3" and not "-03".
                        string LibDate = string.Format("{0}-{1}", lDate.Year, lDate.Month);
                        string LibDateAn_1 = string.Format("{0}-{1}", lDateAn_1.Year, lDateAn_1.Month);
                        // Points are labelled by the month name alone, in the current culture, so
                        // both years share the same labels.
                        string LibMois = string.Format("{0:MMMM}", lDate);

                        tmpObjAnTotal += _CurrentObjectifs.GetObjectifsAn(LibDate);
                        tmpReaAnTotal += _CurrentObjectifs.GetRealiserAn(LibDate);
                        tmpObjAn_1Total += _AN1Objectifs.GetObjectifsAn(LibDateAn_1);
                        tmpReaAn_1Total += _AN1Objectifs.GetRealiserAn(LibDateAn_1);

                        Serie1.Add(LibMois, _CurrentObjectifs.GetObjectifsAn(LibDate));     //Année en cour (objectifs).
                        Serie2.Add(LibMois, _CurrentObjectifs.GetRealiserAn(LibDate));      //Année en cour (Realisé).
                        Serie3.Add(LibMois, _AN1Objectifs.GetObjectifsAn(LibDateAn_1));     //Année -1 (objectifs).
                        Serie4.Add(LibMois, _AN1Objectifs.GetRealiserAn(LibDateAn_1));      //Année -1 (Realisé).

                        decimal variation = Variation(_CurrentObjectifs.GetObjectifsAn(LibDate), _CurrentObjectifs.GetRealiserAn(LibDate),
                                        vCheckRelatif.Checked);
                        decimal varAAnn_1 = Variation(_AN1Objectifs.GetObjectifsAn(LibDateAn_1), _AN1Objectifs.GetRealiserAn(LibDateAn_1),
                                        vCheckRelatif.Checked);

                        Serie5.Add(LibMois, variation);                                    //Variation entre l'objectif et le réalisé de l'année en cour (en % relatif).
                        Serie11.Add(LibMois, varAAnn_1);                                    //Variation entre l'objectif et le réalisé de l'année -1 (en % relatif).
                        // The ratio divides the year-earlier variation by the current one and
                        // falls back to 0 when the current variation is zero. For example, 10
                        // divided by 20 gives 0.5.
                        Serie12.Add(LibMois, variation != 0 ? varAAnn_1 / variation : 0);   //Variation entre les deux années (en % relatif).

                        // The cumulative series receive running sums over the months walked so
                        // far, not the single month's amounts.
                        Serie6.Add(LibMois, tmpObjAnTotal);                             //Année en cour (objectifs), n'envoie pas la série mais l'année en cour (cumul).
                        Serie7.Add(LibMois, tmpReaAnTotal);                             //Année en cour (Realisé).
                        Serie8.Add(LibMois, tmpObjAn_1Total);                           //Année -1 (objectifs).
                        Serie9.Add(LibMois, tmpReaAn_1Total);                           //Année -1 (Realisé).

                        // The variations are recomputed from the running totals. Serie14 uses
                        // these values, while Serie10 and Serie13 compute the same values again
                        // through their own calls.
                        variation = Variation(tmpObjAnTotal, tmpReaAnTotal, vCheckRelatif.Checked);
                        varAAnn_1 = Variation(tmpObjAn_1Total, tmpReaAn_1Total, vCheckRelatif.Checked);

                        Serie10.Add(LibMois, Variation(tmpObjAnTotal, tmpReaAnTotal, vCheckRelatif.Checked));  //Variation entre l'objectif et le réalisé de l'année en cour (en % relatif).
                        Serie13.Add(LibMois, Variation(tmpObjAn_1Total, tmpReaAn_1Total, vCheckRelatif.Checked));  //Variation entre l'objectif et le réalisé de l'année -1 (en % relatif).
                        Serie14.Add(LibMois, variation != 0 ? varAAnn_1 / variation : 0);   //Variation entre les deux années (en % relatif).

                        lDate = lDate.AddMonths(1);
                        lDateAn_1 = lDateAn_1.AddMonths(1);
                    }

                    // The clear and all additions sit between BeginGraph and EndGraph, with
                    // EndGraph in a finally block so it still runs if an addition throws. The
                    // series are grouped under three chart titles.
                    this.statistiqueAnnee.BeginGraph();
                    try
                    {
                        this.statistiqueAnnee.Stat.Clear();

                        this.statistiqueAnnee.Stat.Add("Objectif", Serie1);
                        this.statistiqueAnnee.Stat.Add("Objectif", Serie2);
                        this.statistiqueAnnee.Stat.Add("Objectif", Serie3);
                        this.statistiqueAnnee.Stat.Add("Objectif", Serie4);

                        this.statistiqueAnnee.Stat.Add("Cumulé", Serie6);
                        this.statistiqueAnnee.Stat.Add("Cumulé", Serie7);
                        this.statistiqueAnnee.Stat.Add("Cumulé", Serie8);
                        this.statistiqueAnnee.Stat.Add("Cumulé", Serie9);

                        this.statistiqueAnnee.Stat.Add("Variation\n(En pourcentage)", Serie5);
                        this.statistiqueAnnee.Stat.Add("Variation\n(En pourcentage)", Serie10);
                        this.statistiqueAnnee.Stat.Add("Variation\n(En pourcentage)", Serie11);
                        this.statistiqueAnnee.Stat.Add("Variation\n(En pourcentage)", Serie12);
                        this.statistiqueAnnee.Stat.Add("Variation\n(En pourcentage)", Serie13);
                        this.statistiqueAnnee.Stat.Add("Variation\n(En pourcentage)", Serie14);
                    }
                    finally
                    {
                        this.statistiqueAnnee.EndGraph();
                    }
                }
            });
        }
    }
}
