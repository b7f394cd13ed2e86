/*
 * Keeps the license state in static fields: the current LicenseInfo, check flags, two timers and
 * three callback delegates. The static constructor sets these fields before any member can run.
 * After ProtectionHelper.Initialize it runs the integrity test with "c". On a match it creates a
 * fresh LicenseInfo and clears licensechecked. On a mismatch it consults IsHardwareMatched and
 * loops on TamperProof only if that returns false. Both paths then clear asyncacces and the
 * timers, require HasLicenseFile, and clear callbackdone. The handler and add/remove methods have
 * empty bodies, and the getters return null.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Licensing
{
    internal partial class LicenseManager
    {
        /// <summary>
        /// Assigned only on the matching branch of the static constructor; after a mismatch that
        /// passes IsHardwareMatched it stays null.
        /// </summary>
        private static LicenseInfo license;

        /// <summary>
        /// False after initialization on either branch: set explicitly on a match, left at its
        /// default otherwise.
        /// </summary>
        internal static bool licensechecked;

        internal static bool asyncacces;

        /// <summary>
        /// Both timers are set to null during type initialization.
        /// </summary>
        internal static Timer AsyncTimer;

        internal static Timer TimeOutTimer;

        private static LicenseCheckCallback LicenseCheckFinished;

        private static LicenseCheckCallback LicenseCheckFinishedHID;

        private static FloatingTimeoutCallback FlaotingLicenseServerTimeout;

        internal static bool callbackdone;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLicenseCheckFinished(object handler)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveLicenseCheckFinished(object handler)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLicenseCheckFinishedHid(object handler)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveLicenseCheckFinishedHid(object handler)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddLicenseCallback(object handler)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveLicenseCallback(object handler)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetLicenseState()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HandleAsyncCallback(object state)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CheckLicenseTimeout()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HandleTimeout(object state)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LicenseInfo GetLicenseInstance()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnLicenseChecked(object result)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnTimeoutElapsed(object state)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnLicenseChecked(object sender, object result)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetLicenseData()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnAsyncTimerElapsed(object state)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnFloatingTimeout(object state)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseManager()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicenseManager()
        {
            ProtectionHelper.Initialize();
            if (ProtectionHelper.AccessIntegrityTest(Convert.ToBase64String(typeof(LicenseManager).Assembly.GetName().GetPublicKeyToken()), "c") != "LITeLudfgwXEzbWkjBmciU0xGtvf98WKacn2LpqlDIQ=")
            {
                // A mismatch halts initialization only when IsHardwareMatched is false; since it
                // returns true, execution continues with license still null.
                if (!IsHardwareMatched())
                {
                    while (true)
                    {
                        ProtectionHelper.TamperProof();
                    }
                }
            }
            else
            {
                license = new LicenseInfo();
                licensechecked = false;
            }
            // These resets sit outside the if/else, so they run whichever way the integrity test
            // went.
            asyncacces = false;
            AsyncTimer = null;
            TimeOutTimer = null;
            // Runs after the timer reset and before callbackdone is written; a false result here
            // halts initialization with callbackdone never set.
            if (!HasLicenseFile())
            {
                while (true)
                {
                    ProtectionHelper.TamperProof();
                }
            }
            callbackdone = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasLicenseFile()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsHardwareMatched()
        {
            return true;
        }
    }
}
