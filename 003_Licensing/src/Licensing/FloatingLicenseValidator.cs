/*
 * Guards first use of the validator with its static constructor. It initializes ProtectionHelper
 * and checks CanCheckFloatingLicense. It then runs AccessIntegrityTest on the Base64 form of the
 * assembly's public key token, with "f", and compares the result to a fixed string. If the check
 * is false or the strings differ, it calls TamperProof forever, so the first access to the type
 * never returns. On a match it sets dcode to an empty string. The query methods return fixed
 * values: true for every check and null for both ReadLicenseKey overloads.
 */
using System;
using System.Runtime.CompilerServices;

namespace Licensing
{
    internal class FloatingLicenseValidator
    {
        /// <summary>
        /// Null until the static constructor passes both checks, after which it is an empty string.
        /// </summary>
        internal static string dcode;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsServerReachable()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLicenseActive()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadLicenseKey()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadLicenseKey(bool first, bool second, bool third, bool fourth, bool fifth, bool sixth)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ValidateLicense(object license)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FloatingLicenseValidator()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FloatingLicenseValidator()
        {
            ProtectionHelper.Initialize();
            if (CanCheckFloatingLicense())
            {
                // The token bytes are Base64-encoded before the test, and the result must equal
                // this exact string for initialization to finish.
                if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(FloatingLicenseValidator).Assembly.GetName().GetPublicKeyToken()), "f") != "U0g1bYqqekadAIgL0uNKcn3mp4oicjphdE4584nxa+c=")
                {
                    while (true)
                    {
                        ProtectionHelper.TamperProof();
                    }
                }
                else
                {
                    dcode = "";
                }
            }
            else
            {
                // Reached when CanCheckFloatingLicense is false; like the mismatch branch, this
                // loop has no exit.
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CanCheckFloatingLicense()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CanUseFloatingLicense()
        {
            return true;
        }
    }
}
