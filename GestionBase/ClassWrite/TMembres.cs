namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Représente une liste de Membre
	/// </summary>
    public class TMembres : TClassWrites<TMembre>
    {
    }
}
