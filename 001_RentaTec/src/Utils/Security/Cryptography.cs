using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace RentaTec.Utils.Security
{
    /// <summary>
    /// Diffie-Hellman keys over one fixed group and AES with the 16-byte keys that Transform.Secret makes:
    /// the session key with the server, the user's long-term key from the password, and the key of each
    /// message from the peer's public key and the message password.
    /// </summary>
    public class Cryptography
    {
        public delegate void ProgressChangedEventHandler(int progress);

        public event ProgressChangedEventHandler ProgressChanged;

        // The 1024-bit MODP group of RFC 2409.
        private static readonly BigInteger Prime = BigInteger.Parse(
            "00FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD129024E088A67CC74020BBEA63B139B22514A08798E3404DD" +
            "EF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245E485B576625E7EC6F44C42E9A637ED6B0BFF5CB6F406B7ED" +
            "EE386BFB5A899FA5AE9F24117C4B1FE649286651ECE65381FFFFFFFFFFFFFFFF", NumberStyles.HexNumber);

        private static readonly BigInteger Generator = 2;

        // The info file is read before the message key is known, so its fields have a key of their own.
        private static readonly byte[] InfoKey = Transform.Secret("encrypt.plist");

        private static readonly byte[] Marker = Encoding.ASCII.GetBytes("SEND");

        private readonly BigInteger _private;
        private BigInteger _secret;
        private string _publicKeyServer;

        public Cryptography()
        {
            _private = Transform.Private(Guid.NewGuid().ToString());
            PublicKey = BigInteger.ModPow(Generator, _private, Prime).ToString();
        }

        public string PublicKey { get; private set; }

        public string PublicKeyServer
        {
            get { return _publicKeyServer; }
            set
            {
                _publicKeyServer = value;
                _secret = BigInteger.ModPow(BigInteger.Parse(value), _private, Prime);
            }
        }

        /// <summary>
        /// "0" until a session is started.
        /// </summary>
        public string Secret
        {
            get { return _secret.ToString(); }
        }

        public string UserPassword { get; set; }

        public string PublicKeyRegistration
        {
            get { return BigInteger.ModPow(Generator, Transform.Private(UserPassword), Prime).ToString(); }
        }

        public string UserProvidedPassword { get; set; }

        /// <summary>
        /// The peer's public key; an address that is not registered has none, and then the message password alone makes the key.
        /// </summary>
        public string PublicKeyServerFile
        {
            set
            {
                var shared = string.IsNullOrEmpty(value)
                    ? BigInteger.Zero
                    : BigInteger.ModPow(BigInteger.Parse(value), Transform.Private(UserPassword), Prime);
                PasswordFile = Encoding.ASCII.GetString(Transform.Secret(shared + UserProvidedPassword));
            }
        }

        public string PasswordFile { get; private set; }

        public byte[] Encrypt(string plain, byte[] key)
        {
            return Crypt(Encoding.UTF8.GetBytes(plain), key, true);
        }

        public string DecryptToString(byte[] cipher, byte[] key)
        {
            return cipher.Length == 0 ? string.Empty : Encoding.UTF8.GetString(Crypt(cipher, key, false)).TrimEnd('\0');
        }

        public string EncryptText(string text)
        {
            return Encrypt("SEND" + text, Encoding.ASCII.GetBytes(PasswordFile)).ToBase64();
        }

        /// <summary>
        /// Writes the encrypted file, with the marker behind its bytes, into the Send folder under the same name.
        /// </summary>
        public void EncryptFile(string fullPath)
        {
            var data = File.ReadAllBytes(fullPath).Concat(Marker).ToArray();
            File.WriteAllBytes(new FileManager(Path.GetFileName(fullPath), FileManager.BelnevikFolder.Send).FullPath,
                Crypt(data, Encoding.ASCII.GetBytes(PasswordFile), true));
            OnProgressChanged(100);
        }

        /// <summary>
        /// False when the file doesn't end with the marker once decrypted, as with a wrong key.
        /// </summary>
        public bool DecryptFile(string sourcePath, string destPath)
        {
            try
            {
                var data = Crypt(File.ReadAllBytes(sourcePath), Encoding.ASCII.GetBytes(PasswordFile), false);
                var end = data.IndexOfSend();
                if (Encoding.ASCII.GetString(data, end, Marker.Length) != "SEND")
                    return false;

                File.WriteAllBytes(destPath, data.SubArray(0, end));
                OnProgressChanged(100);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string EncryptInfo(string info)
        {
            return Encrypt(info, InfoKey).ToBase64();
        }

        public string DecryptInfo(string info)
        {
            return DecryptToString(info.FromBase64(), InfoKey);
        }

        /// <summary>
        /// AES in CBC mode with zero padding; the random IV leads the cipher text.
        /// </summary>
        private static byte[] Crypt(byte[] data, byte[] key, bool encrypt)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                if (!encrypt)
                    return aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16), PaddingMode.Zeros);

                var iv = RandomNumberGenerator.GetBytes(16);
                return iv.Concat(aes.EncryptCbc(data, iv, PaddingMode.Zeros)).ToArray();
            }
        }

        private void OnProgressChanged(int progress)
        {
            if (ProgressChanged != null)
                ProgressChanged(progress);
        }
    }
}
