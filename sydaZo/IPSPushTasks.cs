/*
 * Builds the payloads pushed to a remote site and tracks whether a site needs another push.
 * PushMessage wraps appended text in an XML list of revision elements and streams it through
 * optional gzip compression, optional AES encryption taken from the site, then Base64, into
 * memory. Encode closes that chain and caches the resulting string. The payment configuration
 * classes write one config element per setting into such a message: IPSPaymentConfig calls each
 * kit's CompleteConfig, which writes the settings shared by all kits and then the kit's own
 * through _CompleteConfig. ipsSiteStatus holds the revision numbers and work counters used to
 * decide whether a site is current.
 */
using System;
using System.Text;

namespace sydaZo
{
    namespace IPSIO
    {
        /// <summary>
        /// Per-site state: a pair of revision numbers decides IsUpToDate, and a pair of counters
        /// decides Scan.
        /// </summary>
        public class ipsSiteStatus
        {
            public bool IsUpToDate
            {
                get
                {
                    // -1 is the initial value, so a site whose revision was never set is never
                    // reported as up to date, even if localMaxRevision is also -1.
                    if (siteRevision == -1)
                        return false;
                    return siteRevision == localMaxRevision;
                }
            }

            public bool Scan
            {
                get
                {
                    return !(ToDoCounter == DoneCounter);
                }
            }

            public int ToDoCounter = 0;
            public int DoneCounter = 0;

            /// <summary>
            /// Both revisions start at -1, which IsUpToDate treats as unknown for siteRevision.
            /// </summary>
            public long siteRevision = -1;
            public long localMaxRevision = -1;

            public void Invalidate()
            {
                // Each call marks one more pending pass, so Scan becomes true even if a pass is
                // already running.
                ToDoCounter++;
            }
        }

        /// <summary>
        /// Accumulates XML text for one push and produces it as a Base64 string, compressed and/or
        /// encrypted depending on Opt. Calls go: constructor, then any mix of ChangeRevision and
        /// Append, then Encode last.
        /// </summary>
        public class PushMessage
        {
            /// <summary>
            /// -1 means no revision element has been opened yet; ChangeRevision and Encode test for
            /// this before writing a closing tag.
            /// </summary>
            private long _CurrentRevision = -1;
            private System.IO.MemoryStream _BinaryData;
            private System.IO.StreamWriter _StringData;

            /// <summary>
            /// Mirrors every piece written to _StringData in plain text, without compression,
            /// encryption or Base64, and is what ToString returns.
            /// </summary>
            private System.Text.StringBuilder _DebugTXT = new System.Text.StringBuilder();
            /// <summary>
            /// Counts only the characters passed to Append, not the revision tags added around
            /// them.
            /// </summary>
            private int _ContentLength;
            /// <summary>
            /// Null until Encode runs; afterwards it holds the cached Base64 text and Encode only
            /// returns it.
            /// </summary>
            private string _EndResult = null;
            /// <summary>
            /// Set by the first ChangeRevision call, including the implicit ChangeRevision(0) made
            /// by Append.
            /// </summary>
            private long _StartRevision = 0;

            /// <summary>
            /// Bit 1 asks for gzip and bit 2 for encryption; the constructor clears bit 2 when the
            /// site has no AES provider, so Opt tells what was actually applied.
            /// </summary>
            public readonly int Opt;

            public long LastRevisionNb
            {
                get { return _CurrentRevision; }
            }

            public string RevisionsList
            {
                get
                {
                    // With revisions 5 then 7 opened, this gives "5 - 7"; with only 5 opened, it
                    // gives "5".
                    if (_StartRevision == _CurrentRevision)
                        return string.Format("{0}", _StartRevision);
                    return string.Format("{0} - {1}", _StartRevision, _CurrentRevision);
                }
            }


            public int ContentLength
            {
                get { return _ContentLength; }
            }

            /// <summary>
            /// Length in characters of the Base64 result, so 0 before Encode has run.
            /// </summary>
            public int TransportLength
            {
                get
                {
                    if (_EndResult != null)
                        return _EndResult.Length;
                    return 0;
                }
            }

