using System.Data;
using DalvaFen;
using DalvaFen.Constantes;
using logger;
using RepClient;
using LienSGBDM;
using RepClient.RepMessaging;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using mellaNia.Common;
using mellaNia.Utilitaire;

namespace Referencier.Importateur
{
    /// <summary>
    /// Les importateurs de 057 lancés depuis le poste (InterfaceImportation) : les paramètres du
    /// référencier sont lus sur la connexion du poste et les écritures partent au réplicateur par la
    /// session du poste (writebase). L'importation se déroule comme celle de la tâche planifiée.
    /// </summary>
    public class IEClient : IExtracteur
    {
        private OptionImp _OptionImp = null;
        private string _No_Param_Referencier = "";

        private System.Text.StringBuilder _Journal = new System.Text.StringBuilder();
        private int _LignesVues = 0;

        public OptionImp OptionImp
        {
            get { return _OptionImp; }
        }

        /// <summary>Les lignes du journal de l'importation, dans l'ordre où elles ont été écrites</summary>
        public string Journal
        {
            get { return _Journal.ToString(); }
        }

        public IEClient(ProgressTraitment Traitment, IDbConnection SqlConnection, string No_Param_Referencier) : base(Traitment, SqlConnection)
        {
            _No_Param_Referencier = No_Param_Referencier;
            SQLDirectReader Lecture = new SQLDirectReader(SqlConnection);
            Lecture.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(Lecture_RawTraitement);
            Lecture.Execute(Traitment);
        }

        private void Lecture_RawTraitement(SQLDirectReader Reader)
        {
            Parametrages.TParam_Referencier Param = Parametrages.TParam_Referencier.CreateOnReferencier(_No_Param_Referencier, Reader);
            // Un référencier inconnu ou sans paramètres ne peut rien importer
            if (string.IsNullOrEmpty(Param.DonneeXml) || Param.DonneeXml == "%nil%")
                throw new UEG_Exception(16777320, new object[0]);
            _OptionImp = OptionImp.LoadFromXML(Param.DonneeXml);
        }

        public override NoReturns SendToReplicateur(ProgressTraitment Source, Instructions Instructions)
        {
            return SendToReplicateur(Source, Instructions, RepPriorities.Normal);
        }

        public override NoReturns SendToReplicateur(ProgressTraitment Source, Instructions Instructions, RepPriorities RepPriorities)
        {
            // Le journal est vidé après son envoi (WriteLog) : ses lignes sont gardées avant chaque envoi
            if (LogWriter != null)
            {
                if (LogWriter.LigneWriters.Count < _LignesVues) _LignesVues = 0;
                for (; _LignesVues < LogWriter.LigneWriters.Count; _LignesVues++)
                    _Journal.AppendLine(LogWriter.LigneWriters[_LignesVues].Donnees);
            }
            RepMessage Reponse = SGBDM.SendToReplicateur(Source, RepPriorities, Instructions);
            if (Reponse.AnswerCode != RepProtocol.OK) throw new RepGestionBase.RepException(Reponse);
            return SerializableXml<NoReturns>.LoadFromXML(Reponse.StrErr);
        }

        public override NoReturns SendToReplicateur(ProgressTraitment Source, Instruction Instruction)
        {
            return SendToReplicateur(Source, Instruction, RepPriorities.Normal);
        }

        public override NoReturns SendToReplicateur(ProgressTraitment Source, Instruction Instruction, RepPriorities RepPriorities)
        {
            Instructions Instructions = new Instructions();
            Instructions.Add(Instruction);
            return SendToReplicateur(Source, Instructions, RepPriorities);
        }

        /// <summary>La mise à jour des journées de ventes (MAJVTE) ne se fait que sur le service</summary>
        public override NoReturns SendToReplicateur(ProgressTraitment Source, string Commande, object donnee)
        {
            throw new UEG_Exception(16777334, new object[] { Commande });
        }

        public override bool Graphique
        {
            get { return false; }
        }

        public override InfoTables InfoTables
        {
            get { return SGBDM.ListeConnexions.BaseSchema; }
        }

        public override int ID
        {
            get { return SGBDM.Replicateur.CurrentService.NUR; }
        }

        public override string No_Profil
        {
            get { return Parametre.CurrentUser.Params.No_Profil; }
        }
    }
}
