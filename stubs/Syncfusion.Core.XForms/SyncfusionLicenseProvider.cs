// Stand-in for Syncfusion.Licensing (Syncfusion.Core.XForms): no key is valid, so every
// process runs as a trial and the first Syncfusion control built prints the trial notice once.
using System;
using System.Threading;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        private static int noticeShown;
        private static bool registrationAttempted;

        public static void RegisterLicense(string licenseKey)
        {
            // There is no valid key: the attempt is recorded and the licence stays a trial.
            registrationAttempted = true;
        }

        // Called by the constructor of every Syncfusion control.
        public static void ValidateLicense()
        {
            if (Interlocked.Exchange(ref noticeShown, 1) == 0)
            {
                Console.WriteLine("licence: Syncfusion trial notice: this application was built using a trial version of Syncfusion Essential Studio. Please include a valid license to permanently remove this license validation message.");
            }
        }
    }
}
