/*
 * Renders one client member as an HTML table fragment through a MiniHtmlWriter and returns only
 * the writer's body lines, so no head or stylesheet is included and the rule from AddCSS has to
 * reach a stylesheet separately. Each piece of information becomes a row with a th label and a td
 * value. The ids are the lower-cased enum names, which the CSS selectors target. The photo and
 * address rows are written by hand because they span several body entries; the other rows go
 * through LigneTableClient, which drops empty ones.
 */
namespace Ventes.HtmlFormat
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Net;
    using TemplateObjet;
    using API = TemplateObjet.API;

    internal class HTMLClient
    {
        /// <summary>
        /// Row keys: the Description text is the th label and the member name gives the ids, so
        /// adresse yields th id "th_adresse" and td id "adresse".
        /// </summary>
        enum Infoclient
        {
            [System.ComponentModel.DescriptionAttribute("Identifiant")]
            identifiant,
            [System.ComponentModel.DescriptionAttribute("Adresse")]
            adresse,
            [System.ComponentModel.DescriptionAttribute("Téléphone domicile")]
            teld,
            [System.ComponentModel.DescriptionAttribute("Téléphone portable")]
            telp,
            [System.ComponentModel.DescriptionAttribute("Téléphone bureau")]
            telb,
            [System.ComponentModel.DescriptionAttribute("Télécopie")]
            fax,
            [System.ComponentModel.DescriptionAttribute("Adresse électronique")]
            mail,
            [System.ComponentModel.DescriptionAttribute("Né(e)")]
            date0,
            [System.ComponentModel.DescriptionAttribute("Événement 1")]
            date1,
            [System.ComponentModel.DescriptionAttribute("Événement 2")]
            date2,
            [System.ComponentModel.DescriptionAttribute("Sexe")]
            sexe,
            [System.ComponentModel.DescriptionAttribute("Critère 1")]
            crit1,
            [System.ComponentModel.DescriptionAttribute("Critère 2")]
            crit2,
            [System.ComponentModel.DescriptionAttribute("Critère 3")]
            crit3,
            [System.ComponentModel.DescriptionAttribute("Date de création")]
            datecreate,
            [System.ComponentModel.DescriptionAttribute("Mémo")]
            memo,
            [System.ComponentModel.DescriptionAttribute("Age")]
            age
        }


        /// <summary>
        /// gérer le CSS pour la page HTMLClient
        /// </summary>
        /// <param name="CSS"></param>
        public void AddCSS(List<string> CSS)
        { 
            // The selector is #memo in lower case, matching the memo cell id written by Td.
            CSS.Add(string.Format("#memo {{color: {0};}}",API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert1Html)));
        }
        // on génère la page
        public List<string> Generation(GestionBase.ClassWrite.LMembre Membre)
        {
            MiniHtmlWriter html = new MiniHtmlWriter();

            html.Table();

            // The identifier is upper-cased and followed by the formatted name; Trim removes the
            // trailing space when the name part is empty.
            string donnee = Membre.Ident.ToUpper() + " " + DalvaFen.ProcedureFormatage.PMembre(Parametre.CurrentUser.Params,Membre.Nom, Membre.Prenom);
            LigneTableClient(html, Infoclient.identifiant, WebUtility.HtmlEncode(donnee.Trim()));

            // photo
            if (Membre.SequencePhoto.ListeSequencePhotos.Count > 0)
            {
                string Titre = "Photo";
                html.Tr();
                html.Th("th_" + Titre);
                html.AddBody(Titre);
                html.ThFin();
                // The cell uses class "Image" exactly as written, not lower-cased the way the
                // helper methods do.
                html.AddBody("<td class=\"Image\"><img src = \"data:image/png;base64,");
                // Only the first photo of the sequence is shown.
                Image img = DalvaFen.StringSQL.ImgFromSQL(Membre.SequencePhoto.ListeSequencePhotos[0].Photo.Data);
                Image photo = LoadResources.LoadPack.RetailImg(img, 200);

                MemoryStream Stream = new MemoryStream();
                // JPEG is the default output; GIF, PNG and icon sources keep their own format.
                ImageFormat imf = System.Drawing.Imaging.ImageFormat.Jpeg;
                if (img.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Gif.Guid ||
                        img.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Png.Guid ||
                        img.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.Icon.Guid)
                {
                    imf = img.RawFormat;
                }
                photo.Save(Stream, imf);
                byte[] Base64 = Stream.ToArray();
                // The stream and both images are disposed once the bytes have been copied out.
                Stream.Dispose();
                photo.Dispose();
                img.Dispose();
                string ssBase64 = Convert.ToBase64String(Base64);
                // The Base64 text is added in 80-character pieces, each a separate body entry; a
                // 200-character string gives 80, 80 and 40, the last from Math.Min(80, 200 - 160).
                for (int i = 0; i < ssBase64.Length; i += 80)
                {
                    html.AddBody(ssBase64.Substring(i, Math.Min(80, ssBase64.Length - i)));
                }

                // Closes the src attribute and fixes the display size at 200 by 200 pixels.
                html.AddBody("\" align=\"left\" style=\"height: 200px; width: 200px\"></td>");
                html.TrFin();
            }

            // adresse
            html.Tr();
            html.Th("th_" + Infoclient.adresse);
            html.AddBody(EnumDescription.ReturnDescription(Infoclient.adresse));
            html.ThFin();

            // The address row is always written, even when all fields are empty; AddBodyLn skips
            // empty address lines, so they leave no blank breaks.
            html.Td(Infoclient.adresse.ToString());
            html.AddBodyLn(WebUtility.HtmlEncode(Membre.FamilleClient.Adresses.Adresse1));
            html.AddBodyLn(WebUtility.HtmlEncode(Membre.FamilleClient.Adresses.Adresse2));
            html.AddBodyLn(WebUtility.HtmlEncode(Membre.FamilleClient.Adresses.Adresse3));
            html.AddBodyLn(WebUtility.HtmlEncode(string.Format("{0} {1}", Membre.FamilleClient.Adresses.Code_Postal, API.FormatString.Style(Membre.FamilleClient.Adresses.Ville))));
            html.AddBodyLn(WebUtility.HtmlEncode(string.Format("{0} {1}",API.FormatString.Style(Membre.FamilleClient.Adresses.Pays.Pays),API.FormatString.Style( Membre.FamilleClient.Adresses.Pays.Province))));

            html.TdFin();

            // telephone
            LigneTableClient(html, Infoclient.teld, WebUtility.HtmlEncode(Membre.FamilleClient.Adresses.Tel1));
            // The home number comes from the family address, while the mobile and office numbers
            // come from the member.
            LigneTableClient(html, Infoclient.telp, WebUtility.HtmlEncode(Membre.Tel1));
            LigneTableClient(html, Infoclient.telb, WebUtility.HtmlEncode(Membre.Tel2));

            // Fax
            LigneTableClient(html, Infoclient.fax, WebUtility.HtmlEncode(Membre.FamilleClient.Adresses.Fax));

            // Mail
            LigneTableClient(html, Infoclient.mail, WebUtility.HtmlEncode(API.FormatString.Style(Membre.Mail)));

            // Date1
            int j = Membre.JJ1;
            int m = Membre.MM1;
            int a = Membre.AA1;
            // The birth row appears when any of day, month or year is non-zero, written in
            // day/month/year order.
            if (j != 0 || m != 0 || a != 0)
            { 
                LigneTableClient(html, Infoclient.date0, LoadResources.LoadPack.StringFormat("{0}/{1}/{2}", j, m, a));
            }
            // Age is computed even without a birth date; the int overload drops the row when the
            // result is 0.
            int Age = API.FormatDate.CalculAge(j, m, a);
            LigneTableClient(html, Infoclient.age, Age);

            // Date2
            int jj = Membre.JJ2;
            int mm = Membre.MM2;
            int aa = Membre.AA2;
            if (jj != 0 || mm != 0 || aa != 0)
            {
                // Its label is the configured EvtClient1 text, chosen inside LigneTableClient
                // instead of the enum description.
                LigneTableClient(html, Infoclient.date1, LoadResources.LoadPack.StringFormat("{0}/{1}/{2}", jj, mm, aa));
            }

            // Date3
            int jjj = Membre.JJ3;
            int mmm = Membre.MM3;
            int aaa = Membre.AA3;
            if (jjj != 0 || mmm != 0 || aaa != 0)
            {
                // Labelled with EvtClient2 in the same way.
                LigneTableClient(html, Infoclient.date2, LoadResources.LoadPack.StringFormat("{0}/{1}/{2}", jjj, mmm, aaa));
            }

            // sexe
            LigneTableClient(html, Infoclient.sexe, EnumDescription.ReturnDescription(Membre.Sexe));

            // Crit 1
            LigneTableClient(html, Infoclient.crit1, WebUtility.HtmlEncode(Membre.Crit1));

            // Crit 2
            LigneTableClient(html, Infoclient.crit2, WebUtility.HtmlEncode(Membre.Crit2));

            // Crit 3
            LigneTableClient(html, Infoclient.crit3, WebUtility.HtmlEncode(Membre.Crit3));

            // Date de création
            LigneTableClient(html, Infoclient.datecreate, string.Format("{0:D}", Membre.FamilleClient.Date_Create));

            // Mémo
            LigneTableClient(html, Infoclient.memo, WebUtility.HtmlEncode(Membre.Memo).Replace("\n","<br>"));

            html.TrFin();
            html.TableFin();

            // The caller receives the writer's own body list, not a copy.
            return html.GenerationBody();
        }

        /// <summary>
        /// String overload: the value goes into the cell unchanged, so callers HTML-encode it
        /// first. The memo is encoded and then has its newlines turned into &lt;br&gt;, so its
        /// breaks survive. Only the empty string suppresses the row.
        /// </summary>
        private void LigneTableClient(MiniHtmlWriter html,Infoclient Titre,string donnee)
        {
            if (donnee != "")
            {
                html.Tr();
                html.Th("th_" + Titre);
                // The two event dates take their labels from the user's behaviour settings; every
                // other key uses its Description.
                if (Titre == Infoclient.date1)
                {
                    html.AddBody(API.FormatString.Style(Parametre.CurrentUser.Params.Comportement.EvtClient1));
                }
                else if (Titre == Infoclient.date2)
                {
                    html.AddBody(API.FormatString.Style(Parametre.CurrentUser.Params.Comportement.EvtClient2));
                }
                else
                    html.AddBody(EnumDescription.ReturnDescription(Titre));
                html.ThFin();
                // The td id is the lower-cased key, for example "memo", which the #memo rule from
                // AddCSS colours.
                html.Td(Titre.ToString());
                html.AddBody(donnee);
                html.TdFin();
                html.TrFin();
            }
        }
        /// <summary>
        /// Int overload, used for the age: 0 means no value and writes nothing.
        /// </summary>
        private void LigneTableClient(MiniHtmlWriter html, Infoclient Titre, int donnee)
        {
            if (donnee != 0)
            {
                html.Tr();
                html.Th("th_" + Titre);
                html.AddBody(EnumDescription.ReturnDescription(Titre));
                html.ThFin();
                html.Td(Titre.ToString());
                html.AddBody(donnee.ToString());
                html.TdFin();
                html.TrFin();
            }
        }

    }
}
