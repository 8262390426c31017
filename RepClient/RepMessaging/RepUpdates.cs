/*
 * Obsolete update-note types kept for building older package formats. They mirror the Rensaren
 * classes, but each update is keyed by a Tag instead of a Version. Arrays start empty rather than
 * null. GenerateNeutral fills in the same generic localized title and description for a given tag.
 */
using System;
using System.Xml.Serialization;

using LoadResources;
using TemplateObjet;

namespace RepClient.RepMessaging
{
   /// <summary>
   /// Kept only for building older package formats; new code uses the Rensaren types.
   /// </summary>
   [Obsolete("Ne plus utiliser ! Présent à l'attention de SuperPacker pour la génération de versions antérieures à V3")]
   public class RepUpdatesDescriptions : SerializableXml<RepUpdatesDescriptions>
   {
      /// <summary>
      /// Starts as an empty array so an empty list still serializes and iterates.
      /// </summary>
      public RepUpdateDescription[]  Updates = new RepUpdateDescription[] { };
      public RepUpdatesDescriptions() { }
      public RepUpdatesDescriptions(RepUpdateDescription[] Updates) { this.Updates = Updates; }
   }

   [Obsolete("Ne plus utiliser ! Présent à l'attention de SuperPacker pour la génération de versions antérieures à V3")]
   public class RepUpdateDescription : SerializableXml<RepUpdateDescription>
   {
      public string                     Tag = "";
      public string                     Title = "";
      public string                     Description = "";
      public RepUpdateFixDescription[]  Fix = new RepUpdateFixDescription[0];

      /// <summary>
      /// Same text as RensarenUpdateDescription.GenerateNeutral, with the tag in place of a
      /// version. Fix is left as an empty array.
      /// </summary>
      public static RepUpdateDescription GenerateNeutral(string Tag)
      {
         return new RepUpdateDescription()
         {
            Title = LoadPack.StringFormat("Correction de divers problèmes relatifs à l'utilisation et au bon fonctionnement de {0}", LoadPack.ProductName),
            Description = LoadPack.Translate("Cette mise à jour contient la correction de divers problèmes liés au bon fonctionnement du logiciel rescencés par les utilisateurs depuis la dernière mise à jour.") + "\n\n" + LoadPack.Translate("Il est conseillé de mettre votre logiciel à jour dès maintenant afin de profiter de l'amélioration générale de la stabilité de l'application et d'éviter ainsi toute survenue de problèmes qui seraient déjà corrigés."),
            Tag         = Tag
         };
      }
   }

   [Obsolete("Ne plus utiliser ! Présent à l'attention de SuperPacker pour la génération de versions antérieures à V3")]
   public class RepUpdateFixDescription : SerializableXml<RepUpdatesDescriptions>
   {
      /// <summary>
      /// Holds the same four fields as RensarenUpdateFixDescription.
      /// </summary>
      public string  NoFix       = "";
      public string  Category    = "";
      public string  Title       = "";
      public string  Description = "";
      public RepUpdateFixDescription() { }
   }
}
