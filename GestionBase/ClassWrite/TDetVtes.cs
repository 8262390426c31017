namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Représente une liste de detail vente
	/// </summary>
    public class TDetVtes : TClassWrites<TDetVte>
    {


    }
	

    /// <summary>
    /// Débits de caisse (la liste des ventes, 082 ListeVentes).
    /// </summary>
    public class TLigVtes : TClassWrites<TLigVte>
    {
    }
}
