/*
 * Holds the settings negotiated for one network link: protocol version and option flags, a
 * compression level, the kind of network path and the symmetric cipher used on the link.
 * SetCryptingMethod is the single place where a cipher provider is built from a key and stored;
 * GenerateKey only produces a random key and then delegates to it. The stored method and provider
 * are always replaced together, and any failure leaves the object with no cipher. ToString
 * summarises these settings as a short text.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using TemplateObjet;
using LoadResources;

namespace NetworkLayer.Comm
{
    #region TALDABEXCapabilities
    public sealed class TALDABEXCapabilities
    {
        /// <summary>
        /// Flag values for optional packet features; NP switches on the two-hex-digit packet
        /// sequence number that the receiving side checks.
        /// </summary>
        [Flags]
        public enum PacketOptions
        {
            None = 0,
            NP = 1
        }
        
        /// <summary>
        /// Compression setting; ToString only reports it when it is above 100.
        /// </summary>
        public int SupportZipping = 0;
        public int ProtocolVersion = 1;
        public PacketOptions ProtocolFlags = PacketOptions.None;
        public TALDABEXTypeNetPath TypeNetwork = TALDABEXTypeNetPath.LoopBack;
        public bool IsNetworkSure = false;
        public const string _DESIV = "Rensaren.";
        public const string _AESIV = "RensarenIsTheBestOfTheWorld.YesSir,IamSure!";
        private TALDABEXCryptingMethod _CryptMethod = TALDABEXCryptingMethod.None;
        internal SymmetricAlgorithm _CryptProvider = null;

        public TALDABEXCapabilities()
        {
        }

        /// <summary>
        /// True only when the path type is WAN; LoopBack and every other path type count as inside
        /// the LAN.
        /// </summary>
        public bool IsOutsideLAN
        {
            get
            {
                if (TypeNetwork == TALDABEXTypeNetPath.WAN) return true;
                else return false;
            }
        }

        /// <summary>
        /// Renvoi l'algorithme de cryptage qui a été appliqué pour ce lien réseau
        /// </summary>
        public TALDABEXCryptingMethod CryptingMethod
        {
            get { return _CryptMethod; }
        }

        /// <summary>
        /// Renvoi le fournisseur d'algorithme de cryptage en cours d'application
        /// </summary>
        public SymmetricAlgorithm CryptProvider
        {
            get { return _CryptProvider; }
        }


        /// <summary>
        /// Défini si l'on souhaite appliquer un cryptage sur la liaison réseau (avec modification de la clé)
        /// </summary>
        /// <param name="Method"></param>
        public void SetCryptingMethod(TALDABEXCryptingMethod Method, byte[] Key)
        {
            // Builds the new provider in a local variable first, so the current method and
            // provider stay unchanged until the key and IV have been set without error.
            try
            {
                SymmetricAlgorithm Prov;

                switch (Method)
                {
                    // With None the key is never read, so a null key is accepted here.
                    case TALDABEXCryptingMethod.None: Prov = null; break;
                    case TALDABEXCryptingMethod.DES:
                        Prov = new DESCryptoServiceProvider();
                        // Key.Length * 8 converts bytes to bits, so a 16-byte key is checked as
                        // 128 bits. A null key throws here, and the catch below resets the state.
                        if (!Prov.ValidKeySize(Key.Length * 8)) throw new CryptographicException(LoadPack.Translate("La clé DES spécifiée n'a pas une longueur compatible avec le système de cryptage local"));
                        Prov.Key = Key;
                        // The IV must be exactly one block long: a DES block is 64 bits, so the IV
                        // is the ASCII bytes of the first 8 characters of _DESIV.
                        Prov.IV = System.Text.Encoding.ASCII.GetBytes(_DESIV.Substring(0, Prov.BlockSize / 8));
                        break;
                    case TALDABEXCryptingMethod.DES3:
                        Prov = new TripleDESCryptoServiceProvider();
                        if (!Prov.ValidKeySize(Key.Length * 8)) throw new CryptographicException(LoadPack.Translate("La clé 3DES spécifiée n'a pas une longueur compatible avec le système de cryptage local"));
                        Prov.Key = Key;
                        // Triple DES also uses 64-bit blocks, so it takes the same 8-character IV
                        // as DES.
                        Prov.IV = System.Text.Encoding.ASCII.GetBytes(_DESIV.Substring(0, Prov.BlockSize / 8));
                        break;
                    case TALDABEXCryptingMethod.AES:
                        Prov = Rijndael.Create();
                        if (!Prov.ValidKeySize(Key.Length * 8)) throw new CryptographicException(LoadPack.Translate("La clé AES spécifiée n'a pas une longueur compatible avec le système de cryptage local"));
                        Prov.Key = Key;
                        // The Rijndael provider's default block is 128 bits, so the first 16 ASCII
                        // bytes of _AESIV are copied into a buffer sized to the block.
                        byte[] IV = new byte[Prov.BlockSize / 8];
                        Array.Copy(Encoding.ASCII.GetBytes(_AESIV), IV, IV.Length);
                        Prov.IV = IV;
                        break;
                    default: throw new NotSupportedException();
                }

                _CryptMethod = Method;
                _CryptProvider = Prov;
            }
            catch
            {
                // On any failure the link falls back to no encryption, and the exception is
                // rethrown to the caller.
                _CryptProvider = null;
                _CryptMethod = TALDABEXCryptingMethod.None;
                throw;
            }

        }

        /// <summary>
        /// Défini si l'on souhaite appliquer un cryptage sur la liaison réseau avec une nouvelle clé
        /// </summary>
        /// <param name="Method"></param>
        public void GenerateKey(TALDABEXCryptingMethod Method)
        {
            // Creates a temporary provider of the requested kind only to obtain a random key of
            // its default size; the provider actually stored is built again by SetCryptingMethod.
            SymmetricAlgorithm Prov;
            switch (Method)
            {
                case TALDABEXCryptingMethod.None: Prov = null; break;
                case TALDABEXCryptingMethod.DES: Prov = new DESCryptoServiceProvider(); break;
                case TALDABEXCryptingMethod.DES3: Prov = new TripleDESCryptoServiceProvider(); break;
                case TALDABEXCryptingMethod.AES: Prov = Rijndael.Create(); break;
                default: throw new NotSupportedException();
            }

            if (Prov != null)
            {
                Prov.GenerateKey();
                SetCryptingMethod(Method, Prov.Key);
                // Clears the temporary generator once SetCryptingMethod has taken its key.
                Prov.Clear();
            }
            else SetCryptingMethod(TALDABEXCryptingMethod.None, null);
        }


        /// <summary>
        /// With version 1, no cipher, SupportZipping 0 and no flags the result is "protocol1,
        /// opt='None'"; with NP set and SupportZipping 200 the middle part becomes "zip(200), " and
        /// the end becomes "opt='NP'".
        /// </summary>
        public override string ToString()
        {
            StringBuilder Out = new StringBuilder();

            Out.Append("protocol");
            Out.Append(ProtocolVersion);
            Out.Append(", ");

            if (_CryptMethod != TALDABEXCryptingMethod.None)
            {
                Out.Append(EnumDescription.ReturnDescription(_CryptMethod));
                Out.Append(", ");
            }

            if (SupportZipping > 100)
            {
                Out.Append("zip(");
                Out.Append(SupportZipping);
                Out.Append("), ");
            }

            Out.Append("opt='");
            Out.Append(Enum.Format(typeof(PacketOptions), ProtocolFlags, "G"));
            Out.Append("'");

            return Out.ToString();
        }
    }
    #endregion
}
