using System;
using System.Text;


using System.Xml;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;

using logger;

namespace NetworkLayer.Comm
{
   public class TALDABEXPacket
    {
        #region "Attributes"
        public const string EscapeSequence = "&~/:";

        /// <summary>Entier fourni en cas de paquet de Type Reponse</summary>
        /// <remarks>Entier à 2 chiffres "standard"</remarks>
        int _iResponse = 0;
        /// <summary>Indique si le paquet a passé l'étape de montage en remplacant le champ Query par le No réel du paquet</summary>
        /// <remarks>Entier à 4 chiffres</remarks>
        int _NoCtrlPacket = 0;
        /// <summary>Type de paquet stocké dans le paquet</summary>
        /// <remarks>Identique s'il s'agit de paquet réseau ou paquets logiques</remarks>
        TALDABEXTypePacket _type = TALDABEXTypePacket.Invalid;
        /// <summary>Contenu du paquet, sauf pour le type invalide</summary>
        StringBuilder _Data = new StringBuilder();
        /// <summary>Query du paquet, jamais exploitée pour les paquets de type réponse.</summary>
        string _Query = "";

        /// <summary>Méthode de cryptage a utiliser</summary>
        TALDABEXCrypting Encryption = TALDABEXCrypting.Never;
        /// <summary>Méthode de compression a utiliser</summary>
        TALDABEXZipping Zipping = TALDABEXZipping.Auto;
        /// <summary>Propriétés actuelles du paquet</summary>
        TALDABEXPacketProperties _PacketProperties = TALDABEXPacketProperties.Regular;

        //mot clef matchant a un blanc
        static char[] QuerySplitter = " ".ToCharArray();
        //Mot clef matchant a un - signifiant code de reponse / Datas relative a la query precedente
        static char[] ResponseSplitter = "-".ToCharArray();
        //mot clef matchant a un ":", signifiant code de notification / Datas relative cette notification
        static char[] NoticeSplitter = ":".ToCharArray();


        #endregion


        #region "Public properties"
        public int NoCtrlPacket
        {
            get
            {
                return _NoCtrlPacket;

            }
        }
        public TALDABEXTypePacket Type
        {
            get { return _type; }
        }
        public string Query
        {
            get { return _Query; }
        }
        public int iResponse
        {
            get { return _iResponse; }
        }

        public TALDABEXPacketProperties Properties
        {
            get { return _PacketProperties; }
        }

        public string Data
        {
            get { return _Data.ToString(); }
        }
        public int DataSize
        {
            get { return _Data.Length; }
        }



        #endregion

   
        #region "Cryptologie / Compression "

        public void SetEncryption(TALDABEXCrypting Method)
        {
            Encryption = Method;
        }
        public void SetZipping(TALDABEXZipping Method)
        {
            Zipping = Method;
        }


        // --- Sauvegarde du paquet dans un flux réseau.
        public void Export(TALDABEXNetStream OutputStream, TALDABEXCapabilities EndPointCaps)
        {
            //------------------------------------------------------------------------------
            // Etape 0 : Emultation Cryptologie et compression
            _PacketProperties &= ~(TALDABEXPacketProperties.GZipped | TALDABEXPacketProperties.Crypted);
            if ( EndPointCaps.SupportZipping > 100 &&    // Si le protocole autorise la compression (Annonce de taille mini)
                (Zipping == TALDABEXZipping.Always || (Zipping == TALDABEXZipping.Auto && _Data.Length > EndPointCaps.SupportZipping)))     // Si la compression est forcée ou autorisée sachant qu'il dépasse la tailel miniamle.
            {
                _PacketProperties |= TALDABEXPacketProperties.GZipped;
            }

            if (Encryption == TALDABEXCrypting.Always || (Encryption == TALDABEXCrypting.IfNetworkUnsure && !EndPointCaps.IsNetworkSure))
            {
                _PacketProperties |= TALDABEXPacketProperties.Crypted;
                if (EndPointCaps._CryptProvider == null)
                    throw new TALDABEXPacketCryptMissingKeyException();
            }



            //------------------------------------------------------------------------------
            // Etape 1 : Préparation des en-têtes du paquet
            OutputStream.Init(_PacketProperties);

            StringBuilder fillData = new StringBuilder();

            if ((_PacketProperties & TALDABEXPacketProperties.Raw) == 0)
            {
                switch (_type)
                {
                    case TALDABEXTypePacket.Query:
                        fillData.Append(_Query);
                        fillData.Append(" ");
                        fillData.Append(_Data);
                        break;
                    case TALDABEXTypePacket.Notice:
                        fillData.Append('*');
                        fillData.Append(_Query);
                        fillData.Append(" : ");
                        fillData.Append(_Data);
                        break;
                    case TALDABEXTypePacket.Response:
                        _iResponse = Convert.ToInt32(_Query);
                        fillData.Append('=');
                        fillData.Append(_iResponse);
                        fillData.Append(" - ");
                        fillData.Append(_Data);
                        break;
                    case TALDABEXTypePacket.ProtocolOptionsChanged:
                        fillData.Append('&');
                        fillData.Append(_Query);
                        break;
                    default:
                        throw new TALDABEXPacketUnmanagedException();
                }

                if (fillData.Length > 0)
                    OutputStream.Write(fillData);


            }

            if (_StreamWriteHandlers != null)
            {
                StreamWriteEventArgs Args = new StreamWriteEventArgs(this, OutputStream);
                _StreamWriteHandlers(Args);
            }
        }



