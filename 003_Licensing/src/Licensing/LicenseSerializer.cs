/*
 * Serializer type with the same guarded static constructor. It calls ProtectionHelper.Initialize,
 * then tests the assembly's Base64 public key token with "h" and calls TamperProof forever on any
 * mismatch. SerializeLicense returns null for any license and target, and both readiness checks
 * return true.
 */
using System;
using System.Runtime.CompilerServices;

namespace Licensing
{
    internal class LicenseSerializer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] SerializeLicense(object license, object target)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseSerializer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicenseSerializer()
        {
            ProtectionHelper.Initialize();
            // The expected string must match exactly; any difference keeps the first access to
            // this type from returning.
            if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(LicenseSerializer).Assembly.GetName().GetPublicKeyToken()), "h") != "dY4gsM0qLdYwal7LglGqcOq2T7rYTI1l4a4+wI8Ydj4=")
            {
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSerializerReady()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLicenseStoreOpen()
        {
            return true;
        }
    }
}
