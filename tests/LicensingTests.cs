using System;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// L01: the licence types are internal and guarded by a token test in their static
    /// constructors. Without a matching key the first call never returns.
    /// </summary>
    public class LicensingTests
    {
        [Fact]
        public void L01_ProtectedTypeHangs()
        {
            MethodInfo getStatus = typeof(ILicenseService).Assembly
                .GetType("Licensing.LicenseBootstrap", true)
                .GetMethod("GetLicenseStatus", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            Assert.NotNull(getStatus);

            bool returned = false;
            Thread caller = new Thread(() =>
            {
                try { getStatus.Invoke(null, null); returned = true; }
                catch (Exception) { } // ThreadInterruptedException from the interrupt below
            }) { IsBackground = true };
            caller.Start();
            bool ended = caller.Join(3000);

            // Mono cannot abort a thread inside a static constructor, so a hung caller would keep
            // the runner from exiting. Interrupt wakes TamperProof's sleep; the type stays unusable.
            caller.Interrupt();
            caller.Join(5000);
            Assert.False(ended || returned, "LicenseBootstrap.GetLicenseStatus returned: the licence check is not in force");
        }
    }
}