        #endregion

        #region "Constructeurs de paquet de classe"

        /// <summary>Génère un paquet de type requête avec son message associé</summary>
        /// <param name="pQuery">Signature de la requête à montée dans le paquet</param>
        /// <param name="pDatas">contenu de la requête</param>
        /// <returns>Un nouveau paquet requête</returns>
        public static TALDABEXPacket BuildQuery(string pQuery, string pDatas)
        {
            TALDABEXPacket Result = new TALDABEXPacket();
            Result._type = TALDABEXTypePacket.Query;
            Result._Query = pQuery;
            Result._Data.Append(pDatas);

            return Result;
        }

        /// <summary>Génère un paquet de message vierge</summary>
        /// <returns>Retourn un paquet vierge de datas</returns>
        public static TALDABEXPacket BuildRaw()
        {
            TALDABEXPacket Result = new TALDABEXPacket();
            Result._PacketProperties |= TALDABEXPacketProperties.Raw;
            Result._type = TALDABEXTypePacket.Invalid;

            return Result;
           
        }

        /// <summary>Génère un paquet de type requête avec son message associé</summary>
        /// <param name="pQuery">Signature de la requête à montée dans le paquet</param>
        /// <param name="pDatas">contenu de la requête</param>
        /// <returns>Un nouveau paquet requête</returns>
        public static TALDABEXPacket BuildQuery(string pQuery, StringBuilder pDatas)
        {
            return new TALDABEXPacket()
            {
                _type = TALDABEXTypePacket.Query,
                _Query = pQuery,
                _Data = pDatas
            };

        }

        public static TALDABEXPacket BuildProtocolChangeOptionsNotification(TALDABEXCapabilities.PacketOptions NewOptions)
        {
            return new TALDABEXPacket()
            {
                _type = TALDABEXTypePacket.ProtocolOptionsChanged,
                _Query = Enum.Format (typeof(TALDABEXCapabilities.PacketOptions),NewOptions, "G"),
            };       
        }

        /// <summary>Fabrique un paquet de réponse à une requête</summary>
        /// <param name="Source">Paquet de type requête auquel répond le paquet actuel.</param>
        /// <param name="AnswerCode">Code de la réponse</param>
        /// <param name="Answer">Message associé à la réponse</param>
        /// <returns>Un nouveau paquet de réponse</returns>
        public static TALDABEXPacket BuildResponse(TALDABEXPacket Source, int AnswerCode, string Answer)
        {
            TALDABEXPacket Result = new TALDABEXPacket();
            Result._type = TALDABEXTypePacket.Response;
            Result._Query = AnswerCode.ToString();
            Result._Data.Append(Answer);

            return Result;
        }

        /// <summary>Fabrique un paquet de type Notification / Event</summary>
        /// <param name="NoticeHead">Titre de la notification</param>
        /// <param name="NoticeData">données de la notification</param>
        /// <returns>Un nouveau paquet de notification</returns>
        public static TALDABEXPacket BuildNotice(string NoticeHead, string NoticeData)
        {
            TALDABEXPacket Result = new TALDABEXPacket();
            Result._type = TALDABEXTypePacket.Notice;
            Result._Query = NoticeHead;
            Result._Data.Append(NoticeData);

            return Result;
        }
        public static TALDABEXPacket BuildNotice(string NoticeHead, StringBuilder NoticeData)
        {
            return new TALDABEXPacket()
            {
                _type = TALDABEXTypePacket.Notice,
                _Query = NoticeHead,
                _Data = NoticeData
            };
        }



        [Obsolete("A remplacer!", false)]
        public static TALDABEXPacket BuildQuery(string pQuery, XmlDocument Doc)
        {

            string ResultasString = "";

            if (Doc == null)
                return BuildQuery(pQuery, "");
            else
            {
                StringWriter sw = new StringWriter();
                Doc.Save(sw);
                ResultasString = sw.ToString();


                return BuildQuery(pQuery, ResultasString);
            }



        }

        public static TALDABEXPacket BuildQuery(string pQuery)
        {
            return new TALDABEXPacket()
            {
                _type = TALDABEXTypePacket.Query,
                _Query = pQuery
            };
        }


        #endregion

        #region "Outils"


        /// <summary>Réécrit les séquences spécifiques dans les chaines contenues dans le paquets.</summary>
        /// <returns>Une chaine contenant les même séquences de caractères, mais qui pourront être lues correctement dans le flux réseau.</returns>
        public static string SQLSanitize(string Entry)
        {
            return Entry.Replace("'", "\\'");
        }

        #endregion

        #region "Usine à packet"

      

