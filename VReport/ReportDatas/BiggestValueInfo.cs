namespace VReport.ReportDatas
{
    using System;
    using global::VReport.Configuration;

    /// <summary>
    /// Permet de mesurer l'espace nécessaire pour imprimer les données d'une colonne
    /// </summary>
    public class BiggestValueInfo
    {

        /// <summary>
        /// Caractere le plus large pour ajustement moyen
        /// </summary>
        private const char BestFitChar = 'V';
        /// <summary>
        /// Renvoi la plus grosse chaine à ajustmeent précis
        /// </summary>
        public string StringTag { get { return _ExactString; } }
        /// <summary>
        /// Renvoi la plus grosse chaine à ajustement moyen
        /// </summary>
        public string StringAverageTag
        {
            get
            {
                string r = "";
                // Gives a string of 'V' as long as the longest value, for an average width that
                // does not depend on the actual characters.
                for (int n = 0; n < StringTag.Length; n++) r += BestFitChar;
                return r;
            }
        }
        private string _ExactString = "";
        private int _NbDataDone = 0;

        public BiggestValueInfo()
        {
        }

        public void TakeBiggest(params BiggestValueInfo[] Others)
        {
            foreach (BiggestValueInfo TVI in Others)
            {
                // Uses <=, so on equal lengths the later source wins. Its count of handled values
                // is copied along with the string.
                if (this._ExactString.Length <= TVI._ExactString.Length)
                {
                    this._ExactString = TVI._ExactString;
                    this._NbDataDone = TVI._NbDataDone;
                }
            }
        }

        /// <summary>
        /// Ajoute un objet à l'analyse. Element sert à connaitre le Format, Data est la valeur (calculée par une edition)
        /// </summary>
        /// <param name="Element">Parametre d'élement à analyser</param>
        /// <param name="Data">Valeur concrète du cas à analyser</param>
        /// Renvoi la largeur multilignes occupée
        public int AddDetailed(ColumnParameter Column, object Data)
        {
            return this.AddString(Column, Column.DetailedFormat(Data).Text);
        }

        /// <summary>
        /// Ajoute un objet à l'analyse. Element sert à connaitre le Format, Data est la valeur (calculée par une edition)
        /// </summary>
        /// <param name="Element">Parametre d'élement à analyser</param>
        /// <param name="Data">Valeur concrète du cas à analyser</param>
        /// Renvoi la largeur multilignes occupée
        public int Add(ElementParameter Element, object Data)
        {
            return this.AddString(Element, Element.Format(Data).Text);
        }

        /// <summary>
        /// Ajoute un objet à l'analyse. Element sert à connaitre le Format, Pretender est la valeur déjà tranformée
        /// </summary>
        /// <param name="Element">Parametre d'élement à analyser</param>
        /// <param name="Data">Valeur concrète du cas à analyser</param>
        /// Renvoi la largeur multilignes occupée
        public int AddString(ElementParameter Element, string Pretender)
        {
            // An empty value counts as one line, is not measured and does not increase the count.
            if (Pretender.Length == 0) return 1;
            int RendNb = 1;
            switch (Element.Type)
            {
                case Constantes.ElementFieldType.Image:
                case Constantes.ElementFieldType.RefPhoto:
                    // Images take one line and are neither measured nor counted.
                    return 1;
                case Constantes.ElementFieldType.Reference:
                case Constantes.ElementFieldType.Texte:
                case Constantes.ElementFieldType.Enum:
                case Constantes.ElementFieldType.Semaine:
                case Constantes.ElementFieldType.Quinzaine:
                    // Multi-line text is measured by its longest line, and the line count is
                    // returned. For example "ab\ncde" keeps "cde" and returns 2.
                    if (Pretender.IndexOf('\n') > -1)
                    {
                        string[] Lines = Pretender.Split('\n');
                        RendNb = Lines.Length;
                        Pretender = "";
                        foreach (string Line in Lines)
                            if (Line.Length > Pretender.Length) Pretender = Line;
                    }
                    // Only a strictly longer value replaces the current one, so the first of
                    // equal-length values is kept.
                    if (Pretender.Length > _ExactString.Length)
                        _ExactString = Pretender;
                    break;
                // Other types keep any newlines and are measured as one string.
                default:
                    if (Pretender.Length > _ExactString.Length)
                        _ExactString = Pretender;
                    break;
            }
            _NbDataDone++;
            return RendNb;
        }
    }
}
