using System;

namespace SqlPhotosCollection
{
	/// <summary>
	/// Arguments de l'évènement DiaporamaSqlSauve : la séquence photo sauvegardée.
	/// </summary>
	public class EventArgsSequencePhoto : EventArgs
	{
		public readonly string NoSequencePhoto;
		public readonly string Message;
		public readonly bool Erreur;

		public EventArgsSequencePhoto(string NoSequencePhoto, string Message, bool Erreur)
		{
			this.NoSequencePhoto = NoSequencePhoto;
			this.Message = Message;
			this.Erreur = Erreur;
		}
	}
}
