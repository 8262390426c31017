/*
 * Drives a people counter over an RS232 serial link with a request/reply text protocol. Each
 * command is framed by _FormatCommande and written. The reply must start with 'A', and GetPassage,
 * GetHeure, GetDonnee and _SetCommande validate it and retry up to three times. Lecture first gets
 * the device total from GetPassage, then fetches the stored hourly lines one by one through
 * GetDonnee, which decodes each sensor column with DecoderDonnee and adds raw counts to a shared
 * counter, then reads the current hour. Records are saved through Enregistre, and the device is
 * reset only when the summed counts match its total. MiseAlHeure keeps the device clock on the
 * local minute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.API;

namespace melnoZo.TypeCompter
{
    public class CCX : ACompterDirect
    {
        /// <summary>
        /// Unframed command bodies; _FormatCommande adds the '&gt;' prefix, checksum and carriage
        /// return. _SetHeure takes hour, minute, day, month and year, each padded to at least two
        /// digits.
        /// </summary>
        private readonly string _GetHeure = "01T";
        private readonly string _SetHeure = "01H{0:00}{1:00}{2:00}{3:00}{4:00}";

        /// <summary>
        /// Lecture uses _TouteLesHeure to start a listing, _LigneSuivante and _HeureEnCours to
        /// fetch a line, _FinDeLecture after each line, and _Reset once every count is accounted
        /// for.
        /// </summary>
        private readonly string _TotalPassage = "01W";
        private readonly string _LigneSuivante = "01VP";
        private readonly string _FinDeLecture = "01VA";
        private readonly string _HeureEnCours = "01VQ";
        private readonly string _TouteLesHeure = "01VR";
        private readonly string _Reset = "01Y";

        /// <summary>
        /// Typed view of the base _Port, set by the constructor; replies are read through its
        /// SerialPort while commands are written through _Port.
        /// </summary>
        Port.RS232 _RS232 = null;

        public CCX(OptionCompter OptionCompter, ProgressTraitment ProgressTraitment, RepEnvironment RepEnvironment, IDbConnection SqlConnection) : base(OptionCompter, ProgressTraitment, RepEnvironment, SqlConnection)
        {
            // A non-RS232 port raises the exception before _RS232 is used.
            if (!(_Port is Port.RS232)) throw new logger.UEG_Exception(150995013);
            _RS232 = _Port as Port.RS232;

            // With a 2000 ms read timeout, a reply that never ends surfaces as TimeoutException,
            // which every retry loop treats as one failed attempt.
            _RS232.SerialPort.ReceivedBytesThreshold = 1;
            _RS232.SerialPort.ReadTimeout = 2000;
        }





        /// <summary>
        /// Decodes one sensor's column from a checked line string with its checksum already
        /// stripped. Fields are read with ToStringHexa at fixed offsets: year 5, month 8, day 11,
        /// hour 14 and minute 17, two chars each, then four chars per sensor from offset 20. Sensor
        /// 1, for example, reads chars 24 to 27. A zero count returns null, so empty hours add no
        /// record.
        /// </summary>
        protected override GestionCompter.DonneeCompter DecoderDonnee(int IdCapteur, string DonneeReception, ref int Cpt)
        {
            GestionCompter.DonneeCompter NewDonnee = new GestionCompter.DonneeCompter();

            NewDonnee.IdMachine = _OptionCompter.IdMachine;
            NewDonnee.Mo_Magasin = _OptionCompter.No_Magasin;
            NewDonnee.IdCapteur = IdCapteur;

            NewDonnee.Date = new DateTime(2000 + DonneeReception.Substring(5, 2).ToStringHexa(), DonneeReception.Substring(8, 2).ToStringHexa(), DonneeReception.Substring(11, 2).ToStringHexa());
            NewDonnee.Heure = new DateTime(NewDonnee.Date.Year, NewDonnee.Date.Month, NewDonnee.Date.Day, DonneeReception.Substring(14, 2).ToStringHexa(), DonneeReception.Substring(17, 2).ToStringHexa(), 0);
            NewDonnee.Passage = DonneeReception.Substring(20 + IdCapteur * 4, 4).ToStringHexa();
            if (NewDonnee.Passage == 0) return null;
            // The raw count is added before direction handling, so Lecture can compare the sum
            // with the device total from GetPassage.
            Cpt = Cpt + NewDonnee.Passage; // compteur des passages
            NewDonnee.Sens = _OptionCompter.OptionsCapteurs[IdCapteur].Sens;
            // Both-way counts are halved with integer division but never drop below one: raw 7
            // gives 3, and raw 1 gives 0 and then 1. Entries are stored positive and exits
            // negative.
            switch (NewDonnee.Sens)
            {
                case TSens.Bidirectionnel:
                    NewDonnee.Passage = Math.Abs(NewDonnee.Passage / 2);
                    if (NewDonnee.Passage == 0) NewDonnee.Passage++;
                    break;
                case TSens.Enter:
                    NewDonnee.Passage = Math.Abs(NewDonnee.Passage);
                    break;
                case TSens.Sortie:
                    NewDonnee.Passage = -Math.Abs(NewDonnee.Passage);
                    break;
            }

            return NewDonnee;
        }


        protected override void Lecture()
        {
            int CptRef = 0;
            int CptPassage = 0;

            bool Continuer = true;
            bool Fin = false;
            // A total of zero skips the whole reading, and GetPassage also returns zero after
            // three failed attempts.
            int NbPassage = GetPassage();
            Message(string.Format("Nb passage {0}", NbPassage));
            List<GestionCompter.DonneeCompter> ListeDonneeLigne = new List<GestionCompter.DonneeCompter>();
            List<GestionCompter.DonneeCompter> ListeDonnee = new List<GestionCompter.DonneeCompter>();
            if (NbPassage != 0)
            {
                // Up to three passes. A GetDonnee failure restarts the listing from _TouteLesHeure
                // with cleared lists and counters. Lines from the last failed pass stay in
                // ListeDonnee and are still saved.
                for (int k = 0; k < 3; )
                {
                    ListeDonneeLigne.Clear();
                    ListeDonnee.Clear();
                    CptPassage = 0;
                    Fin = false;
                    Continuer = true;
                    CptRef = 0;
                    k++;
                    Message(string.Format("Debut {0}", k));
                    _SetCommande(_TouteLesHeure);
                    // Fin is set when the device answers with a bare 'A', ending the listing.
                    // Every other line is followed by _FinDeLecture.
                    while (!Fin)
                    {
                        Fin = false;
                        Continuer = GetDonnee(ref Fin, CptRef, ListeDonneeLigne, false, ref CptPassage);
                        if (!Continuer)
                        {
                            break;
                        }
                        if (!Fin)
                        {
                            _SetCommande(_FinDeLecture);
                            // CptRef counts lines and limits log messages to the first ten.
                            if (CptRef < 10) Message("fin");
                        }
                        CptRef++;
                        ListeDonnee.AddRange(ListeDonneeLigne);
                        ListeDonneeLigne.Clear();
                    }
                    if (!Continuer)
                    {
                        continue;
                    }
                    else
                        break;
                }
                // Undoes the increment made for the final empty reply. CptRef only gates logging
                // inside GetDonnee.
                CptRef --;
                Fin = false;
                // Reads the current, unfinished hour with _HeureEnCours. Its raw counts also add
                // to CptPassage.
                Continuer = GetDonnee(ref Fin, CptRef, ListeDonneeLigne, true, ref CptPassage);
                if(!Fin)_SetCommande(_FinDeLecture);
                ListeDonnee.AddRange(ListeDonneeLigne);

                bool ReInitialisation = true;
                // A current hour that began not more than 15 minutes before now blocks the reset.
                if (ListeDonneeLigne.Count > 0) if ((DateTime.Now - ListeDonneeLigne[0].Heure).TotalMinutes <= 15) ReInitialisation = false;
                ListeDonneeLigne.Clear();
                Message(string.Format("Liste {0}", ListeDonnee.Count));

                if (ListeDonnee.Count > 0)
                {
                    Enregistre(ListeDonnee);
                }
                ListeDonnee.Clear();
                ListeDonneeLigne.Clear();
                // A reset needs the raw counts read, the current hour included, to equal the
                // device total. If a line was missed or rejected, the data stays on the device for
                // the next reading.
                if (NbPassage == CptPassage && NbPassage != 0 && ReInitialisation)
                {
                    _SetCommande(_Reset);
                }
            }
        }

        /// <summary>
        /// GetHeure has minute resolution, so now is truncated to the minute before comparing. Any
        /// difference, including the DateTime.MinValue of a failed read, rewrites the device clock.
        /// </summary>
        protected override void MiseAlHeure()
        {
            DateTime HeureEnCours = GetHeure();
            DateTime Now = DateTime.Now;
            Now = new DateTime(Now.Year, Now.Month, Now.Day, Now.Hour, Now.Minute, 0);
            if (HeureEnCours != Now)
            {
                SetHeure(DateTime.Now);
            }
        }

        









        /// <summary>
        /// Fetches one line in up to three attempts, with _HeureEnCours when Dernier is set and
        /// _LigneSuivante otherwise, and appends decoded non-zero records to List. Returns true
        /// with Fin set for a bare 'A', true after a decoded line, and false when every attempt
        /// fails or decoding throws. A throw can leave records of earlier sensors already in List.
        /// </summary>
        private bool GetDonnee(ref bool Fin, int Cpt, List<GestionCompter.DonneeCompter> List, bool Dernier,ref int CptPassage)
        {

            for (int k = 0; k < 3; )
            {
                k++;
                try
                {

                    if(Dernier)_Port.Write(_FormatCommande(_HeureEnCours));
                    else _Port.Write(_FormatCommande(_LigneSuivante));

                    // The 100 ms pause gives the device time to answer before the reply is read up
                    // to the carriage return (13).
                    System.Threading.Thread.Sleep(100);
                    List<byte> DonneeReception = _RS232.SerialPort.ReadTo(13);
                    if (DonneeReception.Count == 0 || DonneeReception[0] != (byte)'A')
                    {
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    DonneeReception.RemoveAt(0);
                    if (DonneeReception.Count == 0)
                    {
                        Fin = true;
                        return true;
                    }
                    Fin = false;
                    // After the leading 'A', a valid line holds 20 header chars, four chars per
                    // sensor and two checksum chars; with 2 sensors that is 30 bytes. The two
                    // checksum chars are dropped next.
                    if (!DonneeReception.CheckSum8() || DonneeReception.Count != 22 + _OptionCompter.NbCapteur * 4)
                    {
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    DonneeReception.RemoveAt(DonneeReception.Count - 1);
                    DonneeReception.RemoveAt(DonneeReception.Count - 1);
                    var s = ConvertChaine(DonneeReception);

                    try
                    {
                        // The first four chars are only logged, as the counter's error value. A
                        // parse failure abandons the line.
                        var a = s.Substring(0, 4).ToStringHexa();
                        if (Cpt < 10) Message(string.Format("Erreur compteur {0}", a));
                    }
                    catch { return false; }
                    for (int j = 0; j < _OptionCompter.NbCapteur; j++)
                    {
                        try
                        {
                            
                            GestionCompter.DonneeCompter DonneeLecture = DecoderDonnee(j, s, ref CptPassage);
                            if(DonneeLecture!=null)List.Add(DonneeLecture);
                        }
                        catch { return false; }
                    }

                    return true;
                }
                catch (TimeoutException)
                {

                }
                catch (InvalidOperationException)
                {

                }
                catch (System.Threading.ThreadAbortException) { }
                finally
                {
                    // Runs after every attempt, success or not, so the progress handler's
                    // cancellation check happens between serial exchanges.
                    _ProgressTraitment.CancelCheck();
                }
            }
            return false;
        }

        /// <summary>
        /// Asks for the total with _TotalPassage. A valid reply has six bytes after 'A': four data
        /// chars converted with ToStringHexa and two checksum chars. Returns 0 when all three
        /// attempts fail.
        /// </summary>
        private int GetPassage()
        {

            for (int j = 0; j < 3; )
            {
                j++;
                try
                {
                    _Port.Write(_FormatCommande(_TotalPassage));
                    System.Threading.Thread.Sleep(100);
                    List<byte> DonneeReception = _RS232.SerialPort.ReadTo(13);
                    if (DonneeReception.Count == 0 || DonneeReception[0] != (byte)'A')
                    {
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    DonneeReception.RemoveAt(0);
                    if (!DonneeReception.CheckSum8() || DonneeReception.Count != 6)
                    {
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    DonneeReception.RemoveAt(DonneeReception.Count - 1);
                    DonneeReception.RemoveAt(DonneeReception.Count - 1);
                    try
                    {
                        return ConvertChaine(DonneeReception).ToStringHexa();
                    }
                    catch { }
                }
                catch (TimeoutException)
                {

                }
                catch (InvalidOperationException)
                {

                }
                catch (System.Threading.ThreadAbortException) { }
                finally
                {
                    _ProgressTraitment.CancelCheck();
                }
            }
            return 0;
        }
        /// <summary>
        /// Reads the device clock. After stripping, the reply is ten decimal chars in the order
        /// hour, minute, day, month and year, the same order SetHeure writes, and 2000 is added to
        /// the year; hour chars 14 and minute chars 05 give 14:05. Returns DateTime.MinValue after
        /// three failures.
        /// </summary>
        private DateTime GetHeure()
        {

            for (int j = 0; j < 3; )
            {
                j++;
                try
                {
                    _Port.Write(_FormatCommande(_GetHeure));
                    System.Threading.Thread.Sleep(100);
                    List<byte> DonneeReception = _RS232.SerialPort.ReadTo(13);
                    if (DonneeReception.Count == 0 || DonneeReception[0] != (byte)'A')
                    {
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    DonneeReception.RemoveAt(0);
                    if (!DonneeReception.CheckSum8() || DonneeReception.Count != 12)
                    {
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    DonneeReception.RemoveAt(DonneeReception.Count - 1);
                    DonneeReception.RemoveAt(DonneeReception.Count - 1);
                    string ConvertTotal = ConvertChaine(DonneeReception);
                    try
                    {

                        DateTime Dt = new DateTime(Convert.ToInt32(ConvertTotal.Substring(8, 2)) + 2000, Convert.ToInt32(ConvertTotal.Substring(6, 2)), Convert.ToInt32(ConvertTotal.Substring(4, 2)), Convert.ToInt32(ConvertTotal.Substring(0, 2)), Convert.ToInt32(ConvertTotal.Substring(2, 2)), 0);
                        return Dt;
                    }
                    catch { }
                }
                catch (TimeoutException)
                {

                }
                catch (InvalidOperationException)
                {

                }
                catch (System.Threading.ThreadAbortException) { }
                finally
                {
                    _ProgressTraitment.CancelCheck();
                }
            }
            return DateTime.MinValue;
        }
        private void SetHeure(DateTime Heure)
        {
            // Year % 1000 keeps the low digits, so 2024 is sent as 24.
            _SetCommande(string.Format(_SetHeure, Heure.Hour, Heure.Minute, Heure.Day, Heure.Month, Heure.Year % 1000));
        }
        /// <summary>
        /// Accepts any reply that starts with 'A', retrying up to three times. It returns nothing,
        /// so callers carry on even when every attempt fails.
        /// </summary>
        private void _SetCommande(string Commande)
        {
            List<byte> DonneeReception;
            for (int j = 0; j < 3; )
            {
                j++;
                try
                {
                    _Port.Write(_FormatCommande(Commande));
                    System.Threading.Thread.Sleep(100);
                    DonneeReception = _RS232.SerialPort.ReadTo(13);
                    if (DonneeReception.Count == 0 || DonneeReception[0] != (byte)'A')
                    {
                        System.Threading.Thread.Sleep(10);
                        continue;
                    }
                    return;
                }
                catch (TimeoutException)
                {

                }
                catch (InvalidOperationException)
                {

                }
                catch (System.Threading.ThreadAbortException) { }
                finally
                {
                    _ProgressTraitment.CancelCheck();
                }
            }
        }
        private string _FormatCommande(string Commande)
        {
            // The frame is '>' + command + the command's CheckSum8 formatted by UtilPlus.ToHexa2 +
            // carriage return. Replies are checked with CheckSum8 on their own bytes.
            return ">" + Commande + (UtilPlus.ToHexa2(Commande.CheckSum8())) + '\r';
        }

        /// <summary>
        /// Decodes the bytes as ASCII, one char per byte, so string offsets equal byte offsets in
        /// the reply.
        /// </summary>
        public static string ConvertChaine(List<byte> ListeB)
        {
            System.Text.ASCIIEncoding Ascii = new System.Text.ASCIIEncoding();
            string ss = "";
            char S;
            char[] Val = Ascii.GetChars(ListeB.ToArray());
            for (int i = 0; i < Val.Length; i++)
            {
                S = Val[i];
                ss = ss + S;
            }
            return ss;
        } 
    }
}
