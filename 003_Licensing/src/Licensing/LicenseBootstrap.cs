/*
 * Static bootstrap whose constructor calls ProtectionHelper.Initialize and then tests the
 * assembly's Base64 public key token with "b". It calls TamperProof forever if the result differs
 * from the expected string. Its accessors return fixed values: a null license, the default status
 * and true for both checks.
 */
using System;
using System.Runtime.CompilerServices;

namespace Licensing
{
    internal static class LicenseBootstrap
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LicenseInfo GetCurrentLicense()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LicenseStatus GetLicenseStatus()
        {
            // default(LicenseStatus) is 0, the value of NotChecked.
            return default(LicenseStatus);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicenseBootstrap()
        {
            ProtectionHelper.Initialize();
            if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(LicenseBootstrap).Assembly.GetName().GetPublicKeyToken()), "b") != "EiC2a5vRLVSfq2wpeIdAgOWdpWHixmZovdky1wozBmA=")
            {
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNotTampered()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNotRevoked()
        {
            return true;
        }
    }
}
