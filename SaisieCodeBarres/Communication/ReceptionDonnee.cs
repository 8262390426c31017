/*
 * Shows a dialog where the user picks a handheld terminal type, then downloads that terminal's
 * data over a serial port and records it in the database. Validating starts a background Traitment
 * whose handler opens every free COM port, runs one probe thread per port plus a cancel watcher,
 * and waits for the first port whose terminal answers. Frames from that port are checked,
 * acknowledged and buffered in a temp file. The file is then parsed into Instructions sent to the
 * replicator in batches. On completion the created document opens for entry, and once it is
 * validated the user can run an update on it. The static lock serializes runs because the
 * wait-handle fields are shared with the worker threads.
 */
using ObnoTor;
using DesignProgress;
using GestionBase;
using IOLicence;
using LectureCodeBarres;
using LoadResources;
using logger;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using Listes;
using MelnoBex;
using MelnoBex.Templates;

namespace SaisieCodeBarres.Communication
{
	public class ReceptionDonnee : VForm
    {
        #region Variables Locales
        /// <summary>
        /// Maps each opened port to the event its probe thread sets once the terminal answers ACK;
        /// rebuilt on every run in traitment_TraitmentProc and read by _ThreadStart.
        /// </summary>
        private Dictionary<SerialPort, AutoResetEvent> _DicAutoEvent = null;
        /// <summary>
        /// Set by the cancel watcher thread; always stored as the last entry of the WaitAny array.
        /// </summary>
        private AutoResetEvent _AutoResetEventCancel = null;

        /// <summary>
        /// Protocol tokens built in the constructor: READ, ACK and NAK end with a carriage return
        /// (char 13), the same byte UtilPlus.ReadTo stops at, while OVER is only matched at the
        /// start of a received frame.
        /// </summary>
        private readonly string _Read;
        private readonly string _Ack;
        private readonly string _Ternimal;
        private readonly string _Over;
        private readonly string _Nak;

        /// <summary>
        /// Static, so downloads started from any instance of this form run one at a time and cannot
        /// overwrite each other's shared event fields.
        /// </summary>
        private static readonly object _Mutex = new object();

        private VButtonTemplate vClose;
        private VButtonTemplate vOk;
        private AvComboBoxEnum avComboBoxEnum1;
        private VLabel vLabel1;
        private VTabControl vTabControl1;
        private VTabPage vTabPage1;
        private Panel vPanel1;
        private IContainer components = null;

        #endregion

        #region Constructeur & Destructeur & Initialisation

        public ReceptionDonnee()
        {
            InitializeComponent();
            _Read = "READ" + (Char)13;
            _Ack = "ACK" + (Char)13;
            _Ternimal = ((Char)13).ToString();
            _Over = "OVER";
            _Nak = "NAK" + (char)13;
        }

