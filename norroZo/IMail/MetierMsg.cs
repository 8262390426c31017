using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire.IMessage;

namespace norroZo.IMail
{
    /// <summary>
    /// Message de la messagerie interne : l'en-tête et le corps HTML dans imessage, sa place dans
    /// les boîtes de chaque profil destinataire dans imessage_profil (repertoire INBOX, ANNOUNCE,
    /// SENT, TRASH ou dossier de l'utilisateur ; lu), ses pièces jointes dans piece_jointe (le
    /// fichier en blocs Base64 de piece_jointe_data) liées par piece_jointe_imessage.
    /// Un message chargé l'est depuis une boîte : son numéro est celui de la ligne imessage_profil.
    /// L'envoi et les changements de boîte passent par le réplicateur.
    /// </summary>
    public class MetierMsg
    {
        /// <summary>Taille d'un bloc de piece_jointe_data, avant encodage Base64</summary>
        const int TailleBlock = 48 * 1024;

        string _Expediteur = "";
        string _Sujet = "";
        DateTime _DateEnvoi = DateTime.MinValue;
        readonly StringBuilder _Corps = new StringBuilder();
        readonly List<string> _Destinataires = new List<string>();
        readonly List<string> _NoDestinataires = new List<string>();
        readonly List<MetierMsgAttachement> _Attachments = new List<MetierMsgAttachement>();
        // Boîte d'où le message a été chargé (ligne imessage_profil)
        string _NoImessageProfil = "";
        bool _Lu = false;
        // Répertoire du message pour chaque profil destinataire
        readonly Dictionary<string, string> _Repertoires = new Dictionary<string, string>();

        public MetierMsg()
        {
        }

        public MetierMsg(string Expediteur, string Sujet)
        {
            _Expediteur = Expediteur;
            _Sujet = Sujet;
        }

        #region Lecture
        public string Subject { get { return _Sujet; } }
        public string SenderName { get { return _Expediteur; } }
        /// <summary>Date d'envoi, en UTC</summary>
        public DateTime DateSent { get { return _DateEnvoi; } }
        public string HTMLMessageBody { get { return _Corps.ToString(); } }
        public List<MetierMsgAttachement> Attachments { get { return _Attachments; } }
        public bool HavePJ { get { return _Attachments.Count > 0; } }

        public string[] GetDestinataires()
        {
            return _Destinataires.ToArray();
        }

        /// <summary>
        /// Répertoire du message dans les boîtes du profil, "" si le profil ne l'a pas reçu
        /// </summary>
        public string GetCurrentDirectory(string NoProfil)
        {
            string Repertoire;
            return _Repertoires.TryGetValue(NoProfil ?? "", out Repertoire) ? Repertoire : "";
        }

