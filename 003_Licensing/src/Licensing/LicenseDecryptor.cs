/*
 * Decryptor type behind the same static-constructor guard. After ProtectionHelper.Initialize, the
 * integrity test on the assembly's Base64 public key token with "g" must match a fixed string, or
 * TamperProof runs forever. On a match the shared decrypted buffer becomes an empty array. Every
 * byte-array method returns null and every bool method returns true, whatever argument it gets.
 */
using System;
using System.Runtime.CompilerServices;

namespace Licensing
{
    internal class LicenseDecryptor
    {
        /// <summary>
        /// Null before type initialization; after a passing guard it is a zero-length array, so
        /// reading its Length gives 0.
        /// </summary>
        internal static byte[] decrypted;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDecryptionEnabled(object value)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] DecryptLicense(object data)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] DecryptPayload(object data)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ReadEncryptedFile(object path)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetEncryptedKey()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte[] GetLicenseBytes()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseDecryptor()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicenseDecryptor()
        {
            ProtectionHelper.Initialize();
            // Only an exact string match reaches the else branch; any other result keeps this
            // thread inside the loop.
            if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(LicenseDecryptor).Assembly.GetName().GetPublicKeyToken()), "g") != "Z72Rc36L8Vo5M6QogtOFEFSQp0H7HUZxbgkZsByn6jg=")
            {
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
            else
            {
                decrypted = new byte[0];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsKeyAvailable()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDataValid()
        {
            return true;
        }
    }
}
