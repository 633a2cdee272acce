using weltaZo.Logging;

// ReSharper disable once CheckNamespace
namespace powerJobs.Common
{
    /// <summary>
    /// Contract for adding an assembly resolver and reporting the directory it loads from.
    /// </summary>
    public interface IAssemblyLoader
    {
        void AddResolver();
        string GetDirectory();
    }
}
