namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Représente une liste de detail vente
	/// </summary>
    public class TDetVtes : TClassWrites<TDetVte>
    {


    }
	
}
