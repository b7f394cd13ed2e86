using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

/// <summary>
/// Helper the static constructors of the licence types call before anything else. It lives in the
/// global namespace because ResourceCache has no namespace and no using directive.
/// </summary>
internal static class ProtectionHelper
{
    private static int initialized;

    /// <summary>
    /// Runs first in every protected static constructor. Idempotent, and it touches no other type,
    /// so it cannot start a static-constructor cycle.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Initialize()
    {
        Interlocked.CompareExchange(ref initialized, 1, 0);
    }

    /// <summary>
    /// Base64 of the SHA-256 digest of token + tag (UTF-8). The token is "" for an unsigned
    /// assembly.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string AccessIntegrityTest(string base64PublicKeyToken, string tag)
    {
        using (SHA256 sha = SHA256.Create())
        {
            byte[] digest = sha.ComputeHash(Encoding.UTF8.GetBytes((base64PublicKeyToken ?? "") + (tag ?? "")));
            return Convert.ToBase64String(digest);
        }
    }

    /// <summary>
    /// Called inside while (true) on a failed test. It blocks for a second and returns, so the
    /// caller hangs without using a core; it never throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void TamperProof()
    {
        Thread.Sleep(1000);
    }
}
