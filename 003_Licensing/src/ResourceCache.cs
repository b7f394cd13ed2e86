/*
 * Holds a string-to-int KeyIndex and four private explicit-layout structs. Each struct has its own
 * static constructor that repeats the guard: ProtectionHelper.Initialize, then the integrity test
 * on the Base64 public key token of ResourceCache's assembly, with a different letter per struct.
 * A mismatch with the expected string loops on TamperProof. Each guard runs on first access to
 * that struct's static members, not when ResourceCache itself initializes. The structs' query
 * methods return constants: true for the positive checks and false for the negative ones.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal class ResourceCache
{
    /// <summary>
    /// Left null by the static constructor, which only calls Initialize.
    /// </summary>
    internal static Dictionary<string, int> KeyIndex;

    /// <summary>
    /// Explicit layout with no fields: Size reserves 256 bytes per instance and Pack = 1 adds no
    /// padding. Its guard uses "i".
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 256, Pack = 1)]
    private struct KeyBlock
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static KeyBlock()
        {
            ProtectionHelper.Initialize();
            if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(ResourceCache).Assembly.GetName().GetPublicKeyToken()), "i") != "C1Q9kt5DszvTWObnAC0J21xhpqEb5EirY0WbHOsiTmU=")
            {
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
        }

        internal static bool IsAvailable()
        {
            return true;
        }

        internal static bool IsBlocked()
        {
            return false;
        }
    }

    /// <summary>
    /// Reserves 32 bytes per instance; its guard uses "j".
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 32, Pack = 1)]
    private struct SignatureBlock
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static SignatureBlock()
        {
            ProtectionHelper.Initialize();
            if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(ResourceCache).Assembly.GetName().GetPublicKeyToken()), "j") != "PGYeegq0qEA1sX7ay02rscCHAlbVNYtgC6N8ZKcuhDY=")
            {
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
        }

        internal static bool IsSigned()
        {
            return true;
        }

        internal static bool IsTampered()
        {
            return false;
        }
    }

    /// <summary>
    /// Reserves 16 bytes per instance; its guard uses "k".
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16, Pack = 1)]
    private struct HashBlock
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static HashBlock()
        {
            ProtectionHelper.Initialize();
            if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(ResourceCache).Assembly.GetName().GetPublicKeyToken()), "k") != "jNpN3HNC+yswt/7NbdcSJTEbE0osiHUYBBI+9EAjStQ=")
            {
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
        }

        internal static bool IsPresent()
        {
            return true;
        }

        internal static bool IsMissing()
        {
            return false;
        }
    }

    /// <summary>
    /// Reserves 18 bytes per instance; with Pack = 1 the size is not rounded up. Its guard uses
    /// "l".
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 18, Pack = 1)]
    private struct TokenBlock
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static TokenBlock()
        {
            ProtectionHelper.Initialize();
            if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(ResourceCache).Assembly.GetName().GetPublicKeyToken()), "l") != "XJzLsdEDBbdd+U/j1SW8GSte0GE9oJ6xqb2KC3TgS1A=")
            {
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
        }

        internal static bool IsVerified()
        {
            return true;
        }

        internal static bool IsCorrupted()
        {
            return false;
        }
    }

    /// <summary>
    /// Only initializes ProtectionHelper; none of the four struct guards runs from here.
    /// </summary>
    static ResourceCache()
    {
        ProtectionHelper.Initialize();
    }
}
