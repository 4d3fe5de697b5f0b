// Stand-in for Mono.Android (Xamarin.Android): Java.Security.MessageDigest on System.Security.Cryptography.
using System.IO;
using System.Security.Cryptography;

namespace Java.Security
{
    public class MessageDigest : Java.Lang.Object
    {
        readonly string algorithm;
        readonly MemoryStream data = new MemoryStream();

        MessageDigest(string algorithm)
        {
            this.algorithm = algorithm;
        }

        public static MessageDigest GetInstance(string algorithm)
        {
            switch ((algorithm ?? "").ToUpperInvariant())
            {
                case "MD5":
                case "SHA-1":
                case "SHA1":
                case "SHA-256":
                case "SHA256":
                    return new MessageDigest(algorithm.ToUpperInvariant());
            }
            throw new NoSuchAlgorithmException(algorithm + " MessageDigest not available");
        }

        public void Reset()
        {
            data.SetLength(0);
        }

        public void Update(byte[] input)
        {
            data.Write(input, 0, input.Length);
        }

        public byte[] Digest(byte[] input)
        {
            Update(input);
            return Digest();
        }

        public byte[] Digest()
        {
            byte[] bytes = data.ToArray();
            Reset();
            switch (algorithm)
            {
                case "MD5":
                    return MD5.HashData(bytes);
                case "SHA-256":
                case "SHA256":
                    return SHA256.HashData(bytes);
                default:
                    return SHA1.HashData(bytes);
            }
        }
    }
}
