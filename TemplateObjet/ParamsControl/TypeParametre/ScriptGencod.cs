using System.Collections.Generic;

namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Génération de codes barres par masque : MaskGencod est le masque du code ; Filtre, s'il
    /// n'est pas vide, est la requête qui décide des articles concernés, exécutée pour chaque
    /// taille si FiltreALaTaille, sinon une fois par modèle.
    /// </summary>
    public class ScriptGencod
    {
        public string MaskGencod = "";
        public string Filtre = "";
        public bool FiltreALaTaille = false;
    }

    /// <summary>
    /// Liste des masques de génération de codes barres du comportement.
    /// </summary>
    public class ScriptGencodParams
    {
        public List<ScriptGencod> ScriptGencods = new List<ScriptGencod>();
    }
}