            public PushMessage(ipsSite Site, int Opt)
            {
                this.Opt = Opt;
                _BinaryData = new System.IO.MemoryStream();

                // The stream chain is built from the sink outward: MemoryStream, then Base64, then
                // the encryptor, then gzip. Text written to _StringData is therefore compressed
                // first, then encrypted, then Base64-encoded.
                System.IO.Stream interClass = new System.Security.Cryptography.CryptoStream(_BinaryData,
                                                                                                    new System.Security.Cryptography.ToBase64Transform(),
                                                                                                    System.Security.Cryptography.CryptoStreamMode.Write);

                // Cryptage
                if ((this.Opt & 2) == 2)
                {
                    // Without an AES provider the message is sent unencrypted and bit 2 is removed
                    // from Opt instead of failing.
                    if (Site.AESProvider != null)
                        interClass = new System.Security.Cryptography.CryptoStream(interClass, Site.AESProvider.CreateEncryptor(),
                                                                                     System.Security.Cryptography.CryptoStreamMode.Write);
                    else
                        this.Opt &= ~2;
                }
                // Compression ?
                if ((this.Opt & 1) == 1)
                    interClass = new System.IO.Compression.GZipStream(interClass, System.IO.Compression.CompressionMode.Compress);


                // All writes go through this writer; closing it in Encode flushes and closes every
                // stream in the chain, including the final encryption block and Base64 padding.
                _StringData = new System.IO.StreamWriter(interClass);

                // The root element is opened here and closed only in Encode.
                _StringData.Write("<revisions>");
                _DebugTXT.Append("<revisions>");
            }

            public void ChangeRevision(long NewRevision)
            {
                // Repeating the current revision number does nothing, so callers may call this
                // before every Append.
                if (_CurrentRevision != NewRevision)
                {
                    // A previous revision element exists only when the current number is
                    // non-negative; the first call instead records _StartRevision.
                    if (_CurrentRevision >= 0)
                    {
                        // Ferme la balise
                        _StringData.Write("</revision>");
                        _DebugTXT.Append("</revision>");
                    }
                    else
                        _StartRevision = NewRevision;
                    _CurrentRevision = NewRevision;

                    _StringData.Write(string.Format("<revision id=\"{0}\">", _CurrentRevision));
                    _DebugTXT.Append(string.Format("<revision id=\"{0}\">", _CurrentRevision));
                }
            }

            /// <summary>
            /// Chooses Opt from the table name: "photo" gets 0 (no compression, no encryption), the
            /// listed tables get 3 (compression and encryption), and any other name gets 1
            /// (compression only).
            /// </summary>
            public static PushMessage AutoCreate
                (
                    ipsSite Site,
                    string Table
                )
            {
                switch (Table)
                {
                    // Traitement spécial
                    case "photo":
                        return new PushMessage(Site, 0);

                    // Refonte du site (on formate avant)
                    case "si_site":
                    case "membre":
                    case "adresses":
                    case "bon":
                    case "si_modreg":
                    case "si_colis":
                    case "si_colisdet":
                    case "si_entcdecli":
                    case "si_detcdecli":
                        return new PushMessage(Site, 3);

                    default:
                        return new PushMessage(Site, 1);
                }
            }

            /// <summary>
            /// Appended text is written raw, so callers must escape it themselves where needed.
            /// </summary>
            public void Append(string Txt)
            {
                // On doit avoir au moins un pacquet de type
                if (_CurrentRevision < 0)
                    ChangeRevision(0);

                _ContentLength += Txt.Length;
                _StringData.Write(Txt);
                _DebugTXT.Append(Txt);
            }

            /// <summary>
            /// Must be the last writing call: the writer is closed here, so a later Append or
            /// ChangeRevision writes to a closed stream. Calling Encode again returns the cached
            /// string.
            /// </summary>
            public string Encode()
            {
                if (_EndResult == null)
                {
                    if (_CurrentRevision >= 0)
                    {
                        _StringData.Write("</revision>");
                        _DebugTXT.Append("</revision>");
                    }
                    _StringData.Write("</revisions>");
                    _DebugTXT.Append("</revisions>");

                    _StringData.Close();

                    // MemoryStream.ToArray still works after the stream is closed; the bytes are
                    // Base64 characters, so decoding them as UTF-8 yields the ASCII text
                    // unchanged.
                    _EndResult = System.Text.Encoding.UTF8.GetString(_BinaryData.ToArray());
                }

                return _EndResult;
            }

