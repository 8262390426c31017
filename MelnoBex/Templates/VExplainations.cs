namespace MelnoBex.Templates
{
    /// <summary>
    /// Texte d'explication placé en tête d'une fenêtre : un VLabel qui suit la couleur de texte du
    /// thème sauf si ColorFix est posé.
    /// </summary>
    public class VExplainations : VLabel
    {
        public VExplainations()
        {
            AutoSize = false;
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }
    }
}
