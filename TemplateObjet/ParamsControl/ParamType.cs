namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Nature d'un paramètre : choisit le contrôle de saisie de l'éditeur de paramétrage
    /// (Parametrage.Controls.CParam.GetCParam) ; un type sans contrôle propre est saisi en texte.
    /// </summary>
    public enum ParamType
    {
        /// <summary>Case à cocher.</summary>
        Bool,
        /// <summary>Texte libre.</summary>
        String,
        ptPassword,
        /// <summary>Valeur d'une énumération, choisie parmi les membres du type de la valeur par défaut.</summary>
        Enum,
        Color,
        /// <summary>Entier.</summary>
        Integer,
        ptSpinDecimal,
        ptDate,
        ptTime,
        Font,
        ptPays,
        ptEtiquette,
        ptGrilleTaille,
        ptMagasin,
        ptMonnaie,
        ptCollection,
        ptDepot,
        ptSociete,
        ptRepertoire,
        ptMemoJour,
        ptArrondi,
        ptMemo,
        ptCaissier,
        ptMultiList,
        ptSortedMultiList,
        ptTaxe,
        ptTypeCarte,
        ptPort,
        ptPortEltron,
        ptKeyboard,
        ptTactile,
        ptPoint,
        ptAutoParam,
        ptEtiquetteClient,
        ptPlanAchat,
        ptAfficheur,
        ptSiteInternet,
        ptSaison,
        /// <summary>Valeur composée, réglée par le module qui la déclare.</summary>
        Composite,
        /// <summary>Document XML (définition d'édition, de liste…), non saisi dans l'éditeur.</summary>
        PTStructuredText
    }
}
