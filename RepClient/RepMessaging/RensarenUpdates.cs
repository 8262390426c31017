/*
 * XML-serializable update notes: a list of updates, each with a version, a title, a description
 * and its fixes. GenerateNeutral supplies a generic entry when an update has no specific notes.
 * Array fields start empty rather than null, so the lists can be walked without null checks.
 */
using System;
using System.Xml.Serialization;

using LoadResources;
using TemplateObjet;

namespace RepClient.RepMessaging
{
   public class RensarenUpdatesDescriptions : SerializableXml<RensarenUpdatesDescriptions>
   {
      public RensarenUpdateDescription[]  Updates = new RensarenUpdateDescription[] { };
      public RensarenUpdatesDescriptions() { }
      public RensarenUpdatesDescriptions(RensarenUpdateDescription[] Updates) { this.Updates = Updates; }
   }

   public class RensarenUpdateDescription : SerializableXml<RensarenUpdateDescription>
   {
      public string                     Version = "";
      public string                     Title = "";
      public string                     Description = "";
      public RensarenUpdateFixDescription[]  Fix = new RensarenUpdateFixDescription[0];

      /// <summary>
      /// Builds an entry for the given version whose title names the product through
      /// LoadPack.StringFormat and whose two-paragraph description is passed through
      /// LoadPack.Translate. The two paragraphs are joined by a blank line, and Fix stays empty.
      /// </summary>
      public static RensarenUpdateDescription GenerateNeutral(string Vers)
      {
         return new RensarenUpdateDescription()
         {
            Title = LoadPack.StringFormat("Correction de divers problèmes relatifs à l'utilisation et au bon fonctionnement de {0}", LoadPack.ProductName),
            Description = LoadPack.Translate("Cette mise à jour contient la correction de divers problèmes liés au bon fonctionnement du logiciel rescencés par les utilisateurs depuis la dernière mise à jour.") + "\n\n" + LoadPack.Translate("Il est conseillé de mettre votre logiciel à jour dès maintenant afin de profiter de l'amélioration générale de la stabilité de l'application et d'éviter ainsi toute survenue de problèmes qui seraient déjà corrigés."),
            Version     = Vers,
         };
      }
   }

   public class RensarenUpdateFixDescription : SerializableXml<RensarenUpdateFixDescription>
   {
      public string  NoFix       = "";
      public string  Category    = "";
      public string  Title       = "";
      public string  Description = "";
      public RensarenUpdateFixDescription() { }
   }
}
