namespace TemplateObjet.Interfaces
{
	/// <summary>
	/// Objet placé et dimensionné dans un concepteur (champ d'étiquette, de ticket...)
	/// </summary>
	public interface IObjectDesignable
	{
	}
}
