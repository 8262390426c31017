/*
 * Handles saving, closing and layout events of the lot-plan entry form. Saving starts in
 * Enregistrement, which validates and gathers values from the selected entry tab. It then hands
 * them to a Traitment: the processing callback updates _LotPlan, sends instructions to the
 * replicator and records any new internal id, and the completion callback refreshes the lists on
 * success. Shared state includes _LotPlan, _No_Interne, _EntMvts, _DicEnt, _Entmulti and _EngOk. A
 * successful send sets _EngOk, which makes closing the form send updates setting "maj" to
 * OpMaj.Suppression. Quantity navigation keeps _ListQte, a sorted list of distinct quantities, and
 * _IndexQte in step with the numeric box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AvControl;
using ObnoTor.VirtualForms;
using AvTextBox;
using Listes;
using DesignProgress;
using GestionVte.Lot.ClassWrites;
using GestionVte.Lot.GestionPromo.ClassWrites;
using LoadResources;
using LectureCodeBarres;
using RepGestionSQL;
using RepGestionBase.Replication;
using DalvaFen;
using RepClient;
using RepGestionBase;
using TemplateObjet;
using TelleLio;
using LienSGBDM;

namespace GestionVte.Lot
{
    sealed partial class SaisiePlanLot : TemplateRecord.BrowseForm
    {
        /// <summary>
        /// Closes and releases the four hotspot controls, then, only if a save has succeeded
        /// (_EngOk), queues updates on the lot plan and on every loaded stock movement header.
        /// </summary>
        private void SaisiePlanLot_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_VCtrlHotSpot != null)
                _VCtrlHotSpot.Close();
            _VCtrlHotSpot = null;
            if (_VCtrlHotSpot2 != null)
                _VCtrlHotSpot2.Close();
            _VCtrlHotSpot2 = null;
            if (_VCtrlHotSpot3 != null)
                _VCtrlHotSpot3.Close();
            _VCtrlHotSpot3 = null;
            if (_VCtrlHotSpot4 != null)
                _VCtrlHotSpot4.Close();
            _VCtrlHotSpot4 = null;
            // _EngOk is set only by the processing callbacks after the replicator answered OK, so
            // a form that never saved sends nothing here.
            if (_EngOk)
            {
                Instructions instructions = new Instructions();
                // Each update sets the "maj" column to OpMaj.Suppression on the row identified by
                // its No_Interne; one instruction for the lot plan plus one per entry in _EntMvts.
                instructions.Add(new InstructionUpdate("lotplan", new Field[] { new Field("maj", (int)OpMaj.Suppression) }, _LotPlan.No_Interne));
                foreach (PEntMvt EntMvt in _EntMvts)
                {
                    instructions.Add(new InstructionUpdate("entmvt", new Field[] { new Field("maj", (int)OpMaj.Suppression) }, EntMvt.No_Interne));
                }
                // The instructions travel as ContextDatas[0] and are sent by fin_TraitmentProc; no
                // completion handler is attached, so the form does not wait for or react to the
                // result.
                Traitment Sendtoremote = new Traitment();
                Sendtoremote.TraitmentProc += new Traitment.TraitmentEventHandler(fin_TraitmentProc);
                Sendtoremote.BeginExecute(Owner, instructions);
            }
        }

        /// <summary>
        /// Sends the close-time instructions; any answer other than RepProtocol.OK is raised as a
        /// RepException carrying the reply.
        /// </summary>
        private void fin_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            Instructions instructions = (Instructions)Source.ContextDatas[0];
            RepMessage Message = SGBDM.SendToReplicateur(Source, instructions);
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
            {
                throw new RepException(Message);
            }
        }

        /// <summary>
        /// Runs when the store selector has built its list: it preselects the stores of the current
        /// lot plan and moves focus to the label field.
        /// </summary>
        private void avMultiMag1_BrowseGenerated(object sender, EventArgs e)
        {
            if (_LotPlan != null)
                avMultiMag1.LoadListMags(_LotPlan.LotPlanMagasins.GetListMagasin());
            vLibelle.Focus();
            // Any internal id other than the empty string (a null id included) locks the store
            // choice, so stores can only be picked before the first save.
            if ((String)_No_Interne != "")
                avMultiMag1.Enabled = false;
        }

        /// <summary>
        /// Pins the header panel at its collapsed height; the minimum is lowered first so the
        /// smaller SplitterDistance is not held back by the 100-pixel minimum used when expanded.
        /// </summary>
        private void vRetractEntete_Collapsed(object sender, EventArgs e)
        {
            vBlock1.Panel1MinSize = 10;
            vBlock1.Panel1.AutoScrollMinSize = new Size(10, 10);
            vBlock1.IsSplitterFixed = true;
            vBlock1.SplitterDistance = vRetractEntete.CollapseSize.Height;
            vBlock1.FixedPanel = FixedPanel.Panel1;
        }

        /// <summary>
        /// Undoes the collapsed layout: the panel is unpinned before its size changes, and the
        /// 100-pixel minimum and 100×130 scroll area are restored before the distance is set.
        /// </summary>
        private void vRetractEntete_Expanded(object sender, EventArgs e)
        {
            vBlock1.FixedPanel = FixedPanel.None;
            vBlock1.Panel1.AutoScrollMinSize = new Size(100, 130);
            vBlock1.Panel1MinSize = 100;
            vBlock1.SplitterDistance = vRetractEntete.ExpandSize.Height;
            vBlock1.IsSplitterFixed = false;
        }

        /// <summary>
        /// Refreshes the lot list as the panel opens, then places the splitter so the bottom panel
        /// gets the expanded height.
        /// </summary>
        private void vModeleLot_Expanded(object sender, EventArgs e)
        {
            GeneListeLot();
            vBlock3.Panel2MinSize = 100;
            // Panel 2 sits at the bottom, so the distance is measured from the top: with Height
            // 600, SplitterWidth 4 and an expanded height of 200, the splitter lands at 396.
            vBlock3.SplitterDistance = vBlock3.Height - vBlock3.SplitterWidth - vModeleLot.ExpandSize.Height;
            vBlock3.IsSplitterFixed = false;
        }

        /// <summary>
        /// Shrinks the bottom panel to its collapsed height with the same top-down formula and
        /// locks the splitter so it cannot be dragged open.
        /// </summary>
        private void vModeleLot_Collapsed(object sender, EventArgs e)
        {
            vBlock3.Panel2MinSize = 10;
            vBlock3.SplitterDistance = vBlock3.Height - vBlock3.SplitterWidth - vModeleLot.CollapseSize.Height;
            vBlock3.IsSplitterFixed = true;
        }

        /// <summary>
        /// Keeps the retractable header's height equal to the space above the splitter after a
        /// manual drag.
        /// </summary>
        private void vBlock1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            vRetractEntete.Height = vBlock1.SplitterDistance;
        }

        /// <summary>
        /// Inverse of the formula used when the bottom panel expands, so the retractable panel
        /// follows the dragged splitter (600 − 396 − 4 = 200).
        /// </summary>
        private void vBlock3_SplitterMoved(object sender, SplitterEventArgs e)
        {
            vModeleLot.Height = vBlock3.Height - vBlock3.SplitterDistance - vBlock3.SplitterWidth;
        }

        /// <summary>
        /// Saves without reloading afterwards; Enregistrement returns true on a validation error,
        /// in which case the criterion selector is not advanced.
        /// </summary>
        private void vEngSuivant_Click(object sender, EventArgs e)
        {
            if (Enregistrement(false))
                return;
            if (vTabSaisie.SelectedTab == vTabLotQ)
                avListeRecherCriteres1.OnSuivant();
        }

        /// <summary>
        /// Saves and asks for a reload: Lecture = true becomes ContextDatas[8], which
        /// Enregistrement_TraitmentComplete checks.
        /// </summary>
        private void vOk_Click(object sender, EventArgs e)
        {
            Enregistrement(true);
        }

        /// <summary>
        /// Returns true only when CheckData reports an error; otherwise starts an asynchronous save
        /// for the selected tab and returns false at once, before the save has finished.
        /// </summary>
        private bool Enregistrement(bool Lecture)
        {
            bool isError = CheckData();
            if (isError)
                return true;
            // Quantity tab: the arguments become ContextDatas[0..9] in the order read by
            // Enregistrement_TraitmentProc; the list and dictionary are cloned so the save works
            // on a snapshot, not on the live grid data.
            if (vTabSaisie.SelectedTab == vTabLotQ)
            {
                Traitment Traite1 = new Traitment();
                Traite1.TraitmentProc += new Traitment.TraitmentEventHandler(Enregistrement_TraitmentProc);
                Traite1.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Enregistrement_TraitmentComplete);
                Traite1.BeginExecute(this, avDateDeb.IsUsed, avDateDeb.Date, avDateFin.IsUsed, avDateFin.Date, avMultiMag1.GetListMags(), vLibelle.Text,
                                     AutoObject.StaticClone(vSaisieLotQuantite.Liste), AutoObject.StaticClone(vSaisieLotQuantite.DicSaisieLot), Lecture, vTabSaisie.SelectedTab == vTabLotQ);
            }
            else if (vTabSaisie.SelectedTab == vTabModele)
            {
                // Model tab: every quantity row gets the header values typed in champModele1
                // before the save, with codes and labels lowercased and trimmed.
                foreach (DonneeSaisieQte Donnee in vListeQuantiteLot.Liste)
                {
                    Donnee.Code_Modele = champModele1.avModele.Text.ToLower().Trim();
                    Donnee.LibelleCrit = champModele1.vLibelleCritere.Text.ToLower().Trim();
                    Donnee.LibelleModele = champModele1.vLibelleModele.Text.ToLower().Trim();
                    // An empty category, level or sub-family choice is stored as "16384", while
                    // collection, label, size grid, tax group, brand and season are copied as they
                    // are, even when empty.
                    if (champModele1.avCat1.Choix != "")
                        Donnee.No_Categorie1 = champModele1.avCat1.Choix;
                    else
                        Donnee.No_Categorie1 = "16384";
                    if (champModele1.avCat2.Choix != "")
                        Donnee.No_Categorie2 = champModele1.avCat2.Choix;
                    else
                        Donnee.No_Categorie2 = "16384";
                    if (champModele1.avCat3.Choix != "")
                        Donnee.No_Categorie3 = champModele1.avCat3.Choix;
                    else
                        Donnee.No_Categorie3 = "16384";
                    if (champModele1.avCat4.Choix != "")
                        Donnee.No_Categorie4 = champModele1.avCat4.Choix;
                    else
                        Donnee.No_Categorie4 = "16384";
                    Donnee.No_Collection = champModele1.avCollection.Choix;
                    Donnee.No_Etiquette = champModele1.avEtiquette.Choix;
                    Donnee.No_Grille_Taille = avGrille.Choix;
                    Donnee.No_Groupe_Taxe = champModele1.avTaxes.Choix;
                    Donnee.No_Marque = champModele1.avMarque.Choix;
                    if (champModele1.avNiveau1.Choix != "")
                        Donnee.No_Niveau1 = champModele1.avNiveau1.Choix;
                    else
                        Donnee.No_Niveau1 = "16384";
                    if (champModele1.avNiveau2.Choix != "")
                        Donnee.No_Niveau2 = champModele1.avNiveau2.Choix;
                    else
                        Donnee.No_Niveau2 = "16384";
                    if (champModele1.avNiveau3.Choix != "")
                        Donnee.No_Niveau3 = champModele1.avNiveau3.Choix;
                    else
                        Donnee.No_Niveau3 = "16384";
                    if (champModele1.avNiveau4.Choix != "")
                        Donnee.No_Niveau4 = champModele1.avNiveau4.Choix;
                    else
                        Donnee.No_Niveau4 = "16384";
                    Donnee.No_Saison = champModele1.avSaison.Choix;
                    if (champModele1.avSousFamille.Choix != "")
                        Donnee.No_Sous_famille = champModele1.avSousFamille.Choix;
                    else
                        Donnee.No_Sous_famille = "16384";
                }
                Traitment Traite1 = new Traitment();
                Traite1.TraitmentProc += new Traitment.TraitmentEventHandler(Enregistrement_TraitmentProc);
                Traite1.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Enregistrement_TraitmentComplete);
                // Same snapshot as the quantity tab, but the last argument is false here, so
                // ContextDatas[9] (_Auto) is false for model saves and true for quantity saves.
                Traite1.BeginExecute(this, avDateDeb.IsUsed, avDateDeb.Date, avDateFin.IsUsed, avDateFin.Date, avMultiMag1.GetListMags(), vLibelle.Text,
                                     AutoObject.StaticClone(vListeQuantiteLot.Liste), AutoObject.StaticClone(vListeQuantiteLot.DicSaisieLot), Lecture, vTabSaisie.SelectedTab == vTabLotQ);
            }
            else if (vTabSaisie.SelectedTab == vTabEnsemble)
            {
                bool dateDebUsed = avDateDeb.IsUsed;
                DateTime dateDeb = avDateDeb.Date;
                bool dateFinUsed = avDateFin.IsUsed;
                DateTime dateFin = avDateFin.Date;
                List<String> listMag = avMultiMag1.GetListMags();
                String libelle = vLibelle.Text;
                // An unused date is stored as DateTime.MinValue.
                if (dateDebUsed)
                    _LotPlan.DateDebut = dateDeb;
                else
                    _LotPlan.DateDebut = DateTime.MinValue;

                if (dateFinUsed)
                    _LotPlan.DateFin = dateFin;
                else
                    _LotPlan.DateFin = DateTime.MinValue;
                // The store list is rebuilt from the selector and handed to Implementation, keyed
                // by the current No_Interne, which is still empty for a new plan.
                TLotPlanMagasins LotPlanMagasins = new TLotPlanMagasins();
                foreach (String No_Magasin in listMag)
                {
                    LotPlanMagasins.Add(new TLotPlanMagasin(_LotPlan.No_Interne, No_Magasin));
                }
                _LotPlan.LotPlanMagasins.Implementation(LotPlanMagasins);
                _LotPlan.Libelle = libelle;
                _LotPlan.No_Collection = _No_Collection;
                _LotPlan.Entmulti = _Entmulti;
                _LotPlan.Maj = OpMaj.Modification;
                Instructions instructions = _LotPlan.InstructionWrite();
                // When the lot plan produced instructions, the promotion write is nested in
                // _LotPlan.Instruction.Instructions; otherwise it becomes the only entry of the
                // list sent.
                if (instructions.Count != 0)
                    _LotPlan.Instruction.Instructions.Add(saisiePormo1.InstructionWrite(_No_Interne));
                else
                    instructions.Add(saisiePormo1.InstructionWrite(_No_Interne));
                Traitment Traite1 = new Traitment();
                Traite1.TraitmentProc += new Traitment.TraitmentEventHandler(EnregistrementEnsemble_TraitmentProc);
                Traite1.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(EnregistrementEnsemble_TraitmentComplete);
                Traite1.BeginExecute(this, instructions, Lecture);
            }
            // Cleared as soon as the save is started, whichever tab is selected, before the
            // replicator has answered.
            vSaisieLotQuantite.Modification = false;
            return false;
        }

        /// <summary>
        /// On success, points both browses at the saved lot plan, refreshes the visible one, starts
        /// a fresh promotion group and locks the store choice.
        /// </summary>
        private void EnregistrementEnsemble_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                bool Lecture = (bool)Source.ContextDatas[1];
                // Quotes in the id are doubled for the SQL literal, and a null id becomes an empty
                // string.
                bModeleLot.SqlAddWhere = String.Format("lo.no_lotplan = '{0}'", ((String)_No_Interne ?? "").Replace("'", "''"));
                bElement.SqlAddWhere = String.Format("pg.no_lotplan = '{0}'", ((String)_No_Interne ?? "").Replace("'", "''"));
                GeneListeLot();
                saisiePormo1.PromoGroup = new TPromoGroup();
                saisiePormo1.Focus();
                avMultiMag1.Enabled = false;
            }
        }

        /// <summary>
        /// Sends the combined-tab instructions; when there are none, nothing is sent and _EngOk
        /// keeps its value.
        /// </summary>
        private void EnregistrementEnsemble_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            Instructions instructions = (Instructions)Source.ContextDatas[0];
            if (instructions.Count > 0)
            {
                RepMessage Message = SGBDM.SendToReplicateur(Source, instructions);
                if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                {
                    throw new RepException(Message);
                }
                // The replicator returns the ids it assigned as XML in StrErr, read into
                // NoReturns.
                NoReturns noReturns = SerializableXml<NoReturns>.LoadFromXML(Message.StrErr);

                //new ID ?
                if (_LotPlan.No_Interne == "")
                {
                    String newNoInterne = noReturns.ReturnNo_Interne("lotplan");
                    if (newNoInterne.Length != 0)
                    {
                        // _No_Interne is also read by the UI handlers, so the write is taken under
                        // a lock on the form.
                        lock (this)
                        {
                            _No_Interne = newNoInterne;
                        }
                        _LotPlan.SetNoInterne(newNoInterne);
                        _LotPlan.ForceNew();
                    }
                }
                _EngOk = true;
            }
        }

        /// <summary>
        /// ContextDatas[8] is the Lecture flag: after OK on the quantity tab the quantities for the
        /// current criterion are reloaded; after a model save the model entry is cleared and
        /// reopened for the next model.
        /// </summary>
        private void Enregistrement_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                if ((bool)Source.ContextDatas[8] && vTabSaisie.SelectedTab == vTabLotQ)
                    _LectureModeleQte(avListeRecherCriteres1.Choix);
                bModeleLot.SqlAddWhere = String.Format("lo.no_lotplan = '{0}'", ((String)_No_Interne ?? "").Replace("'", "''"));
                bElement.SqlAddWhere = String.Format("pg.no_lotplan = '{0}'", ((String)_No_Interne ?? "").Replace("'", "''"));
                GeneListeLot();
                if (vTabSaisie.SelectedTab == vTabModele)
                {
                    _ClearLot();
                    _EnabledLot();
                    avCritModSelect1.Focus();
                }
                avMultiMag1.Enabled = false;
            }
        }

        /// <summary>
        /// Unpacks the snapshot passed by Enregistrement (index 8, Lecture, is used only by the
        /// completion handler), applies it to _LotPlan and sends the instructions produced by
        /// GenerationInstruction.
        /// </summary>
        private void Enregistrement_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            bool _DateDebUsed = (bool)Source.ContextDatas[0];
            DateTime _DateDeb = (DateTime)Source.ContextDatas[1];
            bool _DateFinUsed = (bool)Source.ContextDatas[2];
            DateTime _DateFin = (DateTime)Source.ContextDatas[3];
            List<String> _ListMag = (List<String>)Source.ContextDatas[4];
            String _Libelle = (String)Source.ContextDatas[5];
            List<DonneeSaisieQte> _lstM = (List<DonneeSaisieQte>)Source.ContextDatas[6];
            Dictionary<String, DonneeSaisieLot> _dicSL = (Dictionary<String, DonneeSaisieLot>)Source.ContextDatas[7];
            bool _Auto = (bool)Source.ContextDatas[9];
            if (_DateDebUsed)
                _LotPlan.DateDebut = _DateDeb;
            else
                _LotPlan.DateDebut = DateTime.MinValue;

            if (_DateFinUsed)
                _LotPlan.DateFin = _DateFin;
            else
                _LotPlan.DateFin = DateTime.MinValue;
            TLotPlanMagasins LotPlanMagasins = new TLotPlanMagasins();
            foreach (String No_Magasin in _ListMag)
            {
                LotPlanMagasins.Add(new TLotPlanMagasin(_LotPlan.No_Interne, No_Magasin));
            }
            _LotPlan.LotPlanMagasins.Implementation(LotPlanMagasins);
            _LotPlan.Libelle = _Libelle;
            _LotPlan.No_Collection = _No_Collection;
            _LotPlan.Entmulti = _Entmulti;
            _LotPlan.Maj = OpMaj.Modification;

            // _DicEnt and _EntMvts carry the stock movement headers read after the previous save,
            // so a later save can build on them.
            Instructions instructions = _LotPlan.GenerationInstruction(_lstM, _dicSL, _DicEnt, _EntMvts, _Auto);
            if (instructions.Count > 0)
            {
                RepMessage Message = SGBDM.SendToReplicateur(Source, instructions);
                if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                {
                    throw new RepException(Message);
                }
                NoReturns noReturns = SerializableXml<NoReturns>.LoadFromXML(Message.StrErr);

                //new ID ?
                if (_LotPlan.No_Interne == "")
                {
                    String newNoInterne = noReturns.ReturnNo_Interne("lotplan");
                    if (newNoInterne.Length != 0)
                    {
                        lock (this)
                        {
                            _No_Interne = newNoInterne;
                        }
                        _LotPlan.SetNoInterne(newNoInterne);
                        _LotPlan.ForceNew();
                    }
                }

                // When the replicator created a stock movement header, its id is used to reload
                // the headers so _EntMvts and _DicEnt match the database.
                String noInterneEnt = noReturns.ReturnNo_Interne("entmvt");
                if (noInterneEnt != null && noInterneEnt != "")
                {
                    SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
                    Reader.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readent_RawTraitement);
                    Reader.Execute(Source, noInterneEnt);
                }
                // Set only after an OK answer with at least one instruction; this is what makes
                // FormClosed send its updates.
                _EngOk = true;
            }
        }

        /// <summary>
        /// Rebuilds _EntMvts and the per-store dictionary from the header id passed as the reader's
        /// context; Dictionary.Add throws if two headers share a No_Magasin.
        /// </summary>
        private void readent_RawTraitement(SQLDirectReader Reader)
        {
            String _NoInterneEnt = (String)Reader.ContextDatas[0];
            _EntMvts = PEntMvts.CreateOnNo_EntMvt(_NoInterneEnt, Reader);
            _DicEnt.Clear();
            foreach (PEntMvt _Ent in _EntMvts)
            {
                _DicEnt.Add(_Ent.No_Magasin, _Ent);
                // With several headers, _Entmulti ends with the value of the last one enumerated.
                _Entmulti = _Ent.Entmulti;
            }
        }

        private void vNumericUpDown1_DataChanged(object sender, EventArgs e)
        {
            _ActiveQte();
        }

        /// <summary>
        /// Steps to the next smaller quantity in _ListQte and applies it; nothing happens at the
        /// first entry.
        /// </summary>
        private void vQtePre_Click(object sender, EventArgs e)
        {
            if (_IndexQte > 0)
            {
                _IndexQte -= 1;
                if (_ListQte.Count > 0 && _IndexQte < _ListQte.Count)
                {
                    vNumericQte.ValueInt = _ListQte[_IndexQte];
                    _ActiveQte();
                    _AfficheBoutonQte();
                }
            }
        }

        /// <summary>
        /// Steps to the next larger quantity; the bounds check keeps _IndexQte within the list.
        /// </summary>
        private void vQteSui_Click(object sender, EventArgs e)
        {
            if (_IndexQte < _ListQte.Count - 1)
            {
                _IndexQte += 1;
                if (_ListQte.Count > 0 && _IndexQte < _ListQte.Count)
                {
                    vNumericQte.ValueInt = _ListQte[_IndexQte];
                    _ActiveQte();
                    _AfficheBoutonQte();
                }
            }
        }

        /// <summary>
        /// Builds the sorted distinct quantities from the current value and every QteLot entered:
        /// with value 3 and entries 2, 5, 3 the list is [2, 3, 5] and _IndexQte is 1, so both
        /// buttons are enabled.
        /// </summary>
        private void _CalculListQte()
        {
            _ListQte.Clear();
            _ListQte.Add(vNumericQte.ValueInt);
            foreach (DonneeSaisieLot _Saisie in vSaisieLotQuantite.DicSaisieLot.Values)
            {
                if (_ListQte.IndexOf(_Saisie.QteLot) < 0)
                {
                    _ListQte.Add(_Saisie.QteLot);
                }
            }
            _ListQte.Sort();
            _IndexQte = _ListQte.IndexOf(vNumericQte.ValueInt);
            _AfficheBoutonQte();
        }

        /// <summary>
        /// Applies the box value to the quantity grid only when it differs, so repeated calls for
        /// the same value do not rebuild the grid; the rebuild is synchronous and editing starts in
        /// the first cell.
        /// </summary>
        private void _ActiveQte()
        {
            if (vSaisieLotQuantite.QteLot != vNumericQte.ValueInt)
            {
                vSaisieLotQuantite.QteLot = vNumericQte.ValueInt;
                vSaisieLotQuantite.ActiveFocus = true;
                vSaisieLotQuantite.GeneListeNonThread();
                vSaisieLotQuantite.EditPremiereCase();
            }
        }

        private void _AfficheBoutonQte()
        {
            vQtePre.Enabled = _IndexQte > 0;
            // Next is enabled only for an index from 0 to Count − 2: with [2, 3, 5] and index 2 it
            // is disabled, and an index of −1 disables both buttons.
            vQteSui.Enabled = !(_IndexQte < 0 | _IndexQte >= _ListQte.Count - 1);
        }

        private void SaisieLotQuantite_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            _CalculListQte();
        }

        /// <summary>
        /// Restores the user's auto options for both grids, stored under two separate sections, and
        /// the last entry tab (default 0), then applies the tab rules.
        /// </summary>
        private void SaisiePlanLot_ApresLectureXml(object sender, EventArgs e)
        {
            vSaisieLotQuantite._AutoMag = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Lot, Promos", "AutoMag", false);
            vSaisieLotQuantite._AutoTaille = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Lot, Promos", "AutoTaille", false);
            vSaisieLotQuantite._AutoQteMax = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Lot, Promos", "AutoQteMax", false);

            vListeQuantiteLot._AutoMag = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Lot, Promos lot", "AutoMag", false);
            vListeQuantiteLot._AutoTaille = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Lot, Promos lot", "AutoTaille", false);
            vListeQuantiteLot._AutoQteMax = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Lot, Promos lot", "AutoQteMax", false);

            vTabSaisie.SelectedIndex = (int)Parametre.CurrentUser.ConfortParams.GetParam("Lot, Promos", "Saisie", 0);
            _ContoleTab();
        }

        /// <summary>
        /// Mirror of SaisiePlanLot_ApresLectureXml: section and key names must match there for the
        /// settings to be read back.
        /// </summary>
        private void SaisiePlanLot_AvantSauvegardXml(object sender, EventArgs e)
        {
            Parametre.CurrentUser.ConfortParams.SetParam("Lot, Promos", "AutoMag", vSaisieLotQuantite._AutoMag);
            Parametre.CurrentUser.ConfortParams.SetParam("Lot, Promos", "AutoTaille", vSaisieLotQuantite._AutoTaille);
            Parametre.CurrentUser.ConfortParams.SetParam("Lot, Promos", "AutoQteMax", vSaisieLotQuantite._AutoQteMax);

            Parametre.CurrentUser.ConfortParams.SetParam("Lot, Promos lot", "AutoMag", vListeQuantiteLot._AutoMag);
            Parametre.CurrentUser.ConfortParams.SetParam("Lot, Promos lot", "AutoTaille", vListeQuantiteLot._AutoTaille);
            Parametre.CurrentUser.ConfortParams.SetParam("Lot, Promos lot", "AutoQteMax", vListeQuantiteLot._AutoQteMax);

            Parametre.CurrentUser.ConfortParams.SetParam("Lot, Promos", "Saisie", vTabSaisie.SelectedIndex);
        }

        /// <summary>
        /// Refreshes only the browse on the selected list tab, and nothing while the bottom panel
        /// is collapsed.
        /// </summary>
        private void GeneListeLot()
        {
            if (!vModeleLot.IsCollapsed)
            {
                if (vTabListe.SelectedTab == vTabMPlan)
                {
                    bModeleLot.GeneListe();
                }
                else
                {
                    bElement.GeneListe();
                }
            }
        }

        private void SaisiePlanLot_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // The numeric keypad plus key adds the model currently chosen in the selector,
                // like the add button.
                case Keys.Add:
                    _AddModeleLot(avCritModSelect1.Choix);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the entry list only when the edited cell actually changed.
        /// </summary>
        private void vListModeleLot_ValideChampSaisie(object sender, EventArgsEdit e)
        {
            if (vListModeleLot.Modif)
                CreateListeSaisie();
        }

        private void vAddModele_Click(object sender, EventArgs e)
        {
            _AddModeleLot(avCritModSelect1.Choix);
        }

        private void avCritModSelect1_ApresSelectionParBouton(object source, BrowseEventDataArgs e)
        {
            _AddModeleLot(avCritModSelect1.Choix);
        }

        /// <summary>
        /// Removes the selected model after a confirmation that defaults to No, then reassigns the
        /// size grid and rebuilds the generated model and the entry list from the remaining models.
        /// </summary>
        private void vSupModele_Click(object sender, EventArgs e)
        {
            if (vListModeleLot.SelectValide())
            {
                if (MessageBox.Show(this, LoadPack.Translate("Voulez-vous réellement supprimer ce modèle du lot?"), LoadPack.Translate("Attention"),
                                 MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    ModeleAddLot _Modif = (ModeleAddLot)vListModeleLot.ChampDeReference;
                    vListModeleLot.Liste.Remove(_Modif);
                    vListModeleLot.Items.RemoveAt(vListModeleLot.Selected);
                    // Keeps the selection on the last remaining row after removing the final one;
                    // with an empty list it becomes −1.
                    if (vListModeleLot.Selected >= vListModeleLot.Items.Count)
                        vListModeleLot.Selected = vListModeleLot.Items.Count - 1;
                    vListModeleLot.Invalidate();
                    avCritModSelect1.Focus();
                    AutoAffectationGT(true);
                    GenerationModele();
                    CreateListeSaisie();
                    avCritModSelect1.ResetObject();
                }
            }
        }

        private void avCritModSelect1_EvRechercheTerminee(object sender, EventArgsSelect e)
        {
            // A finished search passes a QueVeuxTu.RetourArticle whose No_CritMod is the model
            // added.
            _AddModeleLot(((QueVeuxTu.RetourArticle)e.Parametre).No_CritMod);
        }

        /// <summary>
        /// Starts the size-grid processing with the chosen grid as context, unless _Modif is set.
        /// </summary>
        private void avRechGrille_DataValidated(object sender, EventArgs e)
        {
            if (_Modif)
                return;
            Traitment Traite1 = new Traitment();
            Traite1.TraitmentProc += new Traitment.TraitmentEventHandler(traiGt_TraitmentProc);
            Traite1.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(traiGt_TraitmentComplete);
            Traite1.BeginExecute(this, avGrille.Choix);
        }

        /// <summary>
        /// Opening a row in the lot browse is redirected: custom data 0 is the model quantity, and
        /// a quantity other than 1 opens the quantity tab on that quantity and forces custom data 1
        /// as the criterion, while 1 loads the model into the model tab.
        /// </summary>
        private void bModeleLot_EventModification(object sender, BrowseEventDataArgs e)
        {
            if (bModeleLot.SelectValide())
            {
                int QteModele = (int)bModeleLot.GetCustomData(0);
                if (QteModele != 1)
                {
                    vTabSaisie.SelectedTab = vTabLotQ;
                    vNumericQte.Value = QteModele;
                    avListeRecherCriteres1.SetForceSelection(Convert.ToString(bModeleLot.GetCustomData(1)));
                }
                else
                {
                    vTabSaisie.SelectedTab = vTabModele;
                    _ClearLot();
                    _LectureModeleLot((String)bModeleLot.ChampDeReference);
                }
            }
            // Always cancelled, even without a valid selection, so the browse never runs its own
            // modification.
            e.Cancel = true;
        }
    }
}
