using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Pelsara.LaneRacers.PlayerSaveData.Encryption
{
    // AES (Advanced Encryption Standard) is a symmetric crypting block cypher, that is used all around the world in variable key lenghts 
    // (128, 192, and 256 bits). Pay attention that higher length keys are more secure and also demand more proccessing power to encrypt / decrypt.
    public class AESDataEncryptor : IDataEncryptor
    {

        /// <summary>
        /// The salt is fixed, so the same passphrase always derives the same key; encrypting and
        /// decrypting depend on this to agree.
        /// </summary>
        private byte[] salt = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

        // This constant is used to determine the keysize of the encryption algorithm in bits.
        // We divide this by 8 within the code below to get the equivalent number of bytes.
        private const int keysize = 256;
        /// <summary>
        /// The same vector is used for every message, so equal plaintexts encrypt to equal output.
        /// </summary>
        private const string initVector = "5m89qjk6c6o9gvtb"; // must be 16 bytes

        // The passphrase is the secret passphrase from which a pseudo-random password will be derived. 
        // The derived password will be used to encrypt the data. 
        // The passphrase can be any string. 
        private string passPhrase;

        public AESDataEncryptor(string passPhrase)
        {
            this.passPhrase = passPhrase;
        }


        /// <summary>
        /// Output is Base64 so the cipher bytes can be stored as a string.
        /// </summary>
        public string EncryptString(string unEncryptedData)
        {
            byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
            byte[] unEncryptedDataBytes = Encoding.UTF8.GetBytes(unEncryptedData);
            Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passPhrase, salt);
            // 256 / 8 = 32 bytes, which selects AES-256.
            byte[] keyBytes = password.GetBytes(keysize / 8);
            RijndaelManaged symmetricKey = new RijndaelManaged();

            symmetricKey.Mode = CipherMode.CBC;

            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            byte[] encryptedData;
            using (MemoryStream memoryStream = new MemoryStream())
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(unEncryptedDataBytes, 0, unEncryptedDataBytes.Length);
                // Flushing writes the last padded block; without it the tail of the data would be
                // missing from the output.
                cryptoStream.FlushFinalBlock();
                encryptedData = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
            }
            return Convert.ToBase64String(encryptedData);
        }


        /// <summary>
        /// Throws if the input is not valid Base64 or was encrypted with a different passphrase.
        /// </summary>
        public string DecryptString(string encryptedData)  // encryptedData must be convertible to basestring
        {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] encryptedDataBytes = Convert.FromBase64String(encryptedData);
            Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passPhrase, salt);
            byte[] keyBytes = password.GetBytes(keysize / 8);
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);


            byte[] decryptedData;
            int decryptedDataByteCount;

            using (MemoryStream memoryStream = new MemoryStream(encryptedDataBytes))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            {
                // Plaintext is never longer than the ciphertext, so a buffer of the ciphertext
                // length is enough.
                decryptedData = new byte[encryptedDataBytes.Length];

                // Reads until the stream ends, as one Read may return only part of the text; the
                // returned count bounds the decoded text rather than the buffer length.
                decryptedDataByteCount = cryptoStream.ReadAtLeast(decryptedData, decryptedData.Length, false);
                memoryStream.Close();
                cryptoStream.Close();
            }

            return Encoding.UTF8.GetString(decryptedData, 0, decryptedDataByteCount);
        }
    }
}
