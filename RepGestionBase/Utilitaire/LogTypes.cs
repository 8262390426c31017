namespace RepGestionBase.Utilitaire
{
    /// <summary>
    /// Gravité d'une ligne de journal, de la moins grave à la plus grave : LogWriter garde la plus
    /// grave dans les 6 bits bas de son flag, et le nom sert de classe CSS dans la page HTML.
    /// </summary>
    public enum Typeligne
    {
        Information = 0,
        Warning = 1,
        Erreur = 2,
        Critique = 3
    }

    /// <summary>
    /// Forme du texte d'une ligne de journal : texte simple, ou MsgSerialliseur sérialisé en XML.
    /// </summary>
    public enum TypeMessage
    {
        String = 0,
        Debit = 1
    }

    /// <summary>
    /// Origine d'un journal applicatif (colonne logapplicatif.type).
    /// </summary>
    public enum TypeLogApplicatif
    {
        Inconnue = 0,
        Utilisateur,
        Service,
        Calcul,
        Importation,
        ImportationEDIArticle,
        APP_Automatiques,
        ArchiveCron,
        POST_TACHE,
        LOG_APPLICATIF_BDD,
        InformationPlus,
        Warning,
        Erreur,
        InvBar,
        InvRec,
        InvRet,
        InvTra,
        ENREGISTREMENT_TRANSFERT,
        MouvementDeCollection,
        MAJ_Specifique_1
    }

    /// <summary>
    /// Instruction qui tient un journal : InstInsToLog recopie ses lignes dans detlog.
    /// </summary>
    public interface InstLog
    {
        LogWriter LogWriter { get; }
    }
}

namespace RepGestionBase.Utilitaire.MessageLog
{
    /// <summary>
    /// Message de journal qui sait se rendre en HTML.
    /// </summary>
    public interface IMsgHtml
    {
        string ToStringForHtml(TemplateObjet.ParamsControl.IParamsValues UserParam);
    }
}