        // --- Fabrique un nouveau paquet à partir d'un message reçu depuis le réseau
        public static TALDABEXPacket BuildFromNetworkMsg(TALDABEXCapabilities sourcecaps, string Msg)
        {
            if (Msg.Length == 0) 
                return null;

            TALDABEXPacket Result = new TALDABEXPacket();
            
            /*Zipping & crypting Management*/
            if (Msg.StartsWith(@"*base64* "))
            {
                string[] Splitted = Msg.Split(QuerySplitter, 3);
                if (Splitted.Length == 3)
                {
                    TALDABEXPacketProperties pkType = (TALDABEXPacketProperties)Convert.ToInt32(Splitted[1]);
                    Result._PacketProperties = pkType;
                    byte[] Datas = Convert.FromBase64String(Splitted[2]);
                        if (Datas == null)
                            throw new TALDABEXPacketUnmanagedException();


                     // Etape 2 : Décryptage du paquet
                    if ((pkType & TALDABEXPacketProperties.Crypted) > 0)
                    {
                        if (sourcecaps == null || sourcecaps._CryptProvider == null)
                            throw new TALDABEXPacketCryptMissingKeyException();

                        TALDABEXCryptoService CryptoAccess;
                        try
                        {
                            CryptoAccess = new TALDABEXCryptoService(sourcecaps._CryptProvider);
                            Datas = CryptoAccess.Decrypt(Datas);
                        }
                        catch (Exception tx) { throw new UEG_Exception(tx, 33554556); }

                    }

                        // Etape 1 : Décompression du paquet
                    if ((pkType & TALDABEXPacketProperties.GZipped) > 0)
                    {
                        try
                        {
                            using (MemoryStream GZIPOutBuffer = new MemoryStream())
                            {
                                using (MemoryStream GZIPInBuffer = new MemoryStream(Datas)) { using (GZipStream GZIPReader = new GZipStream(GZIPInBuffer, CompressionMode.Decompress)) { byte[] simpleBuffer = new byte[8192]; int read = 0; while ((read = GZIPReader.Read(simpleBuffer, 0, simpleBuffer.Length)) > 0) GZIPOutBuffer.Write(simpleBuffer, 0, read); GZIPOutBuffer.Flush(); GZIPReader.Close(); } }
                                Datas = GZIPOutBuffer.ToArray();
                            }
                        }
                        catch (Exception tx) { throw new UEG_Exception(tx, 33554557); }
                    }
                    Msg = Encoding.UTF8.GetString(Datas);
                }
                else
                {
                    throw new TALDABEXPacketUnmanagedException();
                }

            }

            if (Msg.Length > 0)
            {
                Msg = Msg.Replace(EscapeSequence + 'r', "\r").Replace(EscapeSequence + 'n', "\n");

                switch (Msg[0])
                {
                    case '&':
                        Result._type = TALDABEXTypePacket.ProtocolOptionsChanged;
                        Result._Data.Append(Msg.Substring(1));
                        break;
                    case '*':   // Case notification
                        Result._type = TALDABEXTypePacket.Notice;

                        string[] Splitted = Msg.Split(NoticeSplitter, 2);
                        if (Splitted.Length == 2)
                            Result._Data.Append(Splitted[1].Trim());

                        Result._Query = Splitted[0].Trim().ToUpper().Substring(1);
                        break;
                    case '=':   // Case response
                        try
                        {
                            Result._type = TALDABEXTypePacket.Response;

                            Splitted = Msg.Substring(1).Split(ResponseSplitter, 2);
                            if (Splitted.Length == 2)
                                Result._Data.Append(Splitted[1].Trim());

                            Result._Query = Splitted[0].Trim();
                            Result._iResponse = Convert.ToInt32(Result._Query);
                        }
                        catch
                        {
                            Result._type = TALDABEXTypePacket.Query;
                            Result._Data.Length = 0;

                            Splitted = Msg.Split(QuerySplitter, 2);
                            if (Splitted.Length == 2)
                                Result._Data.Append(Splitted[1].Trim());

                            Result._Query = Splitted[0].Trim();
                        }
                        break;
                    default:    // Case Query
                        Result._type = TALDABEXTypePacket.Query;

                        Splitted = Msg.Split(QuerySplitter, 2);
                        if (Splitted.Length == 2)
                            Result._Data.Append(Splitted[1].Trim());

                        Result._Query = Splitted[0].Trim();
                        break;
                }
            }
            return Result;
        }

        #endregion

        #region "Public events"
        public class StreamWriteEventArgs
        {
            public readonly TALDABEXPacket Packet;
            public readonly TALDABEXNetStream OutputStream;

            internal StreamWriteEventArgs(TALDABEXPacket Source, TALDABEXNetStream OutputStream)
            {
                Packet = Source;
                this.OutputStream = OutputStream;
            }
        }
        public delegate void StreamWriteEventHandler(StreamWriteEventArgs Args);
        event StreamWriteEventHandler _StreamWriteHandlers = null;
        public event StreamWriteEventHandler StreamWrite
        {
            add
            {
                _StreamWriteHandlers += value;
            }
            remove
            {
                _StreamWriteHandlers -= value;
            }
        }

        #endregion



    }
}
