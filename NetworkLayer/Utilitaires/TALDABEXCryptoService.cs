/*
 * Encrypts and decrypts byte arrays with symmetric ciphers. An instance wraps a provider passed in
 * by code in this assembly and decrypts with whatever key and IV that provider holds at call time.
 * The static DES helpers build their own provider from the key and IV passed to them.
 */
namespace NetworkLayer.Utilitaires
{
    #region TALDABEXCryptoService

    /// <summary>
    /// Enable encrypting and decrypting datas
    /// </summary>
    public class TALDABEXCryptoService
    {
        /// <summary>
        /// Set once by the internal constructor; its key, IV, mode and padding decide every Decrypt
        /// result.
        /// </summary>
        private readonly System.Security.Cryptography.SymmetricAlgorithm _Provider = null;
        internal TALDABEXCryptoService(System.Security.Cryptography.SymmetricAlgorithm Provider)
        {
            _Provider = Provider;
        }

        System.Security.Cryptography.ICryptoTransform _encryptor_obj;
        System.Security.Cryptography.ICryptoTransform _decryptor_obj;

        /// <summary>
        /// Creates a new encryptor and decryptor from the provider's current settings, so a key or
        /// IV changed between calls is picked up and no transform state carries over.
        /// </summary>
        private void _Reuse()
        {
            _encryptor_obj = _Provider.CreateEncryptor();

            _decryptor_obj = _Provider.CreateDecryptor();
        }

        public static byte[] DESEncrypt(byte[] Key, byte[] IV, byte[] Data)
        {
            var provider = new System.Security.Cryptography.DESCryptoServiceProvider();
            provider.Key = Key;
            provider.IV = IV;
            // Closing the CryptoStream flushes the final padded block into ms; ToArray is read
            // after that, so the output is complete.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            using (var cs = new System.Security.Cryptography.CryptoStream(ms, provider.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
            {
                cs.Write(Data, 0, Data.Length);
                cs.Close();
                return ms.ToArray();
            }
        }

        public static byte[] DESEncrypt(byte[] Key, byte[] IV, string Data)
        {
            // The text is turned into bytes with Encoding.Default, which DESDecryptToString also
            // uses to get the text back.
            return DESEncrypt(Key, IV, System.Text.Encoding.Default.GetBytes(Data));
        }

        public static byte[] DESDecrypt(byte[] Key, byte[] IV, byte[] Data)
        {
            var provider = new System.Security.Cryptography.DESCryptoServiceProvider();
            provider.Key = Key;
            provider.IV = IV;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            using (var cs = new System.Security.Cryptography.CryptoStream(ms, provider.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
            {
                cs.Write(Data, 0, Data.Length);
                cs.Close();
                return ms.ToArray();
            }
        }

        public static string DESDecryptToString(byte[] Key, byte[] IV, byte[] Data)
        {
            return System.Text.Encoding.Default.GetString(DESDecrypt(Key, IV, Data));
        }

        /// <summary>
        /// Decrypt datas given
        /// </summary>
        /// <param name="sourceBytes">datas to decrypt</param>
        /// <returns>decrypted datas</returns>
        public byte[] Decrypt(byte[] sourceBytes)
        {
            _Reuse();
            // The whole input is processed in one final-block call, so it must be a complete
            // ciphertext including its padding.
            return _decryptor_obj.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
        }

        public string StrDecrypt(byte[] sourceBytes)
        {
            // Decrypted bytes are read as UTF-8, unlike the DES string helpers.
            return System.Text.Encoding.UTF8.GetString(Decrypt(sourceBytes));
        }
    }

    #endregion
}
