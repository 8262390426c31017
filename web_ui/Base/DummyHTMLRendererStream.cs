namespace web_ui.Base
{
    /// <summary>
    /// Flux posé au-dessus du flux courant entre HTMLRenderer.StartSendToGarbage et
    /// StopSendToGarbage : tout ce qui y est écrit (balises, texte, script de chargement) est
    /// perdu ; EndOfUse rend le flux d'en dessous.
    /// </summary>
    public class DummyHTMLRendererStream : HTMLRendererStream
    {
        public DummyHTMLRendererStream(HTMLRenderer parentRenderer, HTMLRendererStream baseStream)
            : base(parentRenderer, baseStream)
        {
        }

        public override void Write(string value)
        {
        }
    }
}
