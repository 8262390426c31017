namespace Port
{
  // --------------------------------------------------------
	/// <summary>
	/// Classe contenant les paramètres de ventes
	/// </summary>
	// --------------------------------------------------------
	public class OptionVente
	{
	  private string _NomMonnaies2;    // nom monnaie secondaire
    private string _SymboleMonnaies2; // symbole monnaie secondaire

	  /// <summary>
	  /// Date de la vente
	  /// </summary>
	  public System.DateTime Date_Vte;  
	  /// <summary>
	  /// Numéro de la caisse
	  /// </summary>
	  public int Caisse;            
	  /// <summary>
	  /// Code du magasin
	  /// </summary>
    public int Code_Magasin;
    /// <summary>
    /// Nom du magasin
    /// </summary>
    public string NomMagasin;
    /// <summary>
    /// Ville du magasin
    /// </summary>
    public string VilleMagasin;
    /// <summary>
    /// Nom de la société
    /// </summary>
    public string NomSociete;
    /// <summary>
    /// Nom de la monnaie courante
    /// </summary>
    public string NomMonnaies;     
    /// <summary>
    /// Symbole de la monnaie courante
    /// </summary>
    public string SymboleMonnaies; 
    /// <summary>
    /// Nom de la monnaie secondaire
    /// </summary>
    public string NomMonnaies2 
    { 
      get { return _NomMonnaies2; } 
      set 
      { 
        // An empty string, null or the "%nil%" marker all count as no value, so the field is never
        // left null or blank after a set.
        if ((value != null) && (value != "") && (value != "%nil%"))
        {
          _NomMonnaies2 = value.Trim();
        }
        else
        {
          // Falls back to the translated "unknown" label, so the shown name follows the current
          // language pack.
          _NomMonnaies2 = LoadResources.LoadPack.Translate("Inconnue"); 
        }
      } 
    }
    /// <summary>
    /// Symbole de la monnaie secondaire
    /// </summary>
    public string SymboleMonnaies2 
    { 
      get { return _SymboleMonnaies2; } 
      set 
      { 
        if ((value != null) && (value != "") && (value != "%nil%"))
        {
          _SymboleMonnaies2 = value.Trim();
        }
        else
        {
          // Falls back to "?" rather than a translated word, since a symbol is printed next to
          // amounts.
          _SymboleMonnaies2 = "?"; 
        }
      } 
    }
    /// <summary>
    /// Activation/désactivation TVA
    /// </summary>
    public bool TVA = false;
    /// <summary>
    /// Edition d'un duplicata
    /// </summary>
    public bool Duplicata = false;          
    /// <summary>
    /// Edition sans prix unitaires
    /// </summary>
    public bool SansPrix = false;           
    /// <summary>
    /// Culture courante
    /// </summary>
    public System.Globalization.CultureInfo Culture = LoadResources.LoadPack.CurrentCulture;

    public GestionBase.ClassWrite.LMonnaies Monnaies = null;
    public GestionBase.ClassWrite.LMonnaies Devise = null;
    /// <summary>
    /// Converts an amount into the other currency only when Devise is set; with no Devise the
    /// amount comes back unchanged.
    /// </summary>
    public decimal ToConvert(decimal Montant)
    {
      // The rounding size comes from the current user's behaviour settings, so the same amount can
      // round differently per user.
      if (Devise != null)
        return Devise.ToConvert(Montant, Monnaies, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
      else
        return Montant;
    }

    ///<summary>Code du magasin</summary>
    public string No_Magasin = "";
    ///<summary>Numero Client</summary>
    public long N_Debit = 0;
    ///<summary>Vendeur</summary>
    public int Code_Vendeur = 0;

	}
}
