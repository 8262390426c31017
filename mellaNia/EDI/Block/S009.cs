/*
 * Writes the S009 message-identifier composite: a 6-size message type, version, release,
 * controlling agency and association code. The fields are written in that order, with the
 * component separator between them.
 */
using System;
using System.Text;
using TemplateObjet;

namespace mellaNia.EDI.Block
{
    internal class S009 : ISegment
{
    public string IdentificationTypeDeMessage = "";
    /// <summary>
    /// Defaults give the D / 96A / UN directory identification. Only IdentificationTypeDeMessage
    /// and the association code start empty.
    /// </summary>
    public string NumeroDeLaVersionDuMessage = "D";
    public string NumeroDEdition = "96A";
    public string AgenceDeControle = "UN";
    public string CodeAttribueParLAssociation = "";

		public string WriteEDI(UNA UNA)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(UNA.Separateur);
			sb.Append(UNA.FiltreService(IdentificationTypeDeMessage, 6));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NumeroDeLaVersionDuMessage, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(NumeroDEdition, 3));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(AgenceDeControle, 24));
			sb.Append(UNA.SerparateurInterne);
			sb.Append(UNA.FiltreService(CodeAttribueParLAssociation, 6));

			return UNA.TrimEndService(sb.ToString(), UNA.SerparateurInterne);
		}
	}
}
