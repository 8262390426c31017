/*
 * Declares a serializable clonable list type for report configuration elements.
 */
using System;


namespace VReport.Configuration
{
    [Serializable]
    public class Elements<T> : TemplateObjet.ListeClone<T> where T : TemplateObjet.IAutoObject { }
}
