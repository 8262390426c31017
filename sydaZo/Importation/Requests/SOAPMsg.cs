/*
 * Root XML message that carries a batch of requests. Each XmlInclude lets the XML serializer read
 * and write that request subtype inside the Requests array.
 */
using TemplateObjet;
using System.Xml.Serialization;

namespace sydaZo.Importation.Requests
{
	[XmlInclude(typeof(SOAPRequestUseBon))]
	[XmlInclude(typeof(SOAPRequestUserRating))]
	[XmlInclude(typeof(SOAPRequestUseCC))]
	[XmlInclude(typeof(SOAPRequestCdeDetail))]
	[XmlInclude(typeof(SOAPRequestConfirmCde))]
	[XmlInclude(typeof(SOAPRequestCreateCde))]
	[XmlInclude(typeof(SOAPRequestVisit))]
	[XmlInclude(typeof(SOAPRequestCancelCde))]
	[XmlInclude(typeof(SOAPRequestMembre))]
    [XmlInclude(typeof(SOAPRequestAddress))]

	public class SOAPMsg : SerializableXml<SOAPMsg>
	{
		/// <summary>
		/// Starts as an empty array rather than null, so a message with no requests can still be
		/// looped over.
		/// </summary>
		public SOAPRequest[] Requests = new SOAPRequest[0];
	}
}
