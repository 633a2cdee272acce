/*
 * Wraps another IVaultExplorer and keeps each of its two lookups in its own field, so that the
 * inner explorer answers each question at most once while its answers are non-null. A null answer
 * is never stored, so the next call asks the inner explorer again. Exceptions from the inner
 * explorer are logged as fatal and rethrown, and they leave the cache unset. The fields are
 * internal, so code in the same assembly can preset or clear them.
 */
using System;
using System.Globalization;

namespace powerJobs.Common.Vault
{
    public class CachingVaultExplorer : IVaultExplorer
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(CachingVaultExplorer));

        /// <summary>
        /// Not checked for null; a null here only shows up at the first call that misses the cache,
        /// as an exception that is logged and rethrown.
        /// </summary>
        private readonly IVaultExplorer _vaultExplorer;

        /// <summary>
        /// Stays null until GetExecutable gets a non-null answer; after a null answer the next call
        /// asks the inner explorer again.
        /// </summary>
        internal IFileInfo CachedExecutable;
        internal IDirectoryInfo CachedDirectoryInfo;

        public CachingVaultExplorer(IVaultExplorer vaultExplorer)
        {
            try
            {
                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, ".ctor(vaultExplorer: {0})", vaultExplorer);

                _vaultExplorer = vaultExplorer;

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

        public IFileInfo GetExecutable()
        {
            try
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("GetExecutable()");

                // The assignment inside ?? stores the inner answer and also yields it, so the
                // first call and later calls return the same instance.
                var result = CachedExecutable ?? (CachedExecutable = _vaultExplorer.GetExecutable());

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

        public IDirectoryInfo GetInstallDirectory()
        {
            try
            {
                if (Log.IsDebugEnabled)
                    Log.Debug("GetInstallDirectory()");

                // This cache is separate from CachedExecutable, so the first call here asks the
                // inner explorer again even when the executable is already cached.
                var result = CachedDirectoryInfo ?? (CachedDirectoryInfo = _vaultExplorer.GetInstallDirectory());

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
    }
}
