using DalvaFen;
using System;
using System.Data;
using System.Data.OleDb;
using TemplateObjet;
using System.Threading;

namespace RepGestionSQL
{
    /// <summary>Comportement lock du pool de connexions</summary>
    public interface ISqlConnectionsPool
    {
        /// <summary>Accès à la base de données depuis un schéma de représentation de la base</summary>
        InfoTables BaseSchema { get; }
        /// <summary>Type de base de données utilisée</summary>
        StringSQL.BaseType TypeBase { get; }
        /// <summary>Progression de la phase de lock exclusif</summary>
        int ExclusiveLockProgress { get; }
        /// <summary>Raison du lock exclusif</summary>
        SqlMaintenanceOperation ExclusiveLockReason { get; }
        /// <summary>Obtention d'une connexion sql</summary>
        /// <param name="ConnectTraitment">Traitement en tâche de fond</param>
        /// <returns>Connexion sql</returns>
        IDbConnection GetConnection(ProgressTraitment ConnectTraitment);
        /// <summary>Obtention d'une connexion sql</summary>
        /// <param name="ConnectTraitment">Traitement en tâche de fond</param>
        /// <param name="Timeout">Delai de timeout de connexion en miliseconde</param>
        /// <returns>Connexion sql</returns>
        IDbConnection GetConnection(ProgressTraitment ConnectTraitment, int Timeout);
        /// <summary>Libère une connexion obtenue par GetConnection</summary>
        /// <param name="Connection">Connexion utilisée</param>
        void Delock(IDbConnection Connection);
        /// <summary>
        /// Fermeture de toutes les connexions
        /// </summary>
        void CloseConnections();
        /// <summary>Fermeture d'une connexion SQL</summary>
        /// <param name="SqlConnection">Connexion sql</param>
        void Close(IDbConnection SqlConnection);
    }

    /// <summary>
    /// Thrown where the configured database kind has no supported handling; the message is passed
    /// through LoadResources.LoadPack.Translate so it follows the user's language.
    /// </summary>
    public class TypeBaseNonSupporter : Exception
    {
        /// <summary>
        /// The text is a translation key as well as the fallback message, so changing its wording
        /// breaks the lookup in every translated pack.
        /// </summary>
        public TypeBaseNonSupporter() : base(LoadResources.LoadPack.Translate("Type de base de données non supporté")) { }
    }
}
