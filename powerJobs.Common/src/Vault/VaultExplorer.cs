/*
 * Reads the client's executable path from the local machine registry and wraps it as a file, whose
 * directory becomes the install directory. GetInstallDirectory calls GetExecutable, which calls
 * GetInstallPath. Every public call therefore reads the registry again; CachingVaultExplorer can
 * wrap this class to avoid that. Registry errors inside GetInstallPath are logged and turned into
 * an empty path, so both public methods then return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace powerJobs.Common.Vault
{
    /// <summary>
    /// Looks up the desktop client through the local machine registry and takes the first edition
    /// in AutodeskProducts whose key has an Executable value.
    /// </summary>
    public class VaultExplorer : IVaultExplorer
    {
        /// <summary>
        /// Opened by the registry helper under the local machine root; each entry of
        /// AutodeskProducts names a child key of this key.
        /// </summary>
        private const string Subkey = @"SOFTWARE\Autodesk\PLM";
        /// <summary>
        /// Inside this static initializer, DeclaringType resolves to VaultExplorer, so the logger
        /// is named like the typeof-based loggers in the other classes.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Registry.IRegistryUtils _registryUtils;

        /// <summary>
        /// Order decides the result: the search stops at the first entry that has an Executable
        /// value, so when both are present the first entry wins.
        /// </summary>
        internal readonly IEnumerable<string> AutodeskProducts = new List<string> { "Autodesk Vault Professional 23.0", "Autodesk Vault Workgroup 23.0" };

        public VaultExplorer(Registry.IRegistryUtils registryUtils)
        {
            try
            {
                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, ".ctor(registryUtils: {0})", registryUtils);

                _registryUtils = registryUtils;

                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, ".ctor = {0} ()", new object[] { null });
            }
            catch (Exception exception)
            {
                if (Log.IsFatalEnabled)
                    Log.Fatal(".ctor failed with exception", exception);
                throw;
            }
        }

        public IDirectoryInfo GetInstallDirectory()
        {
            try
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("GetInstallDirectory()");
            
                var executable = GetExecutable();
                // When no path was found, executable is null, so the result is a null directory
                // rather than an exception.
                var result = executable?.Directory;

                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, "GetInstallDirectory = {0} ()", result);

                return result;
            }
            catch (Exception exception)
            {
                if (Log.IsFatalEnabled)
                    Log.Fatal("GetInstallDirectory failed with exception", exception);
                throw;
            }
        }

        public IFileInfo GetExecutable()
        {
            try
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("GetExecutable()");

                var installPath = GetInstallPath();

                // An empty path, which comes from no matching key or from a caught registry error,
                // yields null. A non-empty path is wrapped without checking that the file exists;
                // malformed path text throws, and that exception is logged as fatal and rethrown.
                var result = !string.IsNullOrEmpty(installPath) ? new FileInfo(installPath) : null;

                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, "GetExecutable = {0} ()", result);

                return result;
            }
            catch (Exception exception)
            {
                if (Log.IsFatalEnabled)
                    Log.Fatal("GetExecutable failed with exception", exception);
                throw;
            }
        }

        private string GetInstallPath()
        {
            try
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("GetInstallPath()");

                // Starting with an empty string means that a missing PLM key, or no edition that
                // has a value, returns empty rather than null.
                string result = string.Empty;
                try
                {
                    // If the helper returns null, the edition search is skipped; the using
                    // statement accepts null and otherwise disposes the key after the loop.
                    using (var plmKey = _registryUtils.LocalMachineOpenSubkey(Subkey))
                    {
                        if (plmKey != null)
                        {
                            foreach (var item in AutodeskProducts)
                            {
                                // Each edition key is disposed on continue and on break alike; a
                                // null key is handled by the ?. below.
                                using (var productKey = plmKey.OpenSubKey(item))
                                {
                                    // A product key with no Executable value is skipped like a
                                    // missing one, so the next edition is tried.
                                    var executable = productKey?.GetValue("Executable");
                                    if (executable == null)
                                        continue;
                                    // ToString turns the registry value object into the path text;
                                    // the first value found ends the search.
                                    result = executable.ToString();
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This is logged at error level and not rethrown, so a registry failure looks
                    // to callers the same as a missing install.
                    Log.Error("Error occured when trying to get Vault registry key", ex);
                    result = string.Empty;
                }

                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, "GetInstallPath = {0} ()", result);

                return result;
            }
            catch (Exception exception)
            {
                if (Log.IsFatalEnabled)
                    Log.Fatal("GetInstallPath failed with exception", exception);
                throw;
            }
        }
    }
}
