/*
 * Serves /core/photo. It turns an image id, or a slideshow id represented by its first
 * non-quarantined picture, into a JPEG file in a disk cache and streams it with caching headers.
 * Each picture is cached first as an original file decoded from the base64 text in the photo
 * table, then as one resized copy per requested size, built from that original. Id 0 stands for
 * the embedded no-image resource, used when a slideshow has no usable picture. All cache creation
 * runs under one static lock, and a matching If-Modified-Since yields 304 instead of the file.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using EmbeddedHttpServer.Core;
using LoadResources;
using RepGestionSQL;
using TemplateObjet.API;

namespace WebServiceCore.WebCoreComponents
{
    class WCCPhoto : WebCoreComponent
    {
        /// <summary>Un seul fichier du cache écrit à la fois : des requêtes simultanées de la même photo l'écrivaient ensemble</summary>
        private static readonly object _CacheSync = new object();

        #region Config
        protected override string GetPath()
        {
            return "/core/photo";
        }
        protected override LString GetDescription()
        {
            return "Obtient la photo souhaitée, dans la taille souhaitée".ToLString();
        }
        protected override bool NeedSession()
        {
            return false;
        }
        protected override bool GetIfSerializedData()
        {
            return false;
        }
        protected override WebCoreComponentArg[] GetArgs()
        {
            return new WebCoreComponentArg[] 
            {   new WebCoreComponentArg("id", "Numéro interne de l'image à afficher".ToLString(), null, false, true),
                new WebCoreComponentArg("isDiapo", "Vrai si l'id est celui d'un diaporama, faux si c'est celui d'une image. Dans le cas d'un diaporama, l'image représentative du diaporama sera envoyée.".ToLString(), "faux", true, false, new string[] {"vrai", "faux"}),
                new WebCoreComponentArg("type", "Format de l'image".ToLString(), null, false, false, new string[]{"thumb", "tiny", "ultrasmall", "small", "medium", "large", "original"}) 
            };
        }
        #endregion

        public WCCPhoto(RensarenWebService service)
            : base(service)
        {
        }
        protected override void OnServe(HttpResponse response, RepGestionBase.ContexteMetier context, WebServiceSession session)
        {
            string noPhoto = response.Request.QueryData["id"];
            // Only the literal value "vrai" switches to slideshow mode. Any other value, including
            // an absent argument, treats id as a picture number.
            if (response.Request.QueryData["isDiapo"] == "vrai")
            {
                // Scalar returns the first picture in list order. When nothing matches,
                // Convert.ToString turns the missing value into an empty string, which is then
                // mapped to 0 so the placeholder image is served.
                noPhoto = Convert.ToString(SQLDirectReader.Scalar(_WebService._GeneralTraitment, _WebService._SqlPool, string.Format("SELECT ls.no_photo FROM listesequencephoto AS ls LEFT JOIN photo AS ph ON (ph.no_photo = ls.no_photo) WHERE ls.no_sequencephoto = '{0}' AND ph.quarantaine = 0 ORDER BY index LIMIT 1", FormatString.SqlEscape(noPhoto))));
                if (noPhoto == "")
                {
                    noPhoto = "0";
                }
            }
            // An empty id can only get here outside slideshow mode, and it gets 404.
            if (noPhoto != "")
            {
                int size = 0;
                // The size is the value later passed to BuildRetail. "original" and any unlisted
                // type leave it at 0, which serves the original file itself.
                switch (response.Request.QueryData["type"])
                {
                    case "thumb": size = 64; break;
                    case "tiny": size = 96; break;
                    case "ultrasmall": size = 128; break;
                    case "small": size = 256; break;
                    case "medium": size = 512; break;
                    case "large": size = 1024; break;
                }

                // CacheDir is appended as is, so it must end with a separator. Example: id 42
                // gives CacheDir + medias/photos/photo-42-{0}.jpeg, later filled with "original"
                // or with a size such as 256.
                StringBuilder cachedNameTemplate = new StringBuilder();
                cachedNameTemplate.Append(_WebService.WebServiceConfiguration.CacheDir);
                cachedNameTemplate.Append("medias");
                cachedNameTemplate.Append(System.IO.Path.DirectorySeparatorChar);
                cachedNameTemplate.Append("photos");
                cachedNameTemplate.Append(System.IO.Path.DirectorySeparatorChar);
                cachedNameTemplate.Append("photo");
                cachedNameTemplate.Append("-");
                cachedNameTemplate.Append(noPhoto);
                cachedNameTemplate.Append("-{0}.jpeg");

                string cachedName = cachedNameTemplate.ToString();
                string finaleCachedName;
                if (size == 0)
                    finaleCachedName = string.Format(cachedName, "original");
                else
                    finaleCachedName = string.Format(cachedName, size);

                // The lock spans both the existence checks and the writes, so two requests cannot
                // create the same original or sized file at once. It also serializes cache work
                // for different pictures.
                lock (_CacheSync)
                if (!File.Exists(finaleCachedName))
                {
                    // The original is built only when absent, then reused for every size of that
                    // picture.
                    if (!File.Exists(string.Format(cachedName, "original")))
                    {
                        if (noPhoto == "0")
                        {
                            using (Stream source = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("WebServiceCore.Resources.Images.no-image.png"))
                            using (FileStream target = File.OpenWrite(string.Format(cachedName, "original")))
                                source.CopyTo(target);
                        }
                        else
                        {
                            // The data column holds base64 text. Writing it through a CryptoStream
                            // with FromBase64Transform decodes it to bytes on its way into the
                            // original file.
                            SQLDirectReader reader = new SQLDirectReader(_WebService._SqlPool, string.Format("SELECT data FROM photo WHERE no_photo = '{0}'", FormatString.SqlEscape(noPhoto)));
                            reader.DatasTraitment += delegate(SQLDirectReader r, SQLReaderResult result)
                            {
                                while (result.DataReader.Read())
                                {
                                    using (FileStream file = File.OpenWrite(string.Format(cachedName, "original")))
                                    using (CryptoStream stream = new CryptoStream(file, new FromBase64Transform(), CryptoStreamMode.Write))
                                    using (StreamWriter writer = new StreamWriter(stream))
                                    {
                                        writer.Write(result.DataReader.GetString(0));
                                    }
                                }
                            };
                            reader.Execute(_WebService._GeneralTraitment);
                        }
                    }

                    // With no photo row, no original was written, so the request ends here with
                    // 404 before any resizing.
                    if (!File.Exists(string.Format(cachedName, "original")))
                    {
                        response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.NotFound;
                        return;
                    }

                    // BuildRetail derives the sized copy from the original. For size 0,
                    // finaleCachedName already is the original, so nothing more is built.
                    if (size > 0)
                        EmbeddedHttpServer.Core.HttpResource.BuildRetail(
                            string.Format(cachedName, "original"),
                            finaleCachedName,
                            size);
                }

                if (noPhoto == "0")
                    response.MaxAge = 60; // une minute, jamais plus qu'une minute les pictos génériques.
                else
                    response.MaxAge = 3600 * 24 * 7; // une semaine.
                // The file's write time, passed through SanitizeDateTime, serves both as
                // Last-Modified and as the value compared with the client's date.
                var maxAge = HttpResource.SanitizeDateTime(File.GetLastWriteTime(finaleCachedName));
                
                // Only an exact match returns 304; any other client date receives the full file.
                if (response.Request.IfModifiedSince == maxAge)
                {
                    response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.NotModified;
                }
                else
                {
                    using (Stream stream = File.OpenRead(finaleCachedName))
                    {
                        response.ContentType = "image/jpeg";
                        response.LastModified = maxAge;
                        response.WriteFromStream(stream);
                    }
                }
            }
            else
                response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.NotFound;
        }
    }
}
