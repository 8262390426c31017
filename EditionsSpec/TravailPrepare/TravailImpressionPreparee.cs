using System;
using System.Collections.Generic;
using TemplateObjet;
using DalvaFen;
using EditionsSpec.Etiquettes;

namespace EditionsSpec.TravailPrepare
{
    /// <summary>
    /// Travail d'impression d'étiquettes préparé (enregistré en XML dans prepaimpression) : soit les
    /// étiquettes ELTRON, soit la planche A4 en PDF (base64).
    /// </summary>
    public partial class TravailImpressionPreparee : SerializableXml<TravailImpressionPreparee>
    {
        public TypeBon TypeBon = TypeBon.Standard;
        public List<InfoEtiquetteEltron> EltronData = null;
        /// <summary>
        /// Planche A4 en PDF, en base64 ("" si non disponible)
        /// </summary>
        public string b64PDF = "";
    }
}
