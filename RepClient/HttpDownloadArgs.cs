using System;
using System.Globalization;

using LoadResources;

namespace RepClient
{
   /// <summary>
   /// Descripteur d'un téléchargement HTTP rendu par le service à la commande FILE HTTP (dans
   /// StrErr de la réponse) : "&lt;identifiant&gt; &lt;taille&gt; &lt;chiffré 0/1&gt; &lt;compressé 0/1&gt;".
   /// Le fichier se télécharge alors sous downloads/&lt;identifiant&gt; sur l'hôte et le port du
   /// service ; Size est la taille annoncée, qui sert au calcul de la progression.
   /// </summary>
   public class HttpDownloadArgs
   {
      public string DownloadID = "";
      public long Size = 0;
      public bool HaveToUnCrypt = false;
      public bool HaveToUnCommpress = false;

      public static HttpDownloadArgs FromString(string Header)
      {
         string[] parts = (Header ?? "").Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
         if (parts.Length != 4)
            throw new FormatException(LoadPack.StringFormat("Descripteur de téléchargement incorrect : {0}", Header));

         HttpDownloadArgs result = new HttpDownloadArgs();
         result.DownloadID = parts[0];
         result.Size = Int64.Parse(parts[1], CultureInfo.InvariantCulture);
         result.HaveToUnCrypt = parts[2] == "1";
         result.HaveToUnCommpress = parts[3] == "1";
         return result;
      }
   }
}
