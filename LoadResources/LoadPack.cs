using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace LoadResources
{
    /// <summary>
    /// Ressources de l'application : textes, cultures, images du pack d'icônes et identité du
    /// produit. Les textes du code sont écrits en français, langue source : sans traduction
    /// connue pour une culture, le texte français est rendu tel quel.
    /// </summary>
    public static class LoadPack
    {
        private static readonly object _Protection = new object();
        private static readonly CultureInfo _SourceCulture = CultureInfo.GetCultureInfo("fr");
        private static CultureInfo _CurrentCulture;
        private static string _CurrentIconPack = "";
        private static Assembly _IconPackAssembly = null;

        #region Produit

        public static string ProductName
        {
            get { return "Rensaren"; }
        }

        /// <summary>
        /// Version du programme lancé (assembly d'entrée), par exemple "2.9.6.7".
        /// </summary>
        public static string ProductRelease
        {
            get { return ProductVersion.ToString(); }
        }

        /// <summary>
        /// Branche de la version : majeur et mineur, par exemple "2.9".
        /// </summary>
        public static string ProductTrunk
        {
            get { return ProductVersion.ToString(2); }
        }

        public static string PublisherName
        {
            get
            {
                object[] company = ProductAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                return company.Length > 0 ? ((AssemblyCompanyAttribute)company[0]).Company : "";
            }
        }

        /// <summary>
        /// Adresse à laquelle les rapports de problèmes sont envoyés.
        /// </summary>
        public static string SupportEmail
        {
            get { return "support@vendor.example"; }
        }

        /// <summary>
        /// Version de PostgreSQL installée par le setup.
        /// </summary>
        public static Version PostgreSQL_Conseillee
        {
            get { return new Version(9, 1, 0); }
        }

        private static Assembly ProductAssembly
        {
            get { return Assembly.GetEntryAssembly() ?? typeof(LoadPack).Assembly; }
        }

        private static Version ProductVersion
        {
            get { return ProductAssembly.GetName().Version; }
        }

        #endregion

        #region Cultures et traductions

        /// <summary>
        /// Culture de formatage courante. C'est une copie modifiable : on peut y changer par
        /// exemple le nombre de décimales monétaires.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get
            {
                lock (_Protection)
                {
                    if (_CurrentCulture == null)
                    {
                        _CurrentCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
                        // Les contrôles lisent le pays de la culture (RegionInfo de son LCID) : un système sans culture
                        // (invariante) garde ses formats, dans le pays de la langue du programme
                        if (_CurrentCulture.LCID == CultureInfo.InvariantCulture.LCID)
                        {
                            CultureInfo Systeme = _CurrentCulture;
                            _CurrentCulture = CultureInfo.CreateSpecificCulture(_SourceCulture.Name);
                            _CurrentCulture.NumberFormat = Systeme.NumberFormat;
                            _CurrentCulture.DateTimeFormat = Systeme.DateTimeFormat;
                        }
                    }
                    return _CurrentCulture;
                }
            }
        }

        /// <summary>
        /// Langue de l'interface.
        /// </summary>
        public static CultureInfo CurrentLangage
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        /// <summary>
        /// Langues dans lesquelles les textes existent : le français source, et la langue de
        /// l'interface si c'en est une autre.
        /// </summary>
        public static IEnumerable<CultureInfo> NeutralCultures
        {
            get
            {
                List<CultureInfo> cultures = new List<CultureInfo>();
                cultures.Add(_SourceCulture);
                CultureInfo ui = CurrentLangage.IsNeutralCulture ? CurrentLangage : CurrentLangage.Parent;
                if (ui != CultureInfo.InvariantCulture && ui.TwoLetterISOLanguageName != _SourceCulture.TwoLetterISOLanguageName)
                    cultures.Add(ui);
                return cultures;
            }
        }

        /// <summary>
        /// Cultures proposées pour le formatage des nombres et des dates.
        /// </summary>
        public static IEnumerable<CultureInfo> FormatCultures
        {
            get { return CultureInfo.GetCultures(CultureTypes.SpecificCultures); }
        }

        /// <summary>
        /// Texte français traduit dans la langue de l'interface.
        /// </summary>
        public static string Translate(string frText)
        {
            return Translate(CurrentLangage, frText);
        }

        /// <summary>
        /// Texte français traduit dans la langue de la culture donnée ; sans traduction, le texte
        /// français est rendu inchangé.
        /// </summary>
        public static string Translate(CultureInfo culture, string frText)
        {
            return frText;
        }

        /// <summary>
        /// Traduit le format dans la langue de l'interface puis le remplit avec la culture
        /// courante.
        /// </summary>
        public static string StringFormat(string frFormat, params object[] args)
        {
            return string.Format(CurrentCulture, Translate(frFormat), args);
        }

        /// <summary>
        /// Traduit le format dans la langue de l'interface puis le remplit avec le format donné
        /// (symbole monétaire, décimales).
        /// </summary>
        public static string StringFormat(IFormatProvider provider, string frFormat, params object[] args)
        {
            return string.Format(provider, Translate(frFormat), args);
        }

        /// <summary>
        /// Traduit le format dans la langue de la culture donnée puis le remplit avec cette
        /// culture.
        /// </summary>
        public static string StringLangFormat(this CultureInfo culture, string frFormat, params object[] args)
        {
            return string.Format(culture, Translate(culture, frFormat), args);
        }

        /// <summary>
        /// Rend le texte français tel quel : il est gardé non traduit (il sera traduit à
        /// l'affichage) et repéré pour le catalogue de traduction.
        /// </summary>
        public static string PseudoTranslate(string frText)
        {
            return frText;
        }

        public static string PseudoTranslate(string frFormat, params object[] args)
        {
            return string.Format(CurrentCulture, frFormat, args);
        }

        public static string MarkForTranslation(string frText)
        {
            return frText;
        }

        #endregion

        #region Formats

        /// <summary>
        /// Durée exacte, par exemple "1 j 2 h 05 min 03 s" ou "42 s".
        /// </summary>
        public static string FormatDuration(TimeSpan duration)
        {
            string sign = duration < TimeSpan.Zero ? "-" : "";
            duration = duration.Duration();
            if (duration.Days > 0)
                return sign + StringFormat("{0} j {1} h {2:00} min {3:00} s", duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
            if (duration.Hours > 0)
                return sign + StringFormat("{0} h {1:00} min {2:00} s", duration.Hours, duration.Minutes, duration.Seconds);
            if (duration.Minutes > 0)
                return sign + StringFormat("{0} min {1:00} s", duration.Minutes, duration.Seconds);
            return sign + StringFormat("{0} s", duration.Seconds);
        }

        /// <summary>
        /// Durée donnée en secondes.
        /// </summary>
        public static string FormatDuration(int seconds)
        {
            return FormatDuration(TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Durée arrondie à sa plus grande unité, par exemple "3 heures" ou "1 minute".
        /// </summary>
        public static string FormatApproxDuration(TimeSpan duration)
        {
            duration = duration.Duration();
            if (duration.TotalDays >= 1)
                return ApproxUnit((int)Math.Round(duration.TotalDays), "{0} jour", "{0} jours");
            if (duration.TotalHours >= 1)
                return ApproxUnit((int)Math.Round(duration.TotalHours), "{0} heure", "{0} heures");
            if (duration.TotalMinutes >= 1)
                return ApproxUnit((int)Math.Round(duration.TotalMinutes), "{0} minute", "{0} minutes");
            return ApproxUnit((int)Math.Round(duration.TotalSeconds), "{0} seconde", "{0} secondes");
        }

        private static string ApproxUnit(int value, string frSingular, string frPlural)
        {
            return StringFormat(value > 1 ? frPlural : frSingular, value);
        }

        /// <summary>
        /// Taille en octets lisible, par exemple "1,5 Mo". Binaire : unités de 1024 octets,
        /// sinon de 1000.
        /// </summary>
        public static string FormatSize(bool binary, long size)
        {
            double step = binary ? 1024 : 1000;
            string[] units = new string[] { "{0} o", "{0:0.#} ko", "{0:0.#} Mo", "{0:0.#} Go", "{0:0.#} To" };
            double value = size;
            int unit = 0;
            while (Math.Abs(value) >= step && unit < units.Length - 1)
            {
                value /= step;
                unit++;
            }
            return StringFormat(units[unit], value);
        }

        #endregion

        #region Images

        /// <summary>
        /// Nom de l'assembly du pack d'icônes chargé ; vide pour le pack par défaut.
        /// </summary>
        public static string CurrentIconPack
        {
            get { return _CurrentIconPack; }
        }

        /// <summary>
        /// Charge le pack d'icônes de l'assembly nommée. Si elle est introuvable, les images
        /// sont des images vides.
        /// </summary>
        public static void LoadIconPack(string pack)
        {
            Assembly assembly = null;
            try
            {
                if (!string.IsNullOrEmpty(pack))
                    assembly = Assembly.Load(pack);
            }
            catch (Exception)
            {
                assembly = null;
            }

            lock (_Protection)
            {
                _CurrentIconPack = pack ?? "";
                _IconPackAssembly = assembly;
            }
        }

        /// <summary>
        /// Image du pack d'icônes. Le nom peut porter la taille (ex. "Ok16"), sinon 32 pixels.
        /// </summary>
        public static Image Images(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return FindImage(name) ?? BlankImage(name, SizeFromName(name));
        }

        /// <summary>
        /// Image du pack d'icônes à la taille donnée : "nom" + taille si elle existe, sinon
        /// "nom" mis à la taille.
        /// </summary>
        public static Image Images(string name, int size)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            Image image = FindImage(name + size.ToString(CultureInfo.InvariantCulture));
            if (image != null)
                return image;
            image = FindImage(name);
            if (image != null)
                return RetailImg(image, size, size, true, Color.Transparent);
            return BlankImage(name + size.ToString(CultureInfo.InvariantCulture), size);
        }

        public static Image GetImage(string name)
        {
            return Images(name);
        }

        public static Icon Icons(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            Stream stream = FindResource(_IconPackAssembly, name, new string[] { ".ico" });
            if (stream != null)
            {
                using (stream)
                    return new Icon(stream);
            }
            using (Bitmap bitmap = (Bitmap)Images(name))
                return Icon.FromHandle(bitmap.GetHicon());
        }

        /// <summary>
        /// Copie de l'image réduite pour que son plus grand côté ne dépasse pas maxSize, en gardant
        /// ses proportions. maxSize à 0 : copie à la taille d'origine.
        /// </summary>
        public static Image RetailImg(Image src, int maxSize)
        {
            if (maxSize <= 0 || (src.Width <= maxSize && src.Height <= maxSize))
                return new Bitmap(src);
            return RetailImg(src, maxSize, maxSize, false, Color.Transparent);
        }

        /// <summary>
        /// Copie de l'image réduite pour tenir dans maxW x maxH en gardant ses proportions.
        /// Strict : l'image rendue fait exactement maxW x maxH, centrée sur le fond back.
        /// </summary>
        public static Image RetailImg(Image src, int maxW, int maxH, bool strict, Color back)
        {
            double ratio = Math.Min(1.0, Math.Min((double)maxW / src.Width, (double)maxH / src.Height));
            int w = Math.Max(1, (int)Math.Round(src.Width * ratio));
            int h = Math.Max(1, (int)Math.Round(src.Height * ratio));

            Bitmap result = strict ? new Bitmap(maxW, maxH, PixelFormat.Format32bppArgb) : new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(back);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                int x = strict ? (maxW - w) / 2 : 0;
                int y = strict ? (maxH - h) / 2 : 0;
                g.DrawImage(src, new Rectangle(x, y, w, h));
            }
            return result;
        }

        /// <summary>
        /// Noms des images du pack d'icônes chargé.
        /// </summary>
        internal static List<string> IconPackNames()
        {
            List<string> names = new List<string>();
            Assembly pack = _IconPackAssembly;
            if (pack != null)
            {
                foreach (string resource in pack.GetManifestResourceNames())
                {
                    string ext = Path.GetExtension(resource).ToLowerInvariant();
                    if (Array.IndexOf(_ImageExtensions, ext) >= 0)
                        names.Add(ResourceShortName(resource));
                }
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            return names;
        }

        private static readonly string[] _ImageExtensions = new string[] { ".png", ".gif", ".jpg", ".jpeg", ".bmp", ".ico" };

        private static Image FindImage(string name)
        {
            Stream stream = FindResource(_IconPackAssembly, name, _ImageExtensions)
                ?? FindResource(typeof(LoadPack).Assembly, name, _ImageExtensions);
            if (stream == null)
                return null;
            // Read into memory so that the image keeps all its frames (an animation such as "working").
            MemoryStream memory = new MemoryStream();
            using (stream)
                stream.CopyTo(memory);
            return Image.FromStream(memory);
        }

        private static Stream FindResource(Assembly pack, string name, string[] extensions)
        {
            if (pack == null)
                return null;
            foreach (string resource in pack.GetManifestResourceNames())
            {
                string ext = Path.GetExtension(resource).ToLowerInvariant();
                if (Array.IndexOf(extensions, ext) >= 0 && string.Equals(ResourceShortName(resource), name, StringComparison.OrdinalIgnoreCase))
                    return pack.GetManifestResourceStream(resource);
            }
            return null;
        }

        private static string ResourceShortName(string resource)
        {
            string withoutExt = Path.GetFileNameWithoutExtension(resource);
            int dot = withoutExt.LastIndexOf('.');
            return dot >= 0 ? withoutExt.Substring(dot + 1) : withoutExt;
        }

        private static int SizeFromName(string name)
        {
            int end = name.Length;
            int start = end;
            while (start > 0 && char.IsDigit(name[start - 1]))
                start--;
            int size;
            if (start < end && int.TryParse(name.Substring(start), out size) && size >= 8 && size <= 256)
                return size;
            return 32;
        }

        /// <summary>
        /// Image vide (transparente) tenant lieu de l'image absente ; Tag porte le nom demandé.
        /// </summary>
        private static Image BlankImage(string name, int size)
        {
            if (size <= 0)
                size = 32;
            Bitmap blank = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(blank))
                g.Clear(Color.Transparent);
            blank.Tag = name;
            return blank;
        }

        #endregion
    }
}