		/// <summary>
		/// The enum item's text is used as the image key; any failure leaves the panel without a
		/// picture instead of raising.
		/// </summary>
		private void avComboBoxEnum1_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				vPanel1.BackgroundImage = LoadPack.GetImage(avComboBoxEnum1.SelectedItem.ToString());
				vPanel1.BackgroundImageLayout = ImageLayout.Stretch;
			}
			catch
			{
				vPanel1.BackgroundImage = null;
			}
		}

        private void ReceptionDonnee_ApresLectureXml(object sender, EventArgs e)
        {
            // Restores the last terminal type the user chose, falling back to enum value 0 when
            // nothing was saved.
            avComboBoxEnum1.SelectedItem = (TypePortableInv)(int)Parametre.CurrentUser.ConfortParams.GetParam("Portable d'inventaire", "tag", 0);
        }

        private void ReceptionDonnee_AvantSauvegardXml(object sender, EventArgs e)
        {
            // Saved as an int so ReceptionDonnee_ApresLectureXml can cast it back to the enum.
            Parametre.CurrentUser.ConfortParams.SetParam("Portable d'inventaire", "tag", (int)((TypePortableInv)avComboBoxEnum1.SelectedItem));
        }

        #endregion

		private void vOk_Click(object sender, EventArgs e)
		{

			// The three steps are, in order, port search, transfer and database storage; the
			// handler later moves to them with ChangeToStep(1, …) and ChangeToStep(2, …). The
			// selected terminal type is passed as ContextDatas[0].
			Traitment traitment = new Traitment();
			traitment.Stats.ClearSteps();
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Initialisation"), LoadPack.Translate("Recherche du port de communication"), false));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Téléchargement"), LoadPack.Translate("Transfert de données"), true));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement"), LoadPack.Translate("Enregistrement des données dans la base"), true));
			traitment.Stats.Invalidate();

			traitment.TraitmentProc += new Traitment.TraitmentEventHandler(traitment_TraitmentProc);
			traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(traitment_TraitmentComplete);
            traitment.BeginExecute(this, avComboBoxEnum1.SelectedItem);			
		}
    
      
        #region traitment Décharge Données
		
		/// <summary>
		/// Gestion de la decharge des donées 
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="Stats"></param>
        private void traitment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
			lock (_Mutex)
			{
				// A null result means no document was created, and traitment_TraitmentComplete
				// then does nothing.
				Source.ContextReturnData = null;

				TypePortableInv Type_Port = (TypePortableInv)Source.ContextDatas[0];

				// Creation de la liste des ports COM libre 
				List<SerialPort> ListSerialPort = new List<SerialPort>();
				try
				{
					foreach (string COM in SerialPort.GetPortNames())
					{
						SerialPort SerialPort = new SerialPort();
						// With a 5000 ms read timeout, every read below throws TimeoutException
						// after 5 s without data; the transfer loop answers that with NAK, and the
						// probe threads count it as a failed attempt.
						SerialPort.ReceivedBytesThreshold = 1;
						SerialPort.ReadTimeout = 5000;
						SerialPort.PortName = COM;
						switch (Type_Port)
						{
							case TypePortableInv.OPL_97xx:
							case TypePortableInv.OPH_10xx:
								SerialPort.BaudRate = 19200;
								SerialPort.DataBits = 8;
								SerialPort.Parity = Parity.None;
								SerialPort.StopBits = StopBits.One;
								break;
							case TypePortableInv.PHL1700:
							case TypePortableInv.PHL1700IRDA:
								SerialPort.BaudRate = 9600;
								SerialPort.DataBits = 8;
								SerialPort.Parity = Parity.None;
								SerialPort.StopBits = StopBits.One;
								break;
							case TypePortableInv.PHL2700:
								SerialPort.BaudRate = 19200;
								SerialPort.DataBits = 8;
								SerialPort.Parity = Parity.None;
								SerialPort.StopBits = StopBits.One;
								break;
							case TypePortableInv.CPT711:
							case TypePortableInv.CPT720:
								SerialPort.BaudRate = 115200;
								SerialPort.DataBits = 8;
								SerialPort.Parity = Parity.None;
								SerialPort.StopBits = StopBits.One;
								break;
							// An unlisted terminal type ends the handler at once; the outer
							// finally still closes any ports already opened.
							default: // Terminer
								return;
						}

						try
						{
							// Ports that fail to open, for example because they are busy, are
							// skipped silently.
							SerialPort.Open();
							ListSerialPort.Add(SerialPort);
						}
						catch
						{
							// Impossible d'ouvrir le port
						}
					}

					// On test si un port COM a été trouver
					if (ListSerialPort.Count == 0)
						throw new UEG_Exception(16777359);

					// on cree la liste des évènements 
					_DicAutoEvent = new Dictionary<SerialPort, AutoResetEvent>();
					// One slot per opened port, in ListSerialPort order, plus a final slot for
					// cancellation. Example: two ports give a length of 3, with the cancel event
					// at index 2.
					AutoResetEvent[] AutoResetEventS = new AutoResetEvent[ListSerialPort.Count + 1];
					int I = 0;
					AutoResetEvent AutoResetEvent;
					foreach (SerialPort SerialPort in ListSerialPort)
					{
						AutoResetEventS[I] = AutoResetEvent = new AutoResetEvent(false);
						_DicAutoEvent.Add(SerialPort, AutoResetEvent);
						I++;
					}
					AutoResetEventS[AutoResetEventS.Length - 1] = _AutoResetEventCancel = new AutoResetEvent(false);

					// creation des threads dans l'arrayliste on met la liste des ports opendatas 
					List<Thread> Threads = new List<Thread>();
					foreach (SerialPort SerialPort in ListSerialPort)
					{
						// Each probe thread gets its port and the terminal type.
						Thread Thread = new Thread(_ThreadStart);
						Threads.Add(Thread);
						Thread.Start(new object[] { SerialPort, Type_Port });
					}
					Thread ThreadCancel = new Thread(_ThreadStartCancel);
					ThreadCancel.Start(Source);

					// Attente du resultat 
					int Retour = WaitHandle.WaitAny(AutoResetEventS, 60000, true);
					int NbLigne = 0;
					// An index below the port count names the answering port. An index equal to
					// the count means the user cancelled, and the handler ends quietly with a null
					// result. Any other value is the timeout, which raises an error.
					if (Retour >= 0 && Retour < ListSerialPort.Count)
					{
						// Fermeture des ports non positionner
						for (int ItemThread = 0; ItemThread < Threads.Count; ItemThread++)
						{
							// Threads and ListSerialPort share the same indexes, so Retour
							// identifies the winner in both lists.
							if (Retour != ItemThread)
							{
								ListSerialPort[ItemThread].Close();
								Threads[ItemThread].Abort();
							}
						}

						// le reste du traitement
						int Ctx = 0;
						// Expected frame counter, compared with the raw first byte of each frame;
						// it cycles 0 to 9.
						uint FTC = 0;
						bool Fin = false;
						// Every accepted frame is buffered here first, so database storage only
						// starts after a complete transfer.
						string TempFile = Path.GetTempFileName();
						try
						{
							using (StreamWriter FileTemp = new StreamWriter(TempFile, true))
							{
								while (Ctx < 3)
								{
									Ctx++;
									List<Byte> Paquet = null;
									bool ToWrite = false;
									try
									{
										Source.CancelCheck();
										Paquet = UtilPlus.ReadTo(ListSerialPort[Retour], 13);
										Thread.Sleep(10);
										// OVER at position 0 marks the end of the transfer and is
										// not acknowledged.
										if (UtilPlus.ConvertChaineCommande(Paquet).IndexOf(_Over) == 0)
										{
											Fin = true;
											break;
										}
										else
										{
											// An empty frame, a wrong counter or a failed checksum
											// each get a NAK so the terminal resends the frame,
											// and each counts as one failure in Ctx.
											if (Paquet.Count == 0)
											{
												// paquet vide renvoi d'un nack demande du renvoi de la trame
												ListSerialPort[Retour].Write(_Nak);
											}
											else if (Paquet[0] != FTC)
											{
												// On envoi un NAK, car le compteur de trame n'est pas le bon
												ListSerialPort[Retour].Write(_Nak);
											}
											else if (!UtilPlus.CheckSum(Paquet))
											{
												ListSerialPort[Retour].Write(_Nak);
											}
											else
											{
												// ACK is sent only after every check passes; then
												// the counter advances, for example from 9 back to
												// 0.
												ListSerialPort[Retour].Write(_Ack);
												ToWrite = true;

												FTC = (FTC + 1) % 10;
												Ctx = 0;
											}
										}
									}
									catch (TimeoutException)
									{
										// A read timeout is also answered with NAK and counts as a
										// failure.
										ListSerialPort[Retour].Write(_Nak);
									}

									// Simple tempo pour attendre que les consoles soient pret 
									Thread.Sleep(10);

									// On ecrie
									if (ToWrite)
									{
										string Trame = UtilPlus.ConvertChaine(Paquet);
										// The first accepted frame is the header: INV, TRA, LIV or
										// RF followed by a number. Only the uppercased prefix is
										// written to the file. Example: "inv42" is stored as "INV"
										// and gives Type_File 42, so the transfer step count
										// becomes 50. A non-numeric suffix makes Convert.ToInt32
										// throw.
										if (NbLigne == 0)
										{
											int Type_File = 0;
											// premier ligne entete d'inventaire
											if (Trame.ToUpper().IndexOf("INV") == 0)
											{
												Type_File = Convert.ToInt32(Trame.Substring(3, Trame.Length - 3));
												Trame = Trame.Substring(0, 3).ToUpper();
											}
											else if (Trame.ToUpper().IndexOf("TRA") == 0)
											{
												Type_File = Convert.ToInt32(Trame.Substring(3, Trame.Length - 3));
												Trame = Trame.Substring(0, 3).ToUpper();
											}
											else if (Trame.ToUpper().IndexOf("LIV") == 0)
											{
												Type_File = Convert.ToInt32(Trame.Substring(3, Trame.Length - 3));
												Trame = Trame.Substring(0, 3).ToUpper();
											}
											else if (Trame.ToUpper().IndexOf("RF") == 0)
											{
												Type_File = Convert.ToInt32(Trame.Substring(2, Trame.Length - 2));
												Trame = Trame.Substring(0, 2).ToUpper();
											}
											else
												throw new UEG_Exception(16777340, LoadPack.Translate("Fichier imcompatible"));

											Source.Stats.ChangeToStep(1, (Type_File + 8));

											Source.Stats[1].Description = LoadPack.StringFormat("Communication sur le port : {0}", ListSerialPort[Retour].PortName);
											Source.Stats.Invalidate();
										}
										// Every accepted frame, the header included, becomes one
										// line of the temp file.
										FileTemp.WriteLine(Trame);
										NbLigne++;
										Source.Stats.CurrentNbMade++;
									}
								}
							}

							// Without OVER, for instance after three failures in a row, nothing is
							// stored and the result stays null.
							if (Fin)
							{
								Source.Stats.ChangeToStep(2, NbLigne);
								using (StreamReader FileTemp = new StreamReader(TempFile))
								{
									int Type_File = -1;
									DateTime Date = DateTime.MinValue;
									int CptIns = 0;
									string No_Ent = "";
									// "%nil%" is the value passed to the builders when no store
									// was resolved.
									string Magasin = "%nil%";
									string Mag_Dep = "%nil%";
									string Mag_Arr = "%nil%";
									string Commentaire = "";
									string NoCol = "";

									// Until the first save returns an internal number in NoCol,
									// the first content line creates a header instruction and
									// later lines nest inside Ins[0].Instructions. After that,
									// each line is added as its own top-level instruction that
									// carries NoCol.
									Instructions Ins = new Instructions();

									int Index = 0;
									while (!FileTemp.EndOfStream)
									{
										Source.CancelCheck();
										string Trame = FileTemp.ReadLine();
										Source.Stats.CurrentNbMade++;
										// L'inventaire n'a pas de commentaire : sa ligne 4 est déjà un contenu
										int Ligne = (Index == 4 && Type_File == 0) ? 5 : Index;
										switch (Ligne)
										{
											case 0: // On lit le type d'en tete
												// Only the four prefixes kept during the transfer
												// can appear here; anything else rejects the file.
												switch (Trame)
												{
													case "INV":
														Type_File = 0;
														break;
													case "TRA":
														Type_File = 1;
														break;
													case "LIV":
														Type_File = 2;
														break;
													case "RF":
														Type_File = 3;
														break;
													default:
														throw new UEG_Exception(16777340, LoadPack.Translate("Fichier imcompatible"));
												}
												break;
											case 1: // on lit la date
												try
												{
													Date = FormatDate.GetDate(Trame);
												}
												catch (Exception Ex)
												{
													// The error message carries the raw line and its
													// trimmed length.
													throw new UEG_Exception(Ex, 16777340, LoadPack.StringFormat("Fichier imcompatible: {0} {1}", Trame, Trame.Trim().Length));
												}
												break;
											case 2:
												// Only the text before the first NUL character is
												// kept.
												No_Ent = Trame.Split('\0')[0];
												break;
											case 3: // On lit le code magasin
												// For a transfer, this line is skipped; the stores
												// come from a "d…c…" content line instead.
												if (Type_File != 1)
												{
													Magasin = _LectureMagasin(Source, Trame);
												}
												else
												{
													// On est dans un transfert c'est le magasin de départ. on ne fait rien pour l'instant
												}
												break;
											case 4: // le commentaire
												if (Type_File != 1)
													Commentaire = Trame;
												else
												{
													// On est dans un transfert c'est le magasin d'arrive. on ne fait rien pour l'instant
												}
												break;
											default:
												// On lit les contenus
												if (Trame.Length > 0)
												{
													// On test si c'est l'entete 
													Trame = Trame.ToLower();
													// Matches a lowercased "dNNNcNNN" line. Example:
													// "d012c034" resolves departure store code "012" and
													// arrival store code "034", and creates no
													// instruction.
													if (Trame.Length >= 8 && Trame[0] == 'd' && Trame[4] == 'c' && FormatString.IsNumeric(Trame.Substring(1, 3)) && FormatString.IsNumeric(Trame.Substring(5, 3)))
													{
														Mag_Dep = _LectureMagasin(Source, Trame.Substring(1, 3));
														Mag_Arr = _LectureMagasin(Source, Trame.Substring(5, 3));
														break;
													}
                                                    // c'est une ligne de saisie 
                                                    string[] Tmp = Trame.ToLower().Split('q');
                                                    // Lines without a 'q' are ignored. Example:
                                                    // "123456q5" gives article "123456" and quantity 5;
                                                    // a non-numeric quantity makes Convert.ToInt32
                                                    // throw.
                                                    if (Tmp.Length > 1)
													{
														string CodeArticle = Tmp[0];
														int Qte = Convert.ToInt32(Tmp[1]);

														switch (Type_File)
														{
															case 0: // inventaire 
																if (NoCol == "")
																{
																	if (Ins.Count == 0)
																		Ins.Add(Add.EntInvBar(No_Ent, "%nil%", Magasin, Date, CodeArticle, Qte));
																	else
																		Ins[0].Instructions.Add(Add.InvCode(CodeArticle, Qte, NoCol));
																}
																else
																	Ins.Add(Add.InvCode(CodeArticle, Qte, NoCol));
																break;
															case 1: // transfert
																if (NoCol == "")
																{
																	if (Ins.Count == 0)
																		Ins.Add(Add.EntTraBar(No_Ent, "%nil%", Date, 1.0M, OpTra.Aucun, CodeArticle, Qte,Mag_Dep, Mag_Arr));
																	else
                                                                        Ins[0].Instructions.Add(Add.TraCode(CodeArticle, Qte, Mag_Dep, Mag_Arr, NoCol));
																}
																else
                                                                    Ins.Add(Add.TraCode(CodeArticle, Qte, Mag_Dep, Mag_Arr, NoCol));
																break;
															case 2: // Réception
																if (NoCol == "")
																{
																	if (Ins.Count == 0)
																		Ins.Add(Add.EntRecBar(No_Ent, "%nil%", Magasin, Date, 1.0M, OpRec.Aucun, CodeArticle, Qte, 0.0M, 0.0M, new List<string>()));
																	else
																		Ins[0].Instructions.Add(Add.RecCode(CodeArticle, Qte, 0.0M, 0.0M, NoCol));
																}
																else
																	Ins.Add(Add.RecCode(CodeArticle, Qte, 0.0M, 0.0M, NoCol));
																break;
															case 3: // Retour d'Ajustement
																if (NoCol == "")
																{
																	if (Ins.Count == 0)
																		Ins.Add(Add.EntMvtBar(No_Ent, "%nil%", Magasin, Date, OpMvt.Aucun, CodeArticle, Qte));
																	else
                                                                        Ins[0].Instructions.Add(Add.MvtCode(CodeArticle, Qte, NoCol));
																}
																else
                                                                    Ins.Add(Add.MvtCode(CodeArticle, Qte, NoCol));
																break;
														}

														// Once more than 20 lines are pending (the 21st
														// line), the batch is sent; _Enregistrement clears
														// Ins, resets CptIns and fills NoCol on the first
														// save.
														CptIns++;
														if (CptIns > 20 && Ins.Count > 0)
														{
															_Enregistrement(Source, ref NoCol, ref CptIns, Ins, Type_File);
														}
													}
												}
												break;
										}
										Index++;
									}

									// Sends whatever remains after the last full batch.
									if (Ins.Count > 0)
									{
										_Enregistrement(Source, ref NoCol, ref CptIns, Ins, Type_File);
									}

									// When a document number exists, a last batch sets maj to 0 on
									// the header row in the table that matches the file type.
									if (NoCol != "")
									{
										InstUpdateNoInterne Update = null;
										switch (Type_File)
										{
											case 0:
												Update = new InstUpdateNoInterne("entinvbar", new Field[] { new Field("maj", 0) }, NoCol);
												break;
											case 1:
												Update = new InstUpdateNoInterne("enttrabar", new Field[] { new Field("maj", 0) }, NoCol);
												break;
											case 2:
												Update = new InstUpdateNoInterne("entrecbar", new Field[] { new Field("maj", 0) }, NoCol);
												break;
											case 3:
												Update = new InstUpdateNoInterne("entmvtbar", new Field[] { new Field("maj", 0) }, NoCol);
												break;
										}
										Ins.Add(Update);
										_Enregistrement(Source, ref NoCol, ref CptIns, Ins, Type_File);
									}

									// Read by traitment_TraitmentComplete; NoCol stays empty if no
									// content line produced an instruction.
									Source.ContextReturnData = new object[] { Type_File, NoCol };
								}
							}
						}
						finally
						{
							// The temp file is deleted whether parsing succeeds or throws.
							System.IO.File.Delete(TempFile);
						}
					}
					else if (Retour != ListSerialPort.Count)
						throw new UEG_Exception(150995002); //Temps délai dépassé
				}
				finally
				{
					// On ferme les ports
					foreach (SerialPort SerialPort in ListSerialPort)
						SerialPort.Close();
				}
			}
		}
		/// <summary>
		/// Enregistrement des données en base de donnéee
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="No_Ent"></param>
		/// <param name="CptIns"></param>
		/// <param name="Ins"></param>
		/// <param name="Type_File"></param>
		private void _Enregistrement(Traitment Source, ref string No_Ent, ref int CptIns, Instructions Ins, int Type_File)
		{
			// Sends the batch to the replicator; any answer other than OK raises an error carrying
			// StrErr. On OK, StrErr holds the XML of the returned numbers, which is parsed only
			// while No_Ent (the caller's NoCol) is still empty.
			RepClient.RepMessage Reponse = LienSGBDM.SGBDM.SendToReplicateur(Source, Ins);
			if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
				throw new logger.UEG_Exception(16777339, Reponse.StrErr);
			// Resetting here restarts the caller's count of more than 20 lines for the next batch.
			CptIns = 0;
			Ins.Clear();
			if (No_Ent == "")
			{
				NoReturns AllReturns = NoReturns.LoadFromXML(Reponse.StrErr);
				// Same order of types to tables as the final maj update in
				// traitment_TraitmentProc.
				switch (Type_File)
				{
					case 0:
						No_Ent = AllReturns.ReturnNo_Interne("entinvbar");
						break;
					case 1:
						No_Ent = AllReturns.ReturnNo_Interne("enttrabar");
						break;
					case 2:
						No_Ent = AllReturns.ReturnNo_Interne("entrecbar");
						break;
					case 3:
						No_Ent = AllReturns.ReturnNo_Interne("entmvtbar");
						break;
				}
			}
		}
		#endregion

		#region Traitment Thread


        /// <summary>
        /// Probes one port with up to 10 attempts. Each attempt sends READ, waits 500 ms and reads
        /// up to a carriage return. A reply starting with ACK sets this port's event, which wakes
        /// WaitAny, and ends the thread. Any exception, including one from a port closed by the
        /// main handler, ends the thread silently.
        /// </summary>
        private void _ThreadStart(object Data)
        {
            object[] Datas = (object[])Data;
            SerialPort SerialPort = (SerialPort)Datas[0];
            TypePortableInv Type_Port = (TypePortableInv)Datas[1];
            int I = 0;
            try
            {
                while (I < 10)
                {
                    try
                    {
                        switch (Type_Port)
                        {
                            case TypePortableInv.OPL_97xx:
                            case TypePortableInv.PHL1700IRDA:
								// For these terminal types the IrDA adapter is set up again before
								// every attempt.
								case TypePortableInv.OPH_10xx:
                                _Init_irda_litelink(SerialPort);
                                break;
                        }
                        SerialPort.Write(_Read);
                        Thread.Sleep(500);
                        List<Byte> Paquet = UtilPlus.ReadTo(SerialPort, 13);
                        if (UtilPlus.ConvertChaineCommande(Paquet).IndexOf("ACK") == 0)
                        {
                            Thread.Sleep(10);
                            _DicAutoEvent[SerialPort].Set();
                            break;
                        }
                    }
                    catch (TimeoutException)
                    {
                        // Nous n'avons pas de donnée
                    }
                    I++;
                }
            }
            catch (TimeoutException) { }
            catch (InvalidOperationException) { }
            catch (ThreadAbortException) { }
            catch { }
        }

        /// <summary>
        /// Sleeps in 1 s slices until the Traitment signals cancellation through CancelException.
        /// It then sets the last event in the wait array, so WaitAny returns the port count. Any
        /// other exception ends the thread silently.
        /// </summary>
        private void _ThreadStartCancel(object Data)
        {
            Traitment Source = (Traitment)Data;
            try
            {
                while (true)
                {
                    // on attend 1 seconde s'il est n'y a pas de cancel on relance une boucle
                    Source.CancelableSleep(1000);
                }
            }
            catch (CancelException)
            {
                // Annulation = terminé le traitment
                _AutoResetEventCancel.Set();
            }
            catch { }
        }

        #endregion

        #region Traitement IrDA

        /// <summary>
        /// Turns the port's baud rate into a pulse count from 0 to 6, for example 19200 gives 3 and
        /// 115200 gives 0. It drops DTR and RTS for 200 ms, raises both for 500 ms, pulses RTS
        /// once, then pulses DTR once per count. Rates outside the table only raise RTS and DTR.
        /// </summary>
        private void _Init_irda_litelink(SerialPort SerialPort)
        {
            int Param = 0;
            switch (SerialPort.BaudRate)
            {
                case 115200:
                    Param = 0;
                    break;
                case 57600:
                    Param = 1;
                    break;
                case 38400:
                    Param = 2;
                    break;
                case 19200:
                    Param = 3;
                    break;
                case 9600:
                    Param = 4;
                    break;
                case 4800:
                    Param = 5;
                    break;
                case 2400:
                    Param = 6;
                    break;
                default:
                    SerialPort.RtsEnable = true;
                    SerialPort.DtrEnable = true;
                    return;
            }

            SerialPort.DtrEnable = false;
            SerialPort.RtsEnable = false;
            Thread.Sleep(200);

            SerialPort.DtrEnable = true;
            SerialPort.RtsEnable = true;
            Thread.Sleep(500);

            SerialPort.RtsEnable = false;
            Thread.Sleep(1);
            SerialPort.RtsEnable = true;
            Thread.Sleep(1);

            for (int ctx = 0; ctx < Param; ctx++)
            {
                SerialPort.DtrEnable = false;
                Thread.Sleep(1);
                SerialPort.DtrEnable = true;
                Thread.Sleep(1);
            }
        }

		#endregion

		#region Lecture magasin 

		private string _LectureMagasin(Traitment Source, string CodeMagasin)
		{
			// Non-numeric codes resolve to "%nil%" without a query; numeric codes return the value
			// that read_DatasTraitment stores in ContextReturnData.
			if (FormatString.IsNumeric(CodeMagasin))
			{
				SQLDirectReader Reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, string.Format("SELECT no_magasin FROM magasin WHERE code_magasin = '{0}'", CodeMagasin));
				Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(read_DatasTraitment);
				Reader.Execute(Source);
				return (string)Reader.ContextReturnData;
			}
			else
				return "%nil%";
		}

		private void read_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// "%nil%" is the default when no row matches; otherwise the first column of the first
			// row is used.
			Reader.ContextReturnData = "%nil%";
			if (SqlDataResult.DataReader.Read())
				Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
		}

		#endregion

		private void vClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ReceptionDonnee_Shown(object sender, EventArgs e)
		{
			// Closes the form at once when the licence lacks this option, so no download can
			// start.
			if (!LienSGBDM.SGBDM.Replicateur.CurrentLicence.HaveOption((IOLicenceOptions)18))
			{
				MessageBox.Show(FindForm(), LoadPack.Translate("Ce module est disponible sur option, si vous souhaitez utiliser ce module contactez votre revendeur."), LoadPack.Translate("Option indisponible"));
				Close();
			}
		}

		#region traitment Fin traitmetn

		/// <summary>
		/// Ouvre de la saisie sur le document dechargé
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="Error"></param>
		/// <param name="ExceptionHandled"></param>
		private void traitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// Runs only after a successful treatment that returned a result; an empty reference
			// opens nothing.
			if (Error == null && Source.ContextReturnData != null)
			{
				int Type = (int)Source.ContextReturnDatas[0];
				string Reference = (string)Source.ContextReturnDatas[1];

				if (Reference != "")
				{
					Type TypeEnt = null;
					// The type index uses the same 0 to 3 order as Type_File in the download
					// handler.
					switch (Type)
					{
						case 0:
							TypeEnt = typeof(Inventaire.EnteteInv);
							break;
						case 1:
							TypeEnt = typeof(Transfert.EnteteTra);
							break;
						case 2:
                            TypeEnt = typeof(Receptions.EnteteRec);
							break;
						case 3:
                            TypeEnt = typeof(Retours.EnteteRet);
							break;
					}

					IBrowseRecordFormTemplate wCrit = Activator.CreateInstance(TypeEnt) as IBrowseRecordFormTemplate;
					VForm Window = wCrit.CreateRecordWindow(FindForm());
					Window.Owner = FindForm();
					(wCrit as IEntBar).OpenSaisie = false;
					Window.ApresParentReactive += new EventHandler(Window_ApresParentReactive);
					wCrit.LoadData(Reference, false);
				}
			}
		}

		/// <summary>
		/// Que faire aprés la fin de la saisie du document téléchargé
		/// </summary>
		/// <param name="sender">VForm saisie code barre</param>
		/// <param name="e"></param>
		private void Window_ApresParentReactive(object sender, EventArgs e)
		{
			// Runs when control returns from the entry window; the update object is chosen by the
			// header type, and only after the record was validated and the user answered Yes.
			IBrowseRecordFormTemplate wCrit = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
			if (wCrit.GetIfRecordValidated()) // si dans la saisie, on clique sur ok ou valider
			{
				if (MessageBox.Show(this, LoadPack.Translate("Voulez-vous mettre à jour le fichier téléchargé ?"), LoadPack.Translate("Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					// Création de l'object de mise à jour
					SaisieCodeBarres.MajBar.MiseAJourBar MAJEntete = null;
					if (wCrit is Inventaire.EnteteInv)
					{
						MAJEntete = new MajBar.MAJInventaire();
					}
					else if (wCrit is Transfert.EnteteTra)
					{
						MAJEntete = new MajBar.MAJTransfert();
					}
					else if (wCrit is Receptions.EnteteRec)
					{
						MAJEntete = new MajBar.MAJReceptionX();
					}
					else if (wCrit is Retours.EnteteRet)
					{
						MAJEntete = new MajBar.MAJAjustement();
					}
					MAJEntete.Run(this, (string)wCrit.GetActiveReference(), false);
				}
			}
		}
		#endregion

		#region Composants

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the dialog. The combo box is bound by name to the TypePortableInv enum, and the
		/// handlers for the buttons, selection, Shown and the XML load and save events are wired
		/// here.
		/// </summary>
		private void InitializeComponent()
		{
			vClose = new VButtonTemplate();
			vOk = new VButtonTemplate();
			vLabel1 = new VLabel();
			vTabControl1 = new VTabControl();
			vTabPage1 = new VTabPage();
			vPanel1 = new Panel();
			avComboBoxEnum1 = new AvComboBoxEnum();
			vTabControl1.SuspendLayout();
			vTabPage1.SuspendLayout();
			SuspendLayout();
			// 
			// vClose
			// 
			vClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			vClose.ButtonTemplate = (VButtonTemplateType)4;
			vClose.DialogResult = DialogResult.Cancel;
			vClose.IconSize = 32;
			vClose.Image = null;
			vClose.ImageAlign = ContentAlignment.MiddleLeft;
			vClose.ImageFromIconPack = "Fermer";
			vClose.Location = new Point(218, 317);
			vClose.MultiLineLabel = true;
			vClose.Name = "vClose";
			vClose.Size = new Size(75, 23);
			vClose.TabIndex = 0;
			vClose.Text = "&Fermer";
			vToolTip.SetToolTip(vClose, "Ferme la fenêtre");
			vClose.UseVisualStyleBackColor = true;
			vClose.Click += new EventHandler(vClose_Click);
			// 
			// vOk
			// 
			vOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			vOk.ButtonTemplate = (VButtonTemplateType)0;
			vOk.DialogResult = DialogResult.OK;
			vOk.IconSize = 32;
			vOk.Image = null;
			vOk.ImageAlign = ContentAlignment.MiddleLeft;
			vOk.ImageFromIconPack = "Ok";
			vOk.Location = new Point(137, 317);
			vOk.MultiLineLabel = true;
			vOk.Name = "vOk";
			vOk.Size = new Size(75, 23);
			vOk.TabIndex = 1;
			vOk.Text = "&Valider";
			vToolTip.SetToolTip(vOk, "Valide les modifications et ferme la fenêtre");
			vOk.UseVisualStyleBackColor = true;
			vOk.Click += new EventHandler(vOk_Click);
			// 
			// vLabel1
			// 
			vLabel1.AutoSize = true;
			vLabel1.BackColor = SystemColors.Control;
			vLabel1.ForeColor = SystemColors.WindowText;
			vLabel1.Location = new Point(3, 13);
			vLabel1.Name = "vLabel1";
			vLabel1.Size = new Size(87, 13);
			vLabel1.TabIndex = 3;
			vLabel1.Text = "Type de portable";
			vToolTip.SetToolTip(vLabel1, "");
			// 
			// vTabControl1
			// 
			vTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			vTabControl1.Controls.Add(vTabPage1);
			vTabControl1.Location = new Point(12, 12);
			vTabControl1.Name = "vTabControl1";
			vTabControl1.SelectedIndex = 0;
			vTabControl1.Size = new Size(281, 299);
			vTabControl1.TabIndex = 4;
			vToolTip.SetToolTip(vTabControl1, "");
			// 
			// vTabPage1
			// 
			vTabPage1.Controls.Add(vPanel1);
			vTabPage1.Controls.Add(vLabel1);
			vTabPage1.Controls.Add(avComboBoxEnum1);
			vTabPage1.Location = new Point(4, 22);
			vTabPage1.Name = "vTabPage1";
			vTabPage1.Size = new Size(273, 273);
			vTabPage1.TabIndex = 0;
			vTabPage1.Text = "Réception de données";
			vToolTip.SetToolTip(vTabPage1, "");
			// 
			// vPanel1
			// 
			vPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			vPanel1.BackColor = SystemColors.Control;
			vPanel1.BorderStyle = BorderStyle.FixedSingle;
			vPanel1.Location = new Point(3, 37);
			vPanel1.Name = "vPanel1";
			vPanel1.Padding = new Padding(1);
			vPanel1.Size = new Size(266, 233);
			vPanel1.TabIndex = 5;
			vToolTip.SetToolTip(vPanel1, "");
			// 
			// avComboBoxEnum1
			// 
			avComboBoxEnum1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			avComboBoxEnum1.BackColor_ligne2 = SystemColors.Window;
			avComboBoxEnum1.DrawMode = DrawMode.OwnerDrawFixed;
			avComboBoxEnum1.DropDownStyle = ComboBoxStyle.DropDownList;
			avComboBoxEnum1.DropDownWidth = 118;
			avComboBoxEnum1.Enumeration = "SaisieCodeBarres.Communication.TypePortableInv";
			avComboBoxEnum1.ForeColor_ligne1 = SystemColors.WindowText;
			avComboBoxEnum1.ForeColor_ligne2 = SystemColors.WindowText;
			avComboBoxEnum1.FormattingEnabled = true;
			avComboBoxEnum1.Location = new Point(120, 10);
			avComboBoxEnum1.Name = "avComboBoxEnum1";
			avComboBoxEnum1.Size = new Size(149, 21);
			avComboBoxEnum1.TabIndex = 2;
			vToolTip.SetToolTip(avComboBoxEnum1, "");
			avComboBoxEnum1.SelectedIndexChanged += new EventHandler(avComboBoxEnum1_SelectedIndexChanged);
			// 
			// ReceptionDonnee
			// 
			AcceptButton = vOk;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = vClose;
			ClientSize = new Size(305, 352);
			Controls.Add(vTabControl1);
			Controls.Add(vOk);
			Controls.Add(vClose);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Name = "ReceptionDonnee";
			Text = "Téléchargement de données de votre protable d'inventaire";
			vToolTip.SetToolTip(this, "");
			Shown += new EventHandler(ReceptionDonnee_Shown);
			ApresLectureXml += new EventHandler(ReceptionDonnee_ApresLectureXml);
			AvantSauvegardXml += new EventHandler(ReceptionDonnee_AvantSauvegardXml);
			vTabControl1.ResumeLayout(false);
			vTabPage1.ResumeLayout(false);
			vTabPage1.PerformLayout();
			ResumeLayout(false);
		}

		#endregion
	}
}
