/*
 * Closes the current sale debit at the till and then prints its documents. FinDeDebit checks the
 * debit's discount, voucher, rights and loyalty-card rules, then works on a clone: it creates
 * vouchers, adjusts points, attaches an updated card copy and packs the clone into a Traitment
 * whose work runs an SQL reader. The Traitment is handed to `_ControleSoldeFT`, directly or after
 * a unit-price authorization, with input locked. On success, the completion handler prints the
 * receipt and any cheque, deferred-payment, prepaid-card or invoice output, then starts a new
 * debit. The remaining helpers feed the customer display queue, and the `Run` overloads forward
 * with null arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

using AvControl;
using ObnoTor;
using DesignProgress;

using GestionBase;
using GestionBase.Carte;
using GestionBase.ClassWrite;
using GestionVte.Lot.GestionPromo;
using IOLicence;
using DalvaFen;
using RepGestionBase.Utilitaire.MessageLog;
using RepGestionSQL;
using Listes;
using Parametre;
using EditionsSpec.Facture;
using Port;
using LoadResources;
using LienSGBDM;
using TemplateObjet;

namespace Ventes {
	public partial class OVentes {

		/// <summary>
		/// Returns true when a check stops validation, with focus moved to the control to correct.
		/// Returns false when `_Verrou` is set, when the debit is empty or its total is nonzero
		/// (after a hotspot), or once the Traitment has been handed on.
		/// </summary>
		public bool FinDeDebit() {
			TModReg remiseBon, remiseManuelle;
			TPoint point;
			int solde;
			TLigVte.TInfoCadeaux infoCadeaux;
			int qteOffert;
			TFidelite fidelite;

			if (_Verrou) return false;
			// Validation proceeds only if the debit has at least one line or payment and
			// `_TotalDebit` is exactly zero; otherwise the else branch shows a hotspot and returns
			// false.
			if (((_DebitEncours.DetVtes.Count != 0) || (_DebitEncours.ModRegs.Count != 0)) && (_TotalDebit == 0)) {
				if (_DebitEncours.ModRegs.RechercherReg(ComportementReglement.BonAchatSurplus) != null) {
					// When a surplus-voucher payment is present, `_MessageFc` decides; its true
					// result stops validation here.
					if (_MessageFc()) return true;
				}

				remiseBon = _DebitEncours.ModRegs.RechercherRemise(ComportementReglement.EspecesBon | ComportementReglement.BonAchatConsommation);
				if (remiseBon != null) {
					// Absolute values are compared, so the sign of Rg does not matter: a voucher
					// discount of -60 against a `TotalDetVte` of 50 gives 60 > 50 and stops
					// validation.
					if (Math.Abs(remiseBon.Rg) > Math.Abs(TotalDetVte)) {
						new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994978);
						_FenetreVente.ControlRecherche.Focus();
						return true;
					}
				}
				remiseManuelle = _DebitEncours.ModRegs.RechercherRemise(ComportementReglement.Remise);
				if (remiseManuelle != null) {
					// A manual discount outside quarantine with a nonzero amount needs either the
					// `Autorisation_RE` right or a non-empty `Libelle` on the debit; without
					// either, focus goes to the note control.
					if (remiseManuelle.Quarantaine == 0 && remiseManuelle.Rg != 0) {
						if (!(LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Autorisation_RE) || _DebitEncours.Libelle != "")) {
							new VCtrlHotSpot(_FenetreVente.ControlNote, 150995042);
							_FenetreVente.ControlNote.Focus();
							return true;
						}
					}
				}
				if (InfoVente.Carte != null) {
					if (InfoVente.Carte.TypeCarte.OptionCarte is TPoint) {
						point = (TPoint)InfoVente.Carte.TypeCarte.OptionCarte;

						// Point balance after the sale: card points plus points earned by this
						// debit, minus each gift's point cost times quantity. For example, 100 +
						// 20 - 2×70 = -20, which blocks a positive sale.
						solde = InfoVente.Carte.N_Point + _DebitEncours.N_Point;
						foreach (TLigVte.TInfoCadeaux infoCadeaux2 in _DebitEncours.ListCadeaux.Values) {
							infoCadeaux = infoCadeaux2;
							solde -= infoCadeaux.Point * infoCadeaux.Qte;
						}
						if (solde < 0 && TotalDetVte > 0) {
							new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994978);
							_FenetreVente.ControlRecherche.Focus();
							return true;
						}
					} else if (InfoVente.Carte.TypeCarte.OptionCarte is TFidelite) {
						// For a TFidelite card, `FPoint` is the allowance, and only gifts carrying
						// an article number consume it.
						qteOffert = _DebitEncours.FPoint;
						fidelite = (TFidelite)InfoVente.Carte.TypeCarte.OptionCarte;
						foreach (TLigVte.TInfoCadeaux infoCadeaux3 in _DebitEncours.ListCadeaux.Values) {
							infoCadeaux = infoCadeaux3;
							if (infoCadeaux.No_Article != "") {
								qteOffert -= infoCadeaux.Point * infoCadeaux.Qte;
							}
						}
						if (qteOffert < 0 && TotalDetVte > 0) {
							new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994978);
							_FenetreVente.ControlRecherche.Focus();
							return true;
						}
					}
				}

				// The Traitment's work runs `TraitmentFt_TraitmentProc`; its completion and cancel
				// handlers depend on `EnModif` below.
				Traitment TraitmentFt = new Traitment();
				TraitmentFt.TraitmentProc += new Traitment.TraitmentEventHandler(TraitmentFt_TraitmentProc);
				// Every later step edits LigVte, the object put into ContextData, and leaves
				// `_DebitEncours` itself unchanged.
				TLigVte LigVte = (TLigVte)_DebitEncours.Clone();
				if (LigVte.FlagReset) {
					LigVte.AnnuleBonnusCarte();
				}
				// In modification mode, completion only unlocks input: there is no printing, no
				// `InitNewDebit` and no cancel handler.
				if (EnModif) {
					TraitmentFt.TraitmentComplete += delegate(Traitment Source2, Exception Error, ref bool ExceptionHandled) {
						_VerrouSaisie(false);
					};
				} else {
					TraitmentFt.TraitmentComplete +=
						new Traitment.TraitmentCompleteEventHandler(TraitmentFt_TraitmentComplete_GraphicProc);

					TraitmentFt.Canceling += new EventHandler(TraitmentFt_Canceling);
				}
				
				// Input is locked before any authorization prompt; only the completion handlers or
				// the cancel handler unlock it again.
				_Validation = true;
				_VerrouSaisie(true);

				if (InfoVente.Carte != null) {
					// `cheque` decides whether monetary gifts become vouchers; `point2` marks a
					// TPoint card for the point adjustment inside the loop.
					bool cheque = false, point2 = false;
					if (InfoVente.Carte.TypeCarte.OptionCarte is TPoint) {
						TPoint point3 = (TPoint)InfoVente.Carte.TypeCarte.OptionCarte;
						cheque = point3.Cheque;
						point2 = true;
					} else if (InfoVente.Carte.TypeCarte.OptionCarte is TFidelite) {
						fidelite = (TFidelite)InfoVente.Carte.TypeCarte.OptionCarte;
						// A fidelity card issues gift vouchers only when the debit is not flagged
						// Cadeaux.
						cheque = fidelite.Cheque && !_DebitEncours.Cadeaux;
					}
					
					foreach (TLigVte.TInfoCadeaux infoCadeaux4 in _DebitEncours.ListCadeaux.Values) {
						// Monetary gifts without an article become one consumable voucher per unit
						// of quantity: Qte 3 with Montant 10 adds three vouchers of 10 to
						// LigVte.Bons.
						if ((infoCadeaux4.Montant != 0) && (infoCadeaux4.No_Article == "") && cheque) {
							for (int i = 0; i < infoCadeaux4.Qte; i++) {
								TBon bon = new TBon();
								bon.Date_Emis = InfoVente.Date_Vte;
								bon.Libelle = LoadPack.StringFormat("Création sur fidélisation : {0:d}", bon.Date_Emis);
								bon.Montant = infoCadeaux4.Montant;
								bon.No_Monnaies = InfoVente.No_Monnaies;
								bon.Type_Bon = TType_Bon.BonConsommable;
								TemplateObjet.ParamsControl.TypeParametre.OptionsBon OpBon = quaveZa.ParamVente.OptionVente.SelectParamBon(bon.Type_Bon);
								// The validity date is set only when the voucher type's parameters
								// give a positive number of days; otherwise it is left as the new
								// TBon has it.
								if (OpBon.NombreJours > 0) {
									bon.Date_Validite = InfoVente.Date_Vte.AddDays(OpBon.NombreJours);
								}
								bon.SetCarte(InfoVente.Carte);
								bon.No_LigVte = LigVte.No_Interne;
								LigVte.Bons.Add(bon);
							}
						}
						if (point2) {
							point = (TPoint)InfoVente.Carte.TypeCarte.OptionCarte;
							// Without ResetPoint, each gift's cost is subtracted from the debit's
							// points. With ResetPoint, N_Point becomes the negative of the card
							// balance (card 250 gives -250), so the card copy at the step below
							// ends at 250 + (-250) = 0.
							if (!point.ResetPoint)
								LigVte.N_Point -= (infoCadeaux4.Point * infoCadeaux4.Qte);
							else
								LigVte.N_Point = -InfoVente.Carte.N_Point;
						}
					}
				}
				// The completion handler prints only when DebitEnAttente is false, so this clone
				// is always treated as a finished debit.
				LigVte.DebitEnAttente = false;

				if (InfoVente.Carte != null) {
					// The card is cloned and this debit's counters are added to the clone, so
					// LigVte carries the after-sale card totals; `InfoVente.Carte` itself is not
					// modified here.
					LigVte.SetCarte((LCarte)InfoVente.Carte.Clone());
					LigVte.Carte.N_Article += LigVte.N_Article;
					LigVte.Carte.N_Passage += LigVte.N_Passage;
					LigVte.Carte.N_Point += LigVte.N_Point;
					LigVte.Carte.Vente += LigVte.Vente;
					LigVte.Carte.Montant_Cadeaux += LigVte.MontantCadeaux;
				} else LigVte.SetCarte(null);

				foreach (TModReg modreg in LigVte.ModRegs) {
					// Quarantined payments are skipped. Masking with `Type_Reglement` isolates the
					// payment kind, and only the five voucher kinds below are processed.
					if (modreg.Quarantaine == TypeQuarantaine.Quarantaine) continue;
					
					switch (modreg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) {
						case ComportementReglement.BonCadeaux:
						case ComportementReglement.AutreBon:
						case ComportementReglement.BonAchatConsommation:
						case ComportementReglement.Avoir:
						case ComportementReglement.ChangeBonAchat:
							// An issuing payment gets a voucher, reusing BonEmit when present,
							// with amount -Rg: Rg -15 issues a voucher of 15. An encashing payment
							// instead stamps the returned voucher with the sale date.
							if ((modreg.Reglement.ComportementReglement & ComportementReglement.EmissionBon) != 0) {
								TBon bon;
								if (modreg.BonEmit != null) {
									bon = modreg.BonEmit;
								} else {
									bon = new TBon();
								}
								bon.Date_Emis = InfoVente.Date_Vte;
								bon.Libelle = LoadPack.StringFormat("Création Automatique : {0:d}", bon.Date_Emis);
								bon.Montant = -modreg.Rg;
								bon.No_Monnaies = InfoVente.No_Monnaies;
								
								bon.Quarantaine = 0;
								switch (modreg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) {
									case ComportementReglement.Avoir:
										bon.Type_Bon = TType_Bon.AvoirCommercial;
										break;
									case ComportementReglement.AutreBon:
										bon.Type_Bon = TType_Bon.SurplusEchange;
										break;
									case ComportementReglement.BonAchatConsommation:
										bon.Type_Bon = TType_Bon.BonConsommation;
										break;
									case ComportementReglement.BonCadeaux:
										bon.Type_Bon = TType_Bon.Bon_d_achat;
										break;
									case ComportementReglement.ChangeBonAchat:
										bon.Type_Bon = TType_Bon.BonConsommable;
										break;
								}
								TemplateObjet.ParamsControl.TypeParametre.OptionsBon OpBon = quaveZa.ParamVente.OptionVente.SelectParamBon(bon.Type_Bon);
								if (OpBon.NombreJours > 0) {
									bon.Date_Validite = InfoVente.Date_Vte.AddDays(OpBon.NombreJours);
								}
								bon.SetCarte(InfoVente.Carte);
								modreg.SetBonEmis(bon);
							} else if ((modreg.Reglement.ComportementReglement & ComportementReglement.Encaissement) != 0) {
								modreg.BonRetour.Date_Retour = InfoVente.Date_Vte;
							}
							break;
					}
				}
				// The slot order matters: the completion handler reads index 0 as the TLigVte.
				TraitmentFt.ContextData = new object[] {
					LigVte,
					TemplateObjet.AutoObject.StaticClone(_DebitEncours.ListCadeaux),
					InfoVente.Vendeur.Clone()
				};
				// DiffPVU flags any active line whose saved price is nonzero and differs from PV.
				// SoldeFT flags a line whose |PV×QT| exceeds |PVT|, e.g. PV 10, QT 3, PVT 25 gives
				// 30 > 25.
				bool DiffPVU = false;
				bool SoldeFT = false;

				foreach (TDetVte modreg in LigVte.DetVtes) {
					if (modreg.Quarantaine == TypeQuarantaine.Quarantaine) continue;
					if (modreg.PV_Sauv != 0 && modreg.PV_Sauv != modreg.PV)
						DiffPVU = true;
					if (Math.Abs(modreg.PV * modreg.QT_Vte) > Math.Abs(modreg.PVT))
						SoldeFT = true;
				}
				if (DiffPVU) {
					MsgLogin CodeV = new MsgLogin();
					CodeV.Caisse = InfoVente.Caisse;
					CodeV.CodeMagasin = InfoVente.Code_Magasin;
					CodeV.Date = InfoVente.Date_Vte;
					CodeV.Nofication = true;
					// `ValidationPVU` is the callback and reads the trailing arguments by position
					// (0 Traitment, 1 SoldeFT, 3 LigVte), so their order here must match its
					// casts. A refusal only shows a hotspot, and the method still returns false.
					if (AvControl.VBVerrou.Autorisation(CSTRights.Autorisation_PU, CSTRights.Question_PU, _FenetreVente.GetForm(), CodeV, ValidationPVU, _CancelVente, TraitmentFt, SoldeFT, CodeV, LigVte) == false) {
						new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994973);
					}
				} else
					_ControleSoldeFT(SoldeFT, TraitmentFt, LigVte);
			} else {
				new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994987);
			}
			return false;
		}

		/// <summary>
		/// The unlock is posted with BeginInvoke so `_VerrouSaisie` runs on the sale form's thread
		/// whichever thread raises Canceling.
		/// </summary>
		private void TraitmentFt_Canceling(object sender, EventArgs e) {
			_FenetreVente.GetForm().BeginInvoke(new ThreadStart(delegate { _VerrouSaisie(false); }));
		}

		/// <summary>
		/// The indices match the argument order given to `VBVerrou.Autorisation` in FinDeDebit.
		/// </summary>
		private void ValidationPVU(params object[] Parametre) {
			_ControleSoldeFT((Boolean)Parametre[1], (Traitment)Parametre[0], (TLigVte)Parametre[3]);
		}

		/// <summary>
		/// Hands the same ContextData to an SQLDirectReader whose rows go to
		/// `_SqlIns_RawTraitement`, then copies the reader's return data onto Source for the
		/// completion handler.
		/// </summary>
		private void TraitmentFt_TraitmentProc(Traitment Source, ProgressStats Stats) {
			SQLDirectReader SqlIns = new SQLDirectReader(SGBDM.ListeConnexions);
			SqlIns.ContextData = Source.ContextData;
			SqlIns.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(_SqlIns_RawTraitement);
			SqlIns.Execute(Source);
			Source.ContextReturnData = SqlIns.ContextReturnData;
		}

		/// <summary>
		/// On error, only the unlock at the end runs. On success, a finished debit with a number is
		/// printed; a pending debit in modification mode closes the form; otherwise a new debit is
		/// started.
		/// </summary>
		private void TraitmentFt_TraitmentComplete_GraphicProc(Traitment Source, Exception Error, ref bool ExceptionHandled) {
			if (Error == null) {			
				NumberFormatInfo NumberFormatInfo;
				ValidationCaisseType1 validationCaisse = new ValidationCaisseType1();
				validationCaisse._MutexEdition = new Object();
				validationCaisse.ligvte = (TLigVte)((Object[])Source.ContextData)[0];
				// `N_Debit` must be numeric text, since `Convert.ToInt64` parses it for the
				// receipt options.
				if (validationCaisse.ligvte.DebitEnAttente == false && validationCaisse.ligvte.N_Debit != "") {
					EditionCaisse editionCaisse = new EditionCaisse();
					editionCaisse.validationCaisse = validationCaisse;
					editionCaisse.optionVente = new OptionVente();
					editionCaisse.optionVente.Date_Vte = InfoVente.Date_Vte;
					editionCaisse.optionVente.Caisse = InfoVente.Caisse;
					editionCaisse.optionVente.Code_Magasin = InfoVente.Code_Magasin;
					editionCaisse.optionVente.NomMagasin = InfoVente.NomMagasin;
					editionCaisse.optionVente.VilleMagasin = InfoVente.VilleMagasin;
					editionCaisse.optionVente.NomSociete = InfoVente.NomSociete;
					editionCaisse.optionVente.NomMonnaies = InfoVente.NomMonnaies;
					editionCaisse.optionVente.SymboleMonnaies = InfoVente.SymboleMonetaire;
					editionCaisse.optionVente.No_Magasin = InfoVente.No_Magasin;
					if (InfoVente.SDMonnaie != null) {
						editionCaisse.optionVente.NomMonnaies2 = InfoVente.SDMonnaie.Nom;
						editionCaisse.optionVente.SymboleMonnaies2 = InfoVente.SDMonnaie.Symbole;
					} else {
						editionCaisse.optionVente.NomMonnaies2 = "";
						editionCaisse.optionVente.SymboleMonnaies2 = "";
					}
					editionCaisse.optionVente.Culture = LoadPack.CurrentCulture;
					editionCaisse.ticket = _FenetreVente.Ticket;
					editionCaisse.optionVente.Duplicata = false;
					editionCaisse.optionVente.SansPrix = false;
					editionCaisse.optionVente.Devise = null;
					editionCaisse.optionVente.N_Debit = Convert.ToInt64(validationCaisse.ligvte.N_Debit);
					editionCaisse.optionVente.Code_Vendeur = validationCaisse.ligvte.Vendeur.Code_Vendeur;
					foreach (TModReg modreg in validationCaisse.ligvte.ModRegs) {
						if (modreg.Quarantaine == TypeQuarantaine.Quarantaine) continue;
						// Cash-voucher payments print a cheque only if a cheque port is configured
						// and the operator confirms. The handler then waits until the print proc
						// signals the event or 60000 ms pass.
						if ((modreg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.EspecesBon) {
							if (ImpressionDirect.ParamIDirect.OptionIDirect.PortCheque.IsParametrage) {
								// A culture's NumberFormat may be read-only, so a cloned, writable
								// copy receives the currency symbol and decimal count.
								NumberFormatInfo = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
								NumberFormatInfo.CurrencySymbol = InfoVente.SymboleMonetaire;
								NumberFormatInfo.CurrencyDecimalDigits = CurrentUser.Params.Comportement.TailleDecimal;
								Form form = Source.GraphicsInvokeControl.FindForm();
								if (MessageBox.Show(form,
									LoadPack.StringFormat(NumberFormatInfo, "Le chèque d'un montant de {0:c} va être imprimé.\nCliquer sur Ok pour continuer.", modreg.Rg),
									LoadPack.Translate("Demande d'impression"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
									EditionCarte editionCarte = new EditionCarte();
									editionCarte.modreg = modreg;
									editionCarte.editionCaisse = editionCaisse;
									editionCarte.validationCaisse = validationCaisse;
									editionCarte.autoEvents = new AutoResetEvent[1];
									editionCarte.autoEvents[0] = new AutoResetEvent(false);
									editionCarte.optionCheque = new OptionCheque();
									editionCarte.optionCheque.Date = editionCaisse.optionVente.Date_Vte;
									editionCarte.optionCheque.Montant = modreg.Rg;
									editionCarte.optionCheque.OrdreCheque = InfoVente.OrdreCheque;
									editionCarte.optionCheque.Ville = editionCaisse.optionVente.VilleMagasin;
									Traitment TraitmentFt = new Traitment();
									TraitmentFt.TraitmentProc += new Traitment.TraitmentEventHandler(editionCarte.Proc_PrintTickett);
									TraitmentFt.BeginExecute(_FenetreVente.GetForm());
									WaitHandle.WaitAll(editionCarte.autoEvents, 60000, true);
								}
							}
						}
						// All bits of `LiaisonCarteTraite` must be set, not just one, to offer the
						// deferred-payment slip.
						if ((modreg.Reglement.ComportementReglement & ComportementReglement.LiaisonCarteTraite) == ComportementReglement.LiaisonCarteTraite) {
							if(ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsParametrage) {
								NumberFormatInfo = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
								NumberFormatInfo.CurrencySymbol = InfoVente.SymboleMonetaire;
								NumberFormatInfo.CurrencyDecimalDigits = CurrentUser.Params.Comportement.TailleDecimal;
								Form form = Source.GraphicsInvokeControl.FindForm();
								if (MessageBox.Show(form,
									LoadPack.StringFormat(NumberFormatInfo, "Voulez-vous imprimer un bon pour le règlement différé de {0:c}?", modreg.Rg),
									LoadPack.Translate("Demande d'impression"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
									EditionCarteDifferee editionCarteDifferee = new EditionCarteDifferee();
									editionCarteDifferee.modreg = modreg;
									editionCarteDifferee.editionCaisse = editionCaisse;
									editionCarteDifferee.validationCaisse = validationCaisse;
									editionCarteDifferee.autoEvents2 = new AutoResetEvent[1];
									editionCarteDifferee.autoEvents2[0] = new AutoResetEvent(false);
									Traitment TraitmentFt = new Traitment();
									TraitmentFt.TraitmentProc += new Traitment.TraitmentEventHandler(editionCarteDifferee.Proc_PrintTickettDiff);
									TraitmentFt.BeginExecute(_FenetreVente.GetForm());
									WaitHandle.WaitAll(editionCarteDifferee.autoEvents2, 60000, true);
								}
							}
						}
					}
					// Card numbers come from the first entry of `ContextReturnDatas`. Each
					// payment's `No_CP_Carte` removes one matching entry, so only cards not used
					// as payment in this debit remain for the prepaid-ticket question.
					editionCaisse.listecarte = null;
					if (Source.ContextReturnDatas != null)
						editionCaisse.listecarte = Source.ContextReturnDatas[0] as List<string>;
						
					if (editionCaisse.listecarte != null) {
						foreach (TModReg modreg in validationCaisse.ligvte.ModRegs) {
							if (editionCaisse.listecarte.IndexOf(modreg.No_CP_Carte) >= 0)
							editionCaisse.listecarte.Remove(modreg.No_CP_Carte);
						}
					}
					
					// The receipt prints on its own Traitment with the debit, options and ticket;
					// unlike the cheque and slip prints, it is not awaited.
					Traitment TraitmentFt2 = new Traitment();
					TraitmentFt2.TraitmentProc += new Traitment.TraitmentEventHandler(editionCaisse.Proc);
					TraitmentFt2.BeginExecute(_FenetreVente.GetForm(), validationCaisse.ligvte, editionCaisse.optionVente, editionCaisse.ticket);

					// The prepaid-card ticket is offered only if cards remain, the ticket option
					// is on and the operator answers Yes; the handler then waits up to 60000 ms.
					if (editionCaisse.listecarte != null && editionCaisse.listecarte.Count > 0 && ImpressionDirect.ParamIDirect.OptionIDirect.EditeTicketCP_Carte) {
						NumberFormatInfo = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
						NumberFormatInfo.CurrencySymbol = InfoVente.SymboleMonetaire;
						NumberFormatInfo.CurrencyDecimalDigits = CurrentUser.Params.Comportement.TailleDecimal;
						Form form = Source.GraphicsInvokeControl.FindForm();
						if (MessageBox.Show(form,
							LoadPack.StringFormat(NumberFormatInfo, "Voulez-vous imprimer le ticket de carte prépayée?"),
							LoadPack.Translate("Demande d'impression"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
							EditionTicketPrepaye editionTicketPrepaye = new EditionTicketPrepaye();
							editionTicketPrepaye.editionCaisse = editionCaisse;
							editionTicketPrepaye.validationCaisse = validationCaisse;
							editionTicketPrepaye.autoEvents2 = new AutoResetEvent[1];
							editionTicketPrepaye.autoEvents2[0] = new AutoResetEvent(false);
							Traitment TraitmentFt = new Traitment();
							TraitmentFt.TraitmentProc += new Traitment.TraitmentEventHandler(editionTicketPrepaye.Proc_PrintTickettPrepaye);
							TraitmentFt.BeginExecute(_FenetreVente.GetForm());
							WaitHandle.WaitAll(editionTicketPrepaye.autoEvents2, 60000, true);
						}
					}
				
					if (_FenetreVente.Facture) {
						// The invoice is built for this debit's `No_Interne`, with the
						// client-with-purchase and non-zero-balance filters turned off so it is
						// always produced.
						Factures factures = new Factures(Parametre.CurrentUser.Params, validationCaisse.ligvte.No_Interne);
						factures.OptionsFactures.SeulementClientAvecAchat = false;
						factures.OptionsFactures.SeulementFactureAvecSoldeNonNul = false;
						LienSGBDM.Impressions.VReporter.BuildAndPreview(_FenetreVente.GetForm(), factures, LoadPack.CurrentCulture);
					}
				}
				else if (EnModif && validationCaisse.ligvte.DebitEnAttente) {
					// A pending debit in modification mode clears the debit and promotion and
					// closes the form. The early return skips both `InitNewDebit` and the final
					// unlock.
					_DebitEncours = null;
					_Promo.SetDebit(_DebitEncours);
					_FenetreVente.GetForm().Close();
					return;
				}
				InitNewDebit();
			}
			_VerrouSaisie(false);
		}

		/// <summary>
		/// Queues one line for the customer display, then queues the running total after it.
		/// </summary>
		private void _AddAfficheur(TDetVte DetVte) {
			if (this._IsAfficheur()) {
				ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.ModeVente = true;
				ImpressionDirect.Afficheur.DonneeVente donnee = new ImpressionDirect.Afficheur.DonneeVente();
				donnee.Qte = DetVte.QT_Vte;
				donnee.Symbole = InfoVente.SymboleMonetaire;
				donnee.Prix = DetVte.PV;
				donnee.PrixTotal = DetVte.PVT;
				donnee.Text = _FormatDescriptif(DetVte, false);

				ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(donnee);
				this._AddTotal();
			}
		}

		private void _AddTotal() {
			if (this._IsAfficheur()) {
				// A zero sale total queues nothing.
				if (TotalDetVte != 0) {
					ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.ModeVente = true;
					ImpressionDirect.Afficheur.DonneeVente donnee = new ImpressionDirect.Afficheur.DonneeVente();
					donnee.Total = true;
					donnee.Symbole = InfoVente.SymboleMonetaire;
					Decimal TotalRem = 0;
					// The boolean passed selects the discount lookup: true only when `RbRemise` is
					// on and its activation date is not after the sale date.
					if (_DebitEncours != null) TotalRem = _DebitEncours.ModRegs.RechercherRemise(Parametre.CurrentUser.Params.Comportement.RbRemise && Parametre.CurrentUser.Params.Comportement.DateDActivation.Date <= InfoVente.Date_Vte.Date);
					// With a line total of 100, a discount of 10 and 40 paid, the display shows 90
					// as the total and 60 as the amount remaining.
					donnee.PrixTotal = TotalDetVte - TotalRem;
					donnee.RestTotal = TotalDetVte - TotalReg;
					donnee.Text = LoadPack.Translate("Total du debit");
					ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(donnee);
				}
			}
		}

		private bool _IsAfficheur() {
			// The queue is cleared once it holds more than 10 items, even when no display port is
			// configured.
			if (ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Count > 10)
				ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Clear();
			// A display counts as present only when its port exists and its type is not `Aucun`.
			return ((ImpressionDirect.ParamIDirect.OptionIDirect.PortAfficheur != null) &&
				(ImpressionDirect.ParamIDirect.OptionIDirect.PortAfficheur.TypeDePort != TypeDePort.Aucun));
		}

		public void Run(string No_EntVte, Form Owner, DateTime DateVte, int Code_Magasin, String No_Magasin, int Caisse) {
			// Forwards with null for both the list and the last parameter.
			Run(No_EntVte, Owner, DateVte, Code_Magasin, No_Magasin, Caisse, null, null);
		}

		public void Run(string No_EntVte, Form Owner, DateTime DateVte, int Code_Magasin, String No_Magasin, int Caisse, ListeAvecBouton Liste) {
			Run(No_EntVte, Owner, DateVte, Code_Magasin, No_Magasin, Caisse, Liste, null);
		}


	}

}