            /// <summary>
            /// Returns the plain XML as built so far, usable before or after Encode.
            /// </summary>
            public override string ToString()
            {
                return _DebugTXT.ToString();
            }
        }
    }

    namespace Parametrage
    {
        namespace PaymentsConfig
        {
            /// <summary>
            /// Base for each payment method's settings. CompleteConfig writes the settings every
            /// kit shares and then calls the subclass's _CompleteConfig for its own settings.
            /// </summary>
            public abstract class IPSPaymentConfigKit
            {
                public bool Use = false;
                /// <summary>
                /// Holds the full prefix, e.g. "PAYMENT_VIR" for the tag "VIR"; it is the parameter
                /// name for the on/off flag and the prefix of all other names.
                /// </summary>
                protected readonly string _Tag = "";
                public int OrdreAffichage = 0;
                public string TypeReg = "cc";

                public IPSPaymentConfigKit
                    (
                        string Tag
                    )
                {
                    _Tag = "PAYMENT_" + Tag;
                }

                /// <summary>
                /// Writes one config element. With tag "VIR" and option "NO_COMPTE", the name
                /// becomes "PAYMENT_VIR_NO_COMPTE". Only the value is HTML-encoded, so characters
                /// such as '&lt;' or '&amp;' in it cannot break the XML; the name is written as
                /// given.
                /// </summary>
                protected void AddConfig
                    (
                        IPSIO.PushMessage Message,
                        string OptName,
                        string Value
                    )
                {
                    Message.Append("<config>");

                    Message.Append("<param_name>");
                    Message.Append(_Tag + "_");
                    Message.Append(OptName);
                    Message.Append("</param_name>");

                    Message.Append("<param_value>");
                    Message.Append(System.Web.HttpUtility.HtmlEncode(Value));
                    Message.Append("</param_value>");

                    Message.Append("</config>");
                }

                /// <summary>
                /// Every kit writes its full settings whether or not it is used; Use only decides
                /// whether the flag is written as "1" or "0".
                /// </summary>
                public void CompleteConfig(IPSIO.PushMessage Message)
                {
                    Message.Append("<config>");

                    Message.Append("<param_name>");
                    Message.Append(_Tag);
                    Message.Append("</param_name>");

                    Message.Append("<param_value>");
                    if (Use)
                        Message.Append("1");
                    else
                        Message.Append("0");
                    Message.Append("</param_value>");

                    Message.Append("</config>");


                    // The shared settings come before the kit's own ones, in this fixed order.
                    AddConfig(Message, "REBUILD", "1");
                    AddConfig(Message, "S_ORDRE", OrdreAffichage.ToString());
                    AddConfig(Message, "TYPE_REG", TypeReg);

                    _CompleteConfig(Message);
                }

                /// <summary>
                /// Implemented by each payment kit to append its own settings through AddConfig.
                /// </summary>
                protected abstract void _CompleteConfig(IPSIO.PushMessage Message);
            }

            public class IPSPaymentConfigPAYPAL : IPSPaymentConfigKit
            {
                public bool InProduction = false;
                public string MerchantId = "";
                public string MerchantCurrency = "EUR";

                public IPSPaymentConfigPAYPAL()
                    : base("PAYPAL")
                {
                    OrdreAffichage = 2;
                }

                protected override void _CompleteConfig(IPSIO.PushMessage Message)
                {
                    // Convert.ToInt16 turns the boolean into 1 or 0, so the value written is "1"
                    // or "0".
                    AddConfig(Message, "PRODUCTION", Convert.ToInt16(InProduction).ToString());
                    AddConfig(Message, "MERCHANT_ID", MerchantId);
                    AddConfig(Message, "CURRENCY", MerchantCurrency);
                }
            }

