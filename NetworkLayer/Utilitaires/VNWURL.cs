namespace NetworkLayer.Utilitaires
{
    /// <summary>
    /// Structure describing an url with its human-readable context information
    /// </summary>
    [System.Serializable]
    [System.ComponentModel.TypeConverter(typeof(VNWURLConverter))]
    public class VNWURL
    {
        /// <summary>
        /// Name for this URL
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _name = "";

        /// <summary>
        /// Protocol used to access to the resource
        /// </summary>
        public string Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }
        private string _protocol = "";

        /// <summary>
        /// User accessing the resource (anonymous if not given)
        /// </summary>
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }
        private string _user = "";

        /// <summary>
        /// User's password
        /// </summary>
        public string Password
        {
            get { return _pass; }
            set { _pass = value; }
        }
        private string _pass = "";

        /// <summary>
        /// Host (FQDN or IP Address) to access to
        /// </summary>
        public string Host
        {
            get { return _host.ToLower(); }
            set { _host = value.ToLower(); }
        }
        private string _host = "";

        /// <summary>
        /// Port to use to connect to
        /// </summary>
        public ushort Port
        {
            get { return _port; }
            set { _port = value; }
        }
        private ushort _port = 0;

        /// <summary>
        /// Path to access to
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { _path = value.Replace("\\", "/"); }
        }
        private string _path = "";

        /// <summary>
        /// Define if this URL is an empty one
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (_host == "" || _host == null)
                    return true;
                return false;
            }
        }

        public VNWURL() { }

        public VNWURL(string Host, ushort Port)
        {
            this.Host = Host;
            this.Port = Port;
        }

        /// <summary>
        /// Create an URL by analyzing a formatted string
        /// </summary>
        /// <param name="FormattedString">URL as formatted string</param>
        /// <returns>URL new instance</returns>
        public static VNWURL FromString(string FormattedString)
        {
            if (FormattedString == "" || FormattedString == null)
                return null;
            VNWURL result = new VNWURL();
            System.Uri uri = new System.Uri(FormattedString);
            result._protocol = uri.Scheme;
            int pos = uri.UserInfo.IndexOf(':');
            if (pos > 0)
            {
                result._user = System.Uri.UnescapeDataString(uri.UserInfo.Substring(0, pos));
                result._pass = System.Uri.UnescapeDataString(uri.UserInfo.Substring(pos + 1));
            }
            else result._user = System.Uri.UnescapeDataString(uri.UserInfo);
            result._host = uri.Host.Replace("[", "").Replace("]", "");
            result._path = uri.PathAndQuery.Trim('/');
            if (uri.Port >= 0)
                result._port = System.Convert.ToUInt16(uri.Port);
            return result;
        }

        /// <summary>
        /// Generate a human-readable description of this URL
        /// </summary>
        /// <returns>Human-readable strin of this URL</returns>
        public string ToHumanString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (_name != "" && _name != null)
            {
                sb.Append("(");
                sb.Append(_name);
                sb.Append(") ");
            }
            if (_protocol != "" && _protocol != null)
            {
                sb.Append(_protocol);
                sb.Append("://");
            }
            if (_user != "" && _user != null)
            {
                sb.Append(_user);
                sb.Append("@");
            }
            if (_host != "" && _host != null)
            {
                string origHost = _host.ToLower();
                if (_host.IndexOf(":") >= 0)
                    origHost = "[" + origHost + "]";
                sb.Append(origHost);
            }
            else
                sb.Append("localhost");
            if (_port != 0)
            {
                sb.Append(":");
                sb.Append(_port);
            }
            if (_path != "" && _path != null)
            {
                sb.Append("/");
                sb.Append(_path);
            }
            return sb.ToString();
        }

        public void AssertName(string Name)
        {
            if (_name == "" || _name == null)
                _name = Name;
        }

        /// <summary>
        /// Conversion to string override, see VNWURL.ToString(bool ProtocolInformation)
        /// </summary>
        /// <returns>String instance of this URL</returns>
        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Convert this URL to a well formatted string
        /// </summary>
        /// <param name="ProtocolInformation">Define if string will content protocol informations</param>
        /// <returns>String instance of this URL</returns>
        public string ToString(bool ProtocolInformation)
        {
            string ohost = _host.ToLower();
            if (_host.IndexOf(":") >= 0)
                ohost = "[" + ohost + "]";
            System.Text.StringBuilder str_url = new System.Text.StringBuilder();
            if (ProtocolInformation)
            {
                str_url.Append(_protocol);
                str_url.Append("://");
                if (_user != "")
                {
                    str_url.Append(System.Uri.EscapeDataString(_user));
                    if (_pass != "")
                    {
                        str_url.Append(":");
                        str_url.Append(System.Uri.EscapeDataString(_pass));
                    }
                    str_url.Append("@");
                }
            }
            str_url.Append(ohost);
            if (_port > 0)
            {
                str_url.Append(":");
                str_url.Append(_port);
            }
            if (ProtocolInformation)
            {
                str_url.Append("/");
                str_url.Append(_path);
            }
            return str_url.ToString();
        }

        /// <summary>
        /// Get Url without passwod information
        /// </summary>
        /// <returns></returns>
        public string ToSecureString()
        {
            string ohost = _host.ToLower();
            if (_host.IndexOf(":") >= 0)
                ohost = "[" + ohost + "]";

            return string.Format("{0}://{1}:{2}@{3}:{4}/{5}/", _protocol, _user, "***", ohost, _port, _path);
        }

        /// <summary>
        /// Clone this URL
        /// </summary>
        /// <returns>New URL instance</returns>
        public VNWURL Clone()
        {
            return new VNWURL()
            {
                _host = this._host,
                _pass = this._pass,
                _path = this._path,
                _port = this._port,
                _protocol = this._protocol,
                _user = this._user
            };
        }

        /// <summary>
        /// Compare this URL to another one
        /// </summary>
        /// <param name="url">Another URL to compare</param>
        /// <returns>True if same, false if it's not the same</returns>
        public bool IsSameOf(VNWURL url)
        {
            if (this._host == url._host &&
                this._pass == url._pass &&
                this._path == url._path &&
                this._port == url._port &&
                this._protocol == url._protocol &&
                this._user == url._user)
                return true;
            return false;
        }

        /// <summary>
        /// Create a web proxy from an URL
        /// </summary>
        /// <returns>Proxy class instance</returns>
        public System.Net.WebProxy CreateProxyFromURL()
        {
            if (_host != "")
            {
                System.Net.WebProxy p = new System.Net.WebProxy(_host + ":" + _port.ToString(), true);
                if (_user != null && _user != "")
                {
                    if (_path != null && _path != "")
                        p.Credentials = new System.Net.NetworkCredential(_user, _pass, _path);
                    else
                        p.Credentials = new System.Net.NetworkCredential(_user, _pass);
                }
                return p;
            }
            return null;
        }

        public System.Uri ToUri()
        {
            return new System.Uri(ToString(true));
        }
    }

    /// <summary>
    /// Permet d'éditer des URL dans des contrôles property-grid
    /// </summary>
    public class VNWURLConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
                return value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
                return VNWURL.FromString(value as string);
            return base.ConvertFrom(context, culture, value);
        }
    }
}
