/*
 * Declares the import-configuration enumerations: the fields an import file can contain, the EDI
 * norms, the import options, and a two-state switch. Every ChampDImportation and OptionImportion
 * member except Aucun carries a TagTImp attribute. That attribute joins import kinds with bitwise
 * OR, so one member can belong to several kinds of import. Options also carry a TagTParam giving
 * the kind of value they hold. Each member's System.ComponentModel.Description supplies its French
 * label. All values are written out explicitly and run without gaps, so adding members in the
 * middle never renumbers the existing ones.
 */
namespace mellaNia.Common
{
    /// <summary>
    /// Values run from 0 to 86 with no gap, so a new field should take 87. Changing any existing
    /// number changes which member a stored integer converts back to.
    /// </summary>
    public enum ChampDImportation
    {
        /// <summary>
        /// Aucun is the only member without attributes. Because its value is 0,
        /// default(ChampDImportation) and any field left unset evaluate to Aucun.
        /// </summary>
        Aucun = 0,
        /// <summary>
        /// Code_modele is tagged for every kind that carries a model except Vente, while LibModele
        /// below is tagged for Modele alone.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Code modèle")]
        Code_modele = 1,
        [TagTImp(TImp.Modele)]
        [System.ComponentModel.Description("Libellé modèle")]
        LibModele = 2,
        /// <summary>
        /// Groupe0 to Groupe3 hold the values 3 to 6, not 0 to 3, so the digit in the name never
        /// equals the numeric value. Unlike the Categorie and Niveau fields, these four also
        /// include TImp.Vente.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert)]
        [System.ComponentModel.Description("Groupe 0")]
        Groupe0 = 3,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert)]
        [System.ComponentModel.Description("Groupe 1 (code rayon)")]
        Groupe1 = 4,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert)]
        [System.ComponentModel.Description("Groupe 2 (code famille)")]
        Groupe2 = 5,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert)]
        [System.ComponentModel.Description("Groupe 3 (code sous-famille)")]
        Groupe3 = 6,
        /// <summary>
        /// Categorie1 to Categorie4 and Niveau1 to Niveau4 share one tag set, and OptionImportion's
        /// CrontroleCat and CrontroleNiv entries use that same set. The Descriptions hold literal
        /// tokens such as &lt;Cat1&gt; and &lt;Niv1&gt;, which also appear in the matching mapping
        /// and control option labels.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Categorie 1 (<Cat1>)")]
        Categorie1 = 7,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Categorie 2 (<Cat2>)")]
        Categorie2 = 8,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Categorie 3 (<Cat3>)")]
        Categorie3 = 9,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Categorie 4 (<Cat4>)")]
        Categorie4 = 10,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Niveau 1 (<Niv1>)")]
        Niveau1 = 11,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Niveau 2 (<Niv2>)")]
        Niveau2 = 12,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Niveau 3 (<Niv3>)")]
        Niveau3 = 13,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Niveau 4 (<Niv4>)")]
        Niveau4 = 14,
        /// <summary>
        /// LibCrit, Saison, Etiquette, Photo and StockAlert are tagged for TImp.Modele only.
        /// </summary>
        [TagTImp(TImp.Modele)]
        [System.ComponentModel.Description("Libellé critère")]
        LibCrit = 15,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Taille")]
        Taille = 16,
        [TagTImp(TImp.Modele)]
        [System.ComponentModel.Description("Saison")]
        Saison = 17,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Collection")]
        Collection = 18,
        /// <summary>
        /// Magasin covers Inventaire but not Transfert. Transfer files name their two stores
        /// through MagasinE and MagasinR instead.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire)]
        [System.ComponentModel.Description("Magasin")]
        Magasin = 19,
        [TagTImp(TImp.Modele)]
        [System.ComponentModel.Description("Etiquette")]
        Etiquette = 20,
        /// <summary>
        /// Gencod and Ean have disjoint tag sets. Gencod covers the model-carrying imports and
        /// Transfert, while Ean covers only Vente, Inventaire and ChequeCad.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Gencod")]
        Gencod = 21,
        [TagTImp(TImp.Vente | TImp.Inventaire | TImp.ChequeCad)]
        [System.ComponentModel.Description("Code barres programme")]
        Ean = 22,
        /// <summary>
        /// PA and PA_Reel carry exactly the same tag set. PV drops Vente, which uses PVU and PVT
        /// for its prices instead.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente)]
        [System.ComponentModel.Description("Prix d'achats catalogue")]
        PA = 23,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix)]
        [System.ComponentModel.Description("Prix de ventes")]
        PV = 24,
        /// <summary>
        /// PARevient is the only field in this enum tagged TImp.Aucun.
        /// </summary>
        [TagTImp(TImp.Aucun)]
        [System.ComponentModel.Description("Prix de revient")]
        PARevient = 25,
        /// <summary>
        /// EnteteLigne is tagged TImp.All, the same way as the EnteteDeLigne option in
        /// OptionImportion.
        /// </summary>
        [TagTImp(TImp.All)]
        [System.ComponentModel.Description("Entête de ligne")]
        EnteteLigne = 26,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [System.ComponentModel.Description("Marque")]
        Marque = 27,
        /// <summary>
        /// Qte is tagged for the movement, sale and inventory kinds but not for Modele or
        /// ChangementPrix.
        /// </summary>
        [TagTImp(TImp.Commande | TImp.Reception | TImp.RecCde | TImp.Vente | TImp.Inventaire | TImp.Transfert)]
        [System.ComponentModel.Description("Quantités")]
        Qte = 28,
        [TagTImp(TImp.Commande)]
        [System.ComponentModel.Description("Date de livraisons prévisionelle")]
        DateLivPre = 29,
        /// <summary>
        /// RecCde appears both here and on EnteteMvt, so a RecCde configuration can hold both the
        /// order header tag and the reception header tag.
        /// </summary>
        [TagTImp(TImp.Commande | TImp.RecCde)]
        [System.ComponentModel.Description("Tag d'entête de commandes")]
        EnteteCde = 30,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Prix de ventes unitaires")]
        PVU = 31,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Prix de ventes total")]
        PVT = 32,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Date de ventes")]
        DateVte = 33,
        /// <summary>
        /// Caisse is labelled as the till number in a header and CaisseDebit (66) as the till
        /// number on a debit. Both are Vente-only.
        /// </summary>
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Numéro de caisses en entête")]
        Caisse = 34,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Numéro de débits")]
        Code_debit = 35,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Règlement")]
        Rg = 36,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Type règlement")]
        TypeRg = 37,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Montant du règlement")]
        MontantRg = 38,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Devise du règlement")]
        DeviseRg = 39,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Date différée")]
        DateRg = 40,
        /// <summary>
        /// EntVte, DetVte, RegVte and DebVte are Vente-only header fields. OptionImportion's
        /// TypeEntVte, TypeDetVte, TypeRegVte and TypeDebVte carry Descriptions naming these same
        /// four headers.
        /// </summary>
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Entête de journées de ventes")]
        EntVte = 41,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Entête de détails de ventes")]
        DetVte = 42,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Entête de règlements de ventes")]
        RegVte = 43,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Heure de ventes")]
        Heure = 44,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Nom de la devise devise")]
        Devise = 45,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Entête de débit de ventes")]
        DebVte = 46,
        /// <summary>
        /// Commande has two dates, DateCde and DateLivPre, while Reception and RecCde share
        /// DateLiv.
        /// </summary>
        [TagTImp(TImp.Commande)]
        [System.ComponentModel.Description("Date de la commande")]
        DateCde = 47,
        [TagTImp(TImp.Reception | TImp.RecCde)]
        [System.ComponentModel.Description("Date de la réception")]
        DateLiv = 48,
        /// <summary>
        /// PAMP is the only price field tagged for ChangementPrix alone.
        /// </summary>
        [TagTImp(TImp.ChangementPrix)]
        [System.ComponentModel.Description("PAMP")]
        PAMP = 49,
        /// <summary>
        /// blockArt1 to blockArt4 are labelled "Bloc codes barres 0" to "3", so match them by
        /// value, not by the digit. They share the widest explicit tag set in the enum, and
        /// OptionImportion's CalCle, CodeBizarre, ConstArt and FormatArt use that same set.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert)]
        [System.ComponentModel.Description("Bloc codes barres 0")]
        blockArt1 = 50,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert)]
        [System.ComponentModel.Description("Bloc codes barres 1")]
        blockArt2 = 51,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert)]
        [System.ComponentModel.Description("Bloc codes barres 2")]
        blockArt3 = 52,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert)]
        [System.ComponentModel.Description("Bloc codes barres 3")]
        blockArt4 = 53,
        /// <summary>
        /// Code_Fournisseur and Code_Rensaren are the only members tagged TImp.Structure.
        /// </summary>
        [TagTImp(TImp.Structure)]
        [System.ComponentModel.Description("Code fournisseur")]
        Code_Fournisseur = 54,
        [TagTImp(TImp.Structure)]
        [System.ComponentModel.Description("Code rensaren")]
        Code_Rensaren = 55,
        /// <summary>
        /// DateDebutCollection, NomMagasin and VilleMagasin are each tagged with a single
        /// reference-list kind. Note that TImp.Collection and TImp.Magasin are import kinds,
        /// separate from the ChampDImportation members Collection (18) and Magasin (19).
        /// </summary>
        [TagTImp(TImp.Collection)]
        [System.ComponentModel.Description("Date de début de la collection")]
        DateDebutCollection = 56,
        [TagTImp(TImp.Magasin)]
        [System.ComponentModel.Description("Nom du magasin")]
        NomMagasin = 57,
        [TagTImp(TImp.Magasin)]
        [System.ComponentModel.Description("Ville du magasin")]
        VilleMagasin = 58,
        /// <summary>
        /// The six RFS fields, a code and a label for each of rayon, famille and sous-famille, are
        /// tagged for TImp.RFS only. OptionImportion's CalculRFS and ConvertFamille carry the same
        /// single tag.
        /// </summary>
        [TagTImp(TImp.RFS)]
        [System.ComponentModel.Description("Code rayon")]
        Code_Rayon = 59,
        [TagTImp(TImp.RFS)]
        [System.ComponentModel.Description("Code Famille")]
        Code_Famille = 60,
        [TagTImp(TImp.RFS)]
        [System.ComponentModel.Description("Code Sous-famille")]
        Code_Sous_Famille = 61,
        [TagTImp(TImp.RFS)]
        [System.ComponentModel.Description("Libellé rayon")]
        LibelleRayon = 62,
        [TagTImp(TImp.RFS)]
        [System.ComponentModel.Description("Libellé famille")]
        LibelleFamille = 63,
        [TagTImp(TImp.RFS)]
        [System.ComponentModel.Description("Libellé sous-famille")]
        LibelleSousFamille = 64,
        /// <summary>
        /// Photo is a per-line field, whereas CheminPhotos and SeparateurPhoto in OptionImportion
        /// are option-level settings for the same Modele import.
        /// </summary>
        [TagTImp(TImp.Modele)]
        [System.ComponentModel.Description("Chemin des photos")]
        Photo = 65,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Numéro de caisses sur le débit")]
        CaisseDebit = 66,
        /// <summary>
        /// CodeClient is the only customer field shared with ChequeCad. NomClient and PrenomClient
        /// are Vente-only.
        /// </summary>
        [TagTImp(TImp.Vente | TImp.ChequeCad)]
        [System.ComponentModel.Description("Code clients")]
        CodeClient = 67,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Noms clients")]
        NomClient = 68,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Prénom clients")]
        PrenomClient = 69,
        [TagTImp(TImp.Modele)]
        [System.ComponentModel.Description("Stock d'alerte")]
        StockAlert = 70,
        [TagTImp(TImp.Reception | TImp.RecCde)]
        [System.ComponentModel.Description("Tag d'entête de réception")]
        EnteteMvt = 71,
        /// <summary>
        /// TagEnteteInv and TagLibelleInv have same-named members in OptionImportion, where they
        /// are string options. The option side also has TagLigneInv, which has no field here.
        /// </summary>
        [TagTImp(TImp.Inventaire)]
        [System.ComponentModel.Description("Balise d'entête de l'inventaire")]
        TagEnteteInv = 72,
        [TagTImp(TImp.Inventaire)]
        [System.ComponentModel.Description("Balise de libellé de l'inventaire")]
        TagLibelleInv = 73,
        [TagTImp(TImp.Inventaire)]
        [System.ComponentModel.Description("Date de l'inventaire")]
        DateInv = 74,
        [TagTImp(TImp.Inventaire)]
        [System.ComponentModel.Description("Libellé de l'inventaire")]
        LibelleInv = 75,
        /// <summary>
        /// The three voucher fields are tagged TImp.ChequeCad only.
        /// </summary>
        [TagTImp(TImp.ChequeCad)]
        [System.ComponentModel.Description("Date d'émission des bons")]
        DateBonEmis = 76,
        [TagTImp(TImp.ChequeCad)]
        [System.ComponentModel.Description("Date de validité des bons")]
        DateBonValidite = 77,
        [TagTImp(TImp.ChequeCad)]
        [System.ComponentModel.Description("Montant des bons")]
        MontantBon = 78,
        /// <summary>
        /// MagasinE, MagasinR and EnteteTra are the three Transfert-only fields.
        /// </summary>
        [TagTImp(TImp.Transfert)]
        [System.ComponentModel.Description("Magasin émetteur")]
        MagasinE = 79,
        [TagTImp(TImp.Transfert)]
        [System.ComponentModel.Description("Magasin récepteur")]
        MagasinR = 80,
        [TagTImp(TImp.Transfert)]
        [System.ComponentModel.Description("Tag d'entête de transfert")]
        EnteteTra = 81,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente)]
        [System.ComponentModel.Description("Prix d'achats réel")]
        PA_Reel = 82,
        /// <summary>
        /// The two Rensaren order tags are Commande-only, alongside the general EnteteCde.
        /// </summary>
        [TagTImp(TImp.Commande)]
        [System.ComponentModel.Description("Tag d'entête de commandes de rensaren")]
        EnteteCdeRensaren = 83,
        [TagTImp(TImp.Commande)]
        [System.ComponentModel.Description("Tag des lignes de commandes de rensaren")]
        LigCdeRensaren = 84,
        /// <summary>
        /// Caisier and Vendeur close the enum at 86. Both are Vente-only.
        /// </summary>
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Caissier")]
        Caisier = 85,
        [TagTImp(TImp.Vente)]
        [System.ComponentModel.Description("Vendeur")]
        Vendeur = 86,
    }

    /// <summary>
    /// Lists the EDI norms a configuration can select. The member NormeEDI in OptionImportion
    /// shares this type's name but is an option value, not this type.
    /// </summary>
    public enum NormeEDI
    {
        [System.ComponentModel.Description("Aucune")]
        Aucune = 0,
        /// <summary>
        /// Value 1 is the Eancom D96A norm, and value 3 is its variant labelled "par
        /// linéarisation".
        /// </summary>
        [System.ComponentModel.Description("Eancom D96A")]
        Eancom_D96A = 1,
        /// <summary>
        /// GS1_Xml keeps value 2 even though its own Description marks it as unsupported.
        /// Eancom_D96A_Ligne therefore takes 3.
        /// </summary>
        [System.ComponentModel.Description("GS1 Xml(Non supporté)")]
        GS1_Xml = 2,
        [System.ComponentModel.Description("Eancom D96A par linéarisation")]
        Eancom_D96A_Ligne = 3
    }

    /// <summary>
    /// Values run from 0 to 63 with no gap. Every member except Aucun has TagTImp, TagTParam and a
    /// Description. Each TypeParam.Bouton entry also carries a TagBouton, and no other entry does,
    /// so a new button option needs all three attributes.
    /// </summary>
    public enum OptionImportion
    {
        /// <summary>
        /// Aucun has no attributes and, being 0, is the default value of the enum.
        /// </summary>
        Aucun = 0,
        /// <summary>
        /// TypeArrondi is a Bouton option applying to every import, with TBouton.Arrondi naming its
        /// button.
        /// </summary>
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Arrondi)]
        [System.ComponentModel.Description("Type d'arrondi")]
        TypeArrondi = 1,
        /// <summary>
        /// Separateur lists TagTParam before TagTImp. Attribute order has no effect when attributes
        /// are looked up by type.
        /// </summary>
        [TagTParam(TypeParam.Separateur)]
        [TagTImp(TImp.All)]
        [System.ComponentModel.Description("Séparateur de fichier")]
        Separateur = 2,
        /// <summary>
        /// TypeDePrix is a Boolean whose label concerns sale prices in hundredths. It is tagged for
        /// every price-bearing kind plus ChequeCad, but not for Inventaire or Transfert.
        /// </summary>
        [TagTParam(TypeParam.Boolean)]
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.ChequeCad)]
        [System.ComponentModel.Description("Type de prix de ventes en centièmes")]
        TypeDePrix = 3,
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête de ligne")]
        EnteteDeLigne = 4,
        /// <summary>
        /// SautLigne is the only option typed TypeParam.Entier.
        /// </summary>
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.Entier)]
        [System.ComponentModel.Description("Nombre de lignes à ignorer")]
        SautLigne = 5,
        /// <summary>
        /// The Ref* options are Bouton entries, each pointing to its own TBouton value.
        /// RefSous_Famille covers Modele and Vente, RefCategorie1 to 4, RefSaison and RefMarque
        /// cover Modele only, and RefCollection and RefMagasin reach further.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Vente)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Sous_Famille)]
        [System.ComponentModel.Description("Mappage sous-familles")]
        RefSous_Famille = 6,
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Categorie1)]
        [System.ComponentModel.Description("Mappage <Cat1>")]
        RefCategorie1 = 7,
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Categorie2)]
        [System.ComponentModel.Description("Mappage <Cat2>")]
        RefCategorie2 = 8,
        /// <summary>
        /// This entry's name is spelled RefCategotie3, while its button is TBouton.Ref_Categorie3.
        /// Any code looking the option up by name must use the spelling as declared.
        /// </summary>
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Categorie3)]
        [System.ComponentModel.Description("Mappage <Cat3>")]
        RefCategotie3 = 9,
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Categorie4)]
        [System.ComponentModel.Description("Mappage <Cat4>")]
        RefCategorie4 = 10,
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Saison)]
        [System.ComponentModel.Description("Mappage saisons")]
        RefSaison = 11,
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Marque)]
        [System.ComponentModel.Description("Mappage marques")]
        RefMarque = 12,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Collection)]
        [System.ComponentModel.Description("Mappage collections")]
        RefCollection = 13,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Transfert)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.Ref_Magasin)]
        [System.ComponentModel.Description("Mappage magasins")]
        RefMagasin = 14,
        /// <summary>
        /// Encoding is the only TypeParam.Encoding entry and applies to all imports. Written as
        /// OptionImportion.Encoding, it does not clash with System.Text.Encoding.
        /// </summary>
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.Encoding)]
        [System.ComponentModel.Description("Codage du fichier")]
        Encoding = 15,
        /// <summary>
        /// RFSRensaren covers the model and sale kinds but not Inventaire, whereas MagasinRensaren
        /// (63) adds Inventaire.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Codage de la sous-famille identique")]
        RFSRensaren = 16,
        /// <summary>
        /// CalCle, CodeBizarre, ConstArt and FormatArt share the tag set of the blockArt fields.
        /// CodeRensaren uses that set without ChequeCad.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Calculer la clé des codes barres")]
        CalCle = 17,
        /// <summary>
        /// These three Boolean entries are tagged TImp.Aucun and labelled "Obselect". The
        /// string-typed TypeEntVte, TypeDetVte and TypeRegVte below are tagged TImp.Vente instead.
        /// </summary>
        [TagTImp(TImp.Aucun)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Obselect")]
        EntVte = 18,
        [TagTImp(TImp.Aucun)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Obselect")]
        DetVte = 19,
        [TagTImp(TImp.Aucun)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Obselect")]
        RegVte = 20,
        /// <summary>
        /// These string options carry Descriptions matching the EntVte, DetVte, RegVte and DebVte
        /// fields of ChampDImportation. TypeDebVte sits at 25, after TypeDate.
        /// </summary>
        [TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête de journées de ventes")]
        TypeEntVte = 21,
        [TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête de détails de ventes")]
        TypeDetVte = 22,
        [TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête de règlements de ventes")]
        TypeRegVte = 23,
        /// <summary>
        /// TypeDate is the only option typed TypeParam.Date and applies to every import.
        /// </summary>
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.Date)]
        [System.ComponentModel.Description("Type de date")]
        TypeDate = 24,
        [TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête de débits de ventes")]
        TypeDebVte = 25,
        /// <summary>
        /// DebFormat is a Vente-only Boolean whose label concerns debit numbers in Rensaren format.
        /// </summary>
        [TagTImp(TImp.Vente)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Numero de débit au format rensaren")]
        DebFormat = 26,
        /// <summary>
        /// NormeEDI covers the movement and sale kinds, the four category lists, RFS, Marque,
        /// Magasin, Collection and Saison. It excludes Inventaire and ChequeCad, and it is the only
        /// entry typed TypeParam.NormeEDI.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix |
        TImp.Vente | TImp.Cat1 | TImp.Cat2 | TImp.Cat3 | TImp.Cat4 | TImp.RFS | TImp.Marque |
        TImp.Magasin | TImp.Collection | TImp.Saison | TImp.Transfert)]
        [TagTParam(TypeParam.NormeEDI)]
        [System.ComponentModel.Description("Norme EDI")]
        NormeEDI = 27,
        /// <summary>
        /// ID_Fourniseur and ID_Client share one tag set. That set is the NormeEDI option's set
        /// without ChangementPrix, Vente and Transfert.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.Cat1 | TImp.Cat2 | TImp.Cat3 | TImp.Cat4 |
        TImp.RFS | TImp.Marque | TImp.Magasin | TImp.Collection | TImp.Saison)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Emetteur de l'interchange (ID Fourniseur EDI)")]
        ID_Fourniseur = 28,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.Cat1 | TImp.Cat2 | TImp.Cat3 | TImp.Cat4 | 
        TImp.RFS | TImp.Marque | TImp.Magasin | TImp.Collection | TImp.Saison)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Destinataire de l'interchange (ID Client EDI)")]
        ID_Client = 29,
        /// <summary>
        /// ForceModele and SaisieManuel are Modele-only Booleans, as is DoubleLigne.
        /// </summary>
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Forcer le modèle sur la norme du référencier")]
        ForceModele = 30,
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Forcer la saisie manuel des informations")]
        SaisieManuel = 31,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Codes bizarres")]
        CodeBizarre = 32,
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Double lignes de prix")]
        DoubleLigne = 33,
        /// <summary>
        /// ConstArt is a Boolean and FormatArt a string, and both carry identical tags.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Construction codes barres")]
        ConstArt = 34,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.ChequeCad | TImp.Transfert)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Format de construction codes barres")]
        FormatArt = 35,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Codes rensaren")]
        CodeRensaren = 36,
        /// <summary>
        /// RechercheModele uses the same tag set as Code_modele in ChampDImportation.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Recherche par codes modèles")]
        RechercheModele = 37,
        /// <summary>
        /// CodeDoublon is Modele-only and relates by its label to duplicate barcodes.
        /// </summary>
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Support des codes barres en doublons")]
        CodeDoublon = 38,
        /// <summary>
        /// Each CrontroleCat, CrontroleNiv and CrontroleRFS entry is a Boolean labelled "Ne pas
        /// contrôler la clé". The label states a negation even though the name does not. They share
        /// the tag set of the Categorie and Niveau fields.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé <Cat1>")]
        CrontroleCat1 = 39,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé <Cat2>")]
        CrontroleCat2 = 40,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé <Cat3>")]
        CrontroleCat3 = 41,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé <Cat4>")]
        CrontroleCat4 = 42,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé <Niv1>")]
        CrontroleNiv1 = 43,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé <Niv2>")]
        CrontroleNiv2 = 44,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé <Niv3>")]
        CrontroleNiv3 = 45,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé <Niv4>")]
        CrontroleNiv4 = 46,
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Ne pas contrôler la clé sous-famille")]
        CrontroleRFS = 47,
        /// <summary>
        /// CalculRFS and ConvertFamille are the only options tagged TImp.RFS alone.
        /// </summary>
        [TagTImp(TImp.RFS)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Calculer le code RFS de rensaren")]
        CalculRFS = 48,
        [TagTImp(TImp.RFS)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Conversion alpha-numérique de la famille")]
        ConvertFamille = 49,
        /// <summary>
        /// CheminPhotos is a string and SeparateurPhoto a TypeParam.Separateur. Separateur at value
        /// 2 is the only other option of that type.
        /// </summary>
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Chemin des photos")]
        CheminPhotos = 50,
        [TagTImp(TImp.Modele)]
        [TagTParam(TypeParam.Separateur)]
        [System.ComponentModel.Description("Séparateur de photos")]
        SeparateurPhoto = 51,
        /// <summary>
        /// Entete and FusionEntete apply to every import.
        /// </summary>
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête")]
        Entete = 52,
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Fusion d'entête")]
        FusionEntete = 53,
        /// <summary>
        /// The three inventory header options are Inventaire-only strings. TagLigneInv has no
        /// counterpart field in ChampDImportation.
        /// </summary>
        [TagTImp(TImp.Inventaire)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête de l'inventaire")]
        TagEnteteInv = 54,
        [TagTImp(TImp.Inventaire)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête de libellé d'inventaire")]
        TagLibelleInv = 55,
        [TagTImp(TImp.Inventaire)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'entête de ligne d'inventaire")]
        TagLigneInv = 56,
        /// <summary>
        /// TChequeCad is the only entry typed TypeParam.ChequeCad.
        /// </summary>
        [TagTImp(TImp.ChequeCad)]
        [TagTParam(TypeParam.ChequeCad)]
        [System.ComponentModel.Description("Type de bons (chèque cadeaux)")]
        TChequeCad = 57,
        /// <summary>
        /// ParametreXMLEdi is the last Bouton option and points to TBouton.ParamEDI. DefautEDI is a
        /// plain string applying to all imports.
        /// </summary>
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.Bouton)]
        [TagBouton(TBouton.ParamEDI)]
        [System.ComponentModel.Description("Paramètre EDI")]
        ParametreXMLEdi = 58,
        [TagTImp(TImp.All)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Type d'Edi par défaut")]
        DefautEDI = 59,
        /// <summary>
        /// FormatCodeEnteteCde, ModifCde and CritModCde are Commande-only.
        /// </summary>
        [TagTImp(TImp.Commande)]
        [TagTParam(TypeParam.String)]
        [System.ComponentModel.Description("Format du code entête et de ligne au format Rensaren")]
        FormatCodeEnteteCde = 60,
        [TagTImp(TImp.Commande)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Autoriser la modification de commandes")]
        ModifCde = 61,
        [TagTImp(TImp.Commande)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Tenir compte de la date de réception prévisionnelle pour rechercher le modèle")]
        CritModCde = 62,
        /// <summary>
        /// MagasinRensaren is the last option at 63, so a new option should take 64.
        /// </summary>
        [TagTImp(TImp.Modele | TImp.Commande | TImp.Reception | TImp.RecCde | TImp.ChangementPrix | TImp.Vente | TImp.Inventaire | TImp.Transfert)]
        [TagTParam(TypeParam.Boolean)]
        [System.ComponentModel.Description("Codage de la magasin identique")]
        MagasinRensaren = 63,
    }

    /// <summary>
    /// A two-state switch with labels. False is 0 and True is 1, matching the results of
    /// Convert.ToInt32(false) and Convert.ToInt32(true), so for example (TBool)1 is True.
    /// </summary>
    public enum TBool
    {
        [System.ComponentModel.Description("Désactivé")]
        False = 0,
        [System.ComponentModel.Description("Activé")]
        True = 1,
    }
}