            public class IPSPaymentConfigCMCIC : IPSPaymentConfigKit
            {
                public bool InProduction = false;

                public CMCICSuppliers Publisher = CMCICSuppliers.CM;

                public string MerchantID = "";
                public string MerchantTPE = "";

                // FR / EN
                public string MerchantCountry = "FR";

                // 978
                public string MerchantCurrency = "EUR";

                public string MerchantPK = "";

                public IPSPaymentConfigCMCIC()
                    : base("CMCIC")
                {
                    OrdreAffichage = 1;
                }

                protected override void _CompleteConfig(IPSIO.PushMessage Message)
                {
                    AddConfig(Message, "PRODUCTION", Convert.ToInt16(InProduction).ToString());

                    // A Publisher value matched by none of the cases writes no PUBLISHER entry at
                    // all.
                    switch (Publisher)
                    {
                        case CMCICSuppliers.CM:
                            AddConfig(Message, "PUBLISHER", "cm");
                            break;
                        case CMCICSuppliers.CIC:
                            AddConfig(Message, "PUBLISHER", "cic");
                            break;
                        case CMCICSuppliers.OBC:
                            AddConfig(Message, "PUBLISHER", "obc");
                            break;
                    }

                    AddConfig(Message, "MERCHANT_TPE", MerchantTPE);
                    AddConfig(Message, "MERCHANT_ID", MerchantID);
                    AddConfig(Message, "MERCHANT_COUNTRY", MerchantCountry);
                    AddConfig(Message, "CURRENCY", MerchantCurrency);
                    AddConfig(Message, "PRIVATE_KEY", MerchantPK);
                }
            }

            public class IPSPaymentConfigCYBERPLUS : IPSPaymentConfigKit
            {
                public bool InProduction = false;

                public string MerchantID = "";

                // FR / EN
                public string MerchantCountry = "FR";

                // 978
                public string MerchantCurrency = "978";

                public string MerchantPK = "";

                public IPSPaymentConfigCYBERPLUS()
                    : base("CYBPLUS")
                {
                    OrdreAffichage = 1;
                }

                protected override void _CompleteConfig(IPSIO.PushMessage Message)
                {
                    AddConfig(Message, "PRODUCTION", Convert.ToInt16(InProduction).ToString());
                    AddConfig(Message, "MERCHANT_ID", MerchantID);
                    AddConfig(Message, "MERCHANT_ID", MerchantID);
                    AddConfig(Message, "MERCHANT_COUNTRY", MerchantCountry);
                    AddConfig(Message, "CURRENCY", MerchantCurrency);
                    AddConfig(Message, "PRIVATE_KEY", MerchantPK);
                }
            }

            public class IPSPaymentConfigPAYBOX : IPSPaymentConfigKit
            {
                public bool InProduction = false;

                public string Site = "1999888";
                public string Rang = "99";
                public string Identifiant = "2";

                // 978
                public string MerchantCurrency = "978";

                public IPSPaymentConfigPAYBOX()
                    : base("PAYBOX")
                {
                    OrdreAffichage = 1;
                }

                protected override void _CompleteConfig(IPSIO.PushMessage Message)
                {
                    AddConfig(Message, "PRODUCTION", Convert.ToInt16(InProduction).ToString());
                    AddConfig(Message, "SITE", Site);
                    AddConfig(Message, "RANG", Rang);
                    AddConfig(Message, "IDENTIFIANT", Identifiant);
                    AddConfig(Message, "CURRENCY", MerchantCurrency);
                }
            }

            public class IPSPaymentConfigVIR : IPSPaymentConfigKit
            {
                public string NumeroCompte = "";

                public IPSPaymentConfigVIR()
                    : base("VIR")
                {
                    OrdreAffichage = 3;
                }

                protected override void _CompleteConfig(IPSIO.PushMessage Message)
                {
                    AddConfig(Message, "NO_COMPTE", NumeroCompte);
                }
            }

            public class IPSPaymentConfigCHEQUE : IPSPaymentConfigKit
            {
                public string Ordre = "";
                public string Adresse = "";

