/*
 * Formats a license's last activation as product name and version joined by " - ", logs the
 * argument and the result at debug level, and logs any failure as fatal before rethrowing it.
 */
using weltaZo.Utils;
using System;
using System.Globalization;

namespace powerJobs.Common
{
    public static class LicenseManagerExtensions
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(LicenseManagerExtensions));

        public static string GetProductInformation(this ILicense license)
        {
            try
            {
                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, "GetProductInformation(license: {0})", license);

                // For ProductName "Suite" and ProductVersion "2" this gives "Suite - 2"; a null
                // license or a null LastActivation throws here and goes to the catch below.
                var result = string.Format("{0} - {1}", license.LastActivation.ProductName, license.LastActivation.ProductVersion);

                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, "GetProductInformation = {0} ()", result);

                return result;
            }
            catch (Exception ex)
            {
                if (Log.IsFatalEnabled)
                    Log.Fatal("GetProductInformation failed with exception", ex);
                throw;
            }
        }
    }
}