        /// <summary>
        /// Charge le message d'une boîte (NoMail = no_imessage_profil) avec ses pièces jointes,
        /// dont seules les références sont lues (voir DownloadAttachment)
        /// </summary>
        public void Load(ContexteMetier Context, string NoMail)
        {
            IDbConnection cnx = Context.Pool.GetConnection(Context.ProgressTraitment);
            try
            {
                string NoImessage = null;
                using (IDbCommand cmd = Commande(cnx, "SELECT m.no_imessage, m.expediteur, m.sujet, m.corps, m.destinataires, m.date_envoi, b.lu " +
                    "FROM imessage_profil b INNER JOIN imessage m ON m.no_imessage = b.no_imessage WHERE b.no_imessage_profil = @no", Convert.ToInt64(NoMail)))
                using (IDataReader r = cmd.ExecuteReader())
                {
                    if (r.Read())
                    {
                        NoImessage = Convert.ToString(r.GetInt64(0));
                        _Expediteur = Texte(r, 1);
                        _Sujet = Texte(r, 2);
                        _Corps.Length = 0;
                        _Corps.Append(Texte(r, 3));
                        _Destinataires.Clear();
                        foreach (string Dest in Texte(r, 4).Split(';'))
                            if (Dest.Trim() != "") _Destinataires.Add(Dest.Trim());
                        _DateEnvoi = r.IsDBNull(5) ? DateTime.MinValue : DateTime.SpecifyKind(r.GetDateTime(5), DateTimeKind.Utc);
                        _Lu = !r.IsDBNull(6) && Convert.ToInt32(r.GetValue(6)) != 0;
                    }
                }
                if (NoImessage == null)
                    throw new Exception(LoadResources.LoadPack.StringFormat("Le message n°{0} n'existe pas", NoMail));
                _NoImessageProfil = NoMail;

                _Repertoires.Clear();
                using (IDbCommand cmd = Commande(cnx, "SELECT no_profil, repertoire FROM imessage_profil WHERE no_imessage = @no", Convert.ToInt64(NoImessage)))
                using (IDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        if (!r.IsDBNull(0)) _Repertoires[Convert.ToString(r.GetInt64(0))] = Texte(r, 1);

                _Attachments.Clear();
                using (IDbCommand cmd = Commande(cnx, "SELECT pj.no_piece_jointe, l.nom, pj.taille FROM piece_jointe_imessage l " +
                    "INNER JOIN piece_jointe pj ON pj.no_piece_jointe = l.no_piece_jointe WHERE l.no_imessage = @no ORDER BY l.no_piece_jointe_imessage", Convert.ToInt64(NoImessage)))
                using (IDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        _Attachments.Add(MetierMsgAttachement.CreateFromDatabase(Convert.ToString(r.GetInt64(0)), Texte(r, 1), r.IsDBNull(2) ? 0 : Convert.ToInt32(r.GetValue(2))));
            }
            finally
            {
                Context.Pool.Delock(cnx);
            }
        }

        /// <summary>
        /// Marque lu le message de la boîte chargée ; renvoie vrai s'il ne l'était pas encore
        /// </summary>
        public bool MarkReaded(ContexteMetier Context)
        {
            if (_Lu) return false;
            Instructions Instrs = new Instructions();
            Instrs.Add(new InstructionUpdate("imessage_profil", new Field[] { new Field("lu", 1) }, _NoImessageProfil));
            Context.SendToReplicateur(Instrs, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.Replication, null);
            _Lu = true;
            return true;
        }

        /// <summary>
        /// Image de la première photo de la séquence du profil expéditeur (chaîne lue par
        /// StringSQL.ImgFromSQL), "-1" s'il n'en a pas
        /// </summary>
        public static string LoadProfilIcon(ContexteMetier Context, string SenderName)
        {
            IDbConnection cnx = Context.Pool.GetConnection(Context.ProgressTraitment);
            try
            {
                using (IDbCommand cmd = Commande(cnx, "SELECT p.data FROM profil pr INNER JOIN listesequencephoto l ON l.no_sequencephoto = pr.no_sequencephoto " +
                    "INNER JOIN photo p ON p.no_photo = l.no_photo WHERE pr.utilisateur = @no AND pr.quarantaine = 0 AND p.quarantaine = 0 ORDER BY l.index LIMIT 1", SenderName ?? ""))
                {
                    object Data = cmd.ExecuteScalar();
                    return (Data == null || Data == DBNull.Value || (string)Data == "") ? "-1" : (string)Data;
                }
            }
            finally
            {
                Context.Pool.Delock(cnx);
            }
        }

        /// <summary>
        /// Ecrit dans Filename le fichier d'une pièce jointe : ses blocs en base, ou sa source
        /// pour une pièce jointe pas encore envoyée
        /// </summary>
        public static void DownloadAttachment(ContexteMetier Context, MetierMsgAttachement Attachment, string Filename)
        {
            if (Attachment.NoAttachment == "")
            {
                using (FileStream Fichier = File.Create(Filename))
                    Source(Attachment).CopyTo(Fichier);
                return;
            }
            IDbConnection cnx = Context.Pool.GetConnection(Context.ProgressTraitment);
            try
            {
                using (IDbCommand cmd = Commande(cnx, "SELECT data FROM piece_jointe_data WHERE no_piece_jointe = @no ORDER BY ordre", Convert.ToInt64(Attachment.NoAttachment)))
                using (IDataReader r = cmd.ExecuteReader())
                using (FileStream Fichier = File.Create(Filename))
                    while (r.Read())
                    {
                        byte[] Block = Convert.FromBase64String(Texte(r, 0));
                        Fichier.Write(Block, 0, Block.Length);
                    }
            }
            finally
            {
                Context.Pool.Delock(cnx);
            }
        }
        #endregion

        #region Déplacements
        /// <summary>
        /// Déplace le message chargé de la boîte FromDirectory vers ToDirectory
        /// </summary>
        public void MoveTo(ContexteMetier Context, string FromDirectory, string ToDirectory)
        {
            MultiMove(Context, FromDirectory, ToDirectory, new string[] { _NoImessageProfil });
            foreach (string NoProfil in new List<string>(_Repertoires.Keys))
                if (_Repertoires[NoProfil] == FromDirectory) _Repertoires[NoProfil] = ToDirectory;
        }

        /// <summary>
        /// Déplace les messages de boîte (numéros no_imessage_profil) de FromDirectory vers ToDirectory
        /// </summary>
        public static void MultiMove(ContexteMetier Context, string FromDirectory, string ToDirectory, IEnumerable<string> NoMails)
        {
            if (FromDirectory == ToDirectory) return;
            Instructions Instrs = new Instructions();
            foreach (string NoMail in NoMails)
                Instrs.Add(new InstructionUpdate("imessage_profil", new Field[] { new Field("repertoire", ToDirectory) }, NoMail));
            if (Instrs.Count > 0)
                Context.SendToReplicateur(Instrs, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.Replication, null);
        }
        #endregion

        #region Rédaction et envoi
        public void Append(string Html)
        {
            _Corps.Append(Html);
        }

        public void AppendLine(string Html)
        {
            _Corps.Append(Html).Append("<br/>");
        }

        public void AppendSalutation(string Salutation)
        {
            _Corps.Append("<p>").Append(Salutation).Append("</p>");
        }

        public void AppendSignature(string Signature)
        {
            _Corps.Append("<p><i>").Append(Signature).Append("</i></p>");
        }

        /// <summary>Ajoute des destinataires par leur numéro de profil</summary>
        public void AddDestinataireNos(string[] NoProfils)
        {
            foreach (string No in NoProfils)
                if (!_NoDestinataires.Contains(No)) _NoDestinataires.Add(No);
        }

        /// <summary>
        /// Ajoute des destinataires par le nom de leur profil (ni la casse ni les espaces autour
        /// ne comptent) ; donne le premier nom qu'aucun profil ne porte, null si tous sont connus
        /// </summary>
        public string AddDestinataireNoms(IDbConnection Cnx, IEnumerable<string> Noms)
        {
            string Inconnu = null;
            foreach (string Nom in Noms)
                using (IDbCommand cmd = Commande(Cnx, "SELECT no_profil FROM profil WHERE lower(utilisateur) = lower(@no) AND quarantaine = 0", Nom.Trim()))
                {
                    object No = cmd.ExecuteScalar();
                    if (No != null && No != DBNull.Value) AddDestinataireNos(new string[] { Convert.ToString(No) });
                    else if (Inconnu == null) Inconnu = Nom.Trim();
                }
            return Inconnu;
        }

        public void AddAttachment(MetierMsgAttachement[] Attachments)
        {
            _Attachments.AddRange(Attachments);
        }

        /// <summary>
        /// Envoie le message aux profils abonnés à la liste de diffusion système Type (groupe
        /// de profils de droits '*' nommé comme la valeur)
        /// </summary>
        public void SystemSend(ContexteMetier Context, TypeInfoSyst Type)
        {
            IDbConnection cnx = Context.Pool.GetConnection(Context.ProgressTraitment);
            try
            {
                using (IDbCommand cmd = Commande(cnx, "SELECT DISTINCT c.no_profil FROM groupe_profils g INNER JOIN groupe_profils_composition c ON c.no_groupe_profils = g.no_groupe_profils " +
                    "WHERE g.rights = '*' AND lower(g.groupname) = lower(@no) AND g.quarantaine = 0 AND c.actif AND c.no_profil IS NOT NULL", Type.ToString()))
                using (IDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        AddDestinataireNos(new string[] { Convert.ToString(r.GetInt64(0)) });
            }
            finally
            {
                Context.Pool.Delock(cnx);
            }
            if (_NoDestinataires.Count > 0) Send(Context);
        }

        /// <summary>
        /// Envoie le message dans la boîte de réception (INBOX) de chaque destinataire
        /// </summary>
        public void Send(ContexteMetier Context)
        {
            Send(Context, "INBOX");
        }

        /// <summary>
        /// Envoie le message dans le répertoire Repertoire (INBOX ou dossier) de chaque destinataire
        /// </summary>
        public void Send(ContexteMetier Context, string Repertoire)
        {
            _Destinataires.Clear();
            // L'expéditeur qui est un profil garde le message dans ses éléments envoyés (SENT)
            object NoExpediteur = null;
            IDbConnection cnx = Context.Pool.GetConnection(Context.ProgressTraitment);
            try
            {
                foreach (string No in _NoDestinataires)
                    using (IDbCommand cmd = Commande(cnx, "SELECT utilisateur FROM profil WHERE no_profil = @no", Convert.ToInt64(No)))
                    {
                        object Nom = cmd.ExecuteScalar();
                        if (Nom != null && Nom != DBNull.Value) _Destinataires.Add((string)Nom);
                    }
                using (IDbCommand cmd = Commande(cnx, "SELECT no_profil FROM profil WHERE lower(utilisateur) = lower(@no) AND quarantaine = 0", _Expediteur))
                    NoExpediteur = cmd.ExecuteScalar();
            }
            finally
            {
                Context.Pool.Delock(cnx);
            }
            _DateEnvoi = DateTime.UtcNow;

            Instructions Instrs = new Instructions();
            InstructionInsert InstrMsg = new InstructionInsert("imessage", new Field("expediteur", _Expediteur), new Field("sujet", _Sujet),
                new Field("corps", _Corps.ToString()), new Field("destinataires", string.Join(" ; ", _Destinataires.ToArray())), new Field("date_envoi", DalvaFen.StringSQL.FormatSQLDateTime(_DateEnvoi)));
            foreach (string No in _NoDestinataires)
                InstrMsg.Instructions.Add(new InstructionInsert("imessage_profil", new Field("no_profil", No), new Field("repertoire", Repertoire), new Field("lu", 0)));
            if (NoExpediteur != null && NoExpediteur != DBNull.Value)
                InstrMsg.Instructions.Add(new InstructionInsert("imessage_profil", new Field("no_profil", Convert.ToString(NoExpediteur)), new Field("repertoire", "SENT"), new Field("lu", 1)));
            // Chaque pièce jointe est écrite avant le message : son numéro passe au lien par Liens,
            // celui du message à ses filles
            foreach (MetierMsgAttachement Attachment in _Attachments)
            {
                // Une pièce jointe déjà en base (message réexpédié) n'est que liée
                if (Attachment.NoAttachment != "")
                {
                    InstrMsg.Instructions.Add(new InstructionInsert("piece_jointe_imessage", new Field("no_piece_jointe", Attachment.NoAttachment), new Field("nom", Attachment.Name)));
                    continue;
                }
                InstructionInsert InstrLien = new InstructionInsert("piece_jointe_imessage", new Field("nom", Attachment.Name));
                InstrMsg.Instructions.Add(InstrLien);
                InstructionInsert InstrPJ = new InstructionInsert("piece_jointe", new Field("nom", Attachment.Name), new Field("taille", Attachment.Size));
                InstrPJ.Liens.Add(InstrLien.IdInsttruction);
                byte[] Block = new byte[TailleBlock];
                int Ordre = 0;
                try
                {
                    Stream Data = Source(Attachment);
                    int Lus;
                    while ((Lus = Data.Read(Block, 0, Block.Length)) > 0)
                        InstrPJ.Instructions.Add(new InstructionInsert("piece_jointe_data", new Field("ordre", Ordre++), new Field("data", Convert.ToBase64String(Block, 0, Lus))));
                }
                finally
                {
                    Attachment.Finished();
                }
                InstrPJ.Fields.Add(new Field("total_block", Ordre));
                Instrs.Add(InstrPJ);
            }
            Instrs.Add(InstrMsg);
            Context.SendToReplicateur(Instrs, DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.Replication, null);
        }
        #endregion

        /// <summary>Données d'une pièce jointe pas encore en base, ouvertes au début</summary>
        static Stream Source(MetierMsgAttachement Attachment)
        {
            if (Attachment.AttachmentDataSource == null)
                Attachment.AttachmentDataSource = File.OpenRead(Attachment.AttachmentDataSourceFilename);
            else
                Attachment.AttachmentDataSource.Seek(0, SeekOrigin.Begin);
            return Attachment.AttachmentDataSource;
        }

        static IDbCommand Commande(IDbConnection Cnx, string Sql, object No)
        {
            IDbCommand cmd = Cnx.CreateCommand();
            cmd.CommandText = Sql;
            IDbDataParameter p = cmd.CreateParameter();
            p.ParameterName = "@no";
            p.Value = No;
            cmd.Parameters.Add(p);
            return cmd;
        }

        static string Texte(IDataReader r, int i)
        {
            return r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i));
        }
    }
}
