/*
 * Renders an empty list and hands photo numbers to the wphotocollection jQuery plugin at load. The
 * numbers are either given directly or read from a slideshow.
 */
using System.Collections.Generic;
using web_ui.Base;

namespace web_ui.Controls
{
    public class WPhotoCollection : WElement
    {
    public string SQLTable = string.Empty;
		  public string SQLField = string.Empty;

    private string _NoDiapo;
		  private List<string> _NoPhotos = new List<string>();

    /// <summary>
    /// Numbers are appended, not replaced: SetNoPhotos("1") then SetNoPhotos("2") gives ["1", "2"].
    /// The slideshow is cleared, so the list wins.
    /// </summary>
    public void SetNoPhotos(params string[] NosPhotos) { _NoPhotos.AddRange(NosPhotos); _NoDiapo = string.Empty; }

    /// <summary>
    /// Clears the direct list so the slideshow alone supplies photos.
    /// </summary>
    public void SetDiapo(string NoDiapo) { _NoPhotos.Clear(); _NoDiapo = NoDiapo; }

    protected override void ToHTML(HTMLRenderer HTMLDoc) {
    // A slideshow gives its photos (those out of quarantine), in its order
    List<string> NoPhotos = string.IsNullOrEmpty(_NoDiapo) ? _NoPhotos : norroZo.Utilitaire.MetierSequencePhoto.LoadFromSequencePhoto(HTMLDoc.Context.MetierEnv, _NoDiapo).GetPhotos().ConvertAll(p => p.No_Photo.ToString());
    HTMLDoc.Renderer.OpenTag("div", false, _ID, "WPhotoCollection jDiaporama");
				// The list stays empty on the server; the script fills it.
				HTMLDoc.Renderer.OpenTag("ul", false, null, "WPhotoCollectionList"); HTMLDoc.Renderer.CloseTag();
				HTMLDoc.Renderer.CloseTag();
				// Numbers "12" and "15" give { "photos": ["12", "15"] }. With no numbers the list
				// is [].
				HTMLDoc.Renderer.JS_CallJQueryAtLoad(_ID, "wphotocollection", false, @"{ ""photos"": [" + (NoPhotos.Count == 0 ? string.Empty : @"""" + string.Join(@""", """, NoPhotos) + @"""") + "] }");
      } 
 }
}
