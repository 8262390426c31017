namespace NetworkLayer.Utilitaires
{
    #region TALDABEXAuthChallengeResponse
    /// <summary>
    /// Manage encode/decode process for the TALDABEX Challenge/Response protocol
    /// </summary>
    public class TALDABEXAuthChallengeResponse
    {
        /// <summary>
        /// Get a response from a password and a defi (challenge)
        /// </summary>
        /// <param name="password">Password</param>
        /// <param name="defi">Challenge</param>
        /// <returns>Response if successfull, empty if not</returns>
        public static string GetResponse(string password, string defi)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes(password);
            byte[] data = System.Text.Encoding.ASCII.GetBytes(defi);
            var sha1 = new System.Security.Cryptography.HMACSHA1(key);

            // compute the hash that is used as the password by the client
            var cs = new System.Security.Cryptography.CryptoStream(System.IO.Stream.Null, sha1, System.Security.Cryptography.CryptoStreamMode.Write);
            cs.Write(data, 0, data.Length);
            cs.Close();
            byte[] hash = sha1.Hash;
            return System.Convert.ToBase64String(hash);
        }

        public static void GenerateChallenge(System.Security.Cryptography.RSACryptoServiceProvider PublicKey, out string Challenge, out string Response)
        {
            byte[] bytesDefi = new byte[PublicKey.KeySize / 12];
            var rand = new System.Security.Cryptography.RNGCryptoServiceProvider();
            rand.GetBytes(bytesDefi);
            Challenge = System.Convert.ToBase64String(PublicKey.Encrypt(bytesDefi, false));
            Response = System.Convert.ToBase64String(bytesDefi);
        }

        public static string ResolveChallenge(System.Security.Cryptography.RSACryptoServiceProvider PrivateKey, string Challenge)
        {
            byte[] bytesDefi = PrivateKey.Decrypt(System.Convert.FromBase64String(Challenge), false);
            return System.Convert.ToBase64String(bytesDefi);
        }
    }
    #endregion
}
