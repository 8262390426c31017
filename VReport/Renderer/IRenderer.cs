namespace VReport.Renderer
{
	/// <summary>
	/// Moteur de rendu d'une édition (PDF, impression).
	/// </summary>
	public interface IRenderer
	{
	}
}