                public IPSPaymentConfigCHEQUE()
                    : base("CHQ")
                {
                    OrdreAffichage = 3;
                    // This kit overrides the default TypeReg "cc" set in the base class.
                    TypeReg = "ch";
                }

                protected override void _CompleteConfig(IPSIO.PushMessage Message)
                {
                    AddConfig(Message, "ORDRE", Ordre);
                    AddConfig(Message, "ADRESSE", Adresse);
                }
            }

            public class IPSPaymentConfigSIPS : IPSPaymentConfigKit
            {
                public SIPSSuppliers Publisher = SIPSSuppliers.MercaNET;
                public string MerchantID = "082584341411111";

                // FR / EN
                public string MerchantCountry = "fr";

                // 978
                public string MerchantCurrency = "978";
                public string MerchantPK = "";

                public int CaptureDays = 0;

                public IPSPaymentConfigSIPS()
                    : base("SIPS")
                {
                    OrdreAffichage = 1;

                    // AppendLine adds Environment.NewLine after the text, so the default
                    // MerchantPK ends with a line break.
                    StringBuilder Orig = new StringBuilder();
                    Orig.AppendLine("<SIPS_DEFAULT_CERTIFICATE>");
                    MerchantPK = Orig.ToString();
                }

                protected override void _CompleteConfig(IPSIO.PushMessage Message)
                {
                    // As in the other kits, a Publisher value matched by none of the cases writes
                    // no PUBLISHER entry.
                    switch (Publisher)
                    {
                        case SIPSSuppliers.MercaNET:
                            AddConfig(Message, "PUBLISHER", "mercanet");
                            break;
                        case SIPSSuppliers.Sherlocks:
                            AddConfig(Message, "PUBLISHER", "sherlocks");
                            break;
                        case SIPSSuppliers.CyberPlus:
                            AddConfig(Message, "PUBLISHER", "cyberplus");
                            break;
                        case SIPSSuppliers.Sogen:
                            AddConfig(Message, "PUBLISHER", "sogen");
                            break;
                    }

                    AddConfig(Message, "MERCHANT_ID", MerchantID);
                    AddConfig(Message, "MERCHANT_COUNTRY", MerchantCountry);
                    AddConfig(Message, "CURRENCY", MerchantCurrency);
                    AddConfig(Message, "CAPTURE_DAYS", CaptureDays.ToString());
                    AddConfig(Message, "PRIVATE_KEY", MerchantPK);
                }
            }

            // ReSharper disable InconsistentNaming
            // ReSharper disable MemberCanBePrivate.Global

            /// <summary>
            /// Classe regroupant les infos de paiement en ligne
            /// </summary>
            public class IPSPaymentConfig
                : TemplateObjet.SerializableXml<IPSPaymentConfig>
            {
                public IPSPaymentConfigCHEQUE CHQ = new IPSPaymentConfigCHEQUE();
                public IPSPaymentConfigVIR VIR = new IPSPaymentConfigVIR();
                public IPSPaymentConfigSIPS SIPS = new IPSPaymentConfigSIPS();
                public IPSPaymentConfigPAYBOX PAYBOX = new IPSPaymentConfigPAYBOX();
                public IPSPaymentConfigCYBERPLUS CYBERPLUS = new IPSPaymentConfigCYBERPLUS();
                public IPSPaymentConfigCMCIC CMCIC = new IPSPaymentConfigCMCIC();
                public IPSPaymentConfigPAYPAL PAYPAL =  new IPSPaymentConfigPAYPAL();

                /// <summary>
                /// Writes the settings of all seven kits into the message in this fixed order,
                /// whether or not each kit is used.
                /// </summary>
                internal void CompleteConfig(IPSIO.PushMessage Message)
                {
                    CHQ.CompleteConfig(Message);
                    VIR.CompleteConfig(Message);

                    SIPS.CompleteConfig(Message);
                    PAYBOX.CompleteConfig(Message);
                    CYBERPLUS.CompleteConfig(Message);
                    CMCIC.CompleteConfig(Message);
                    PAYPAL.CompleteConfig(Message);
                }
            }

            // ReSharper restore InconsistentNaming
            // ReSharper restore MemberCanBePrivate.Global
        }
    }
}
