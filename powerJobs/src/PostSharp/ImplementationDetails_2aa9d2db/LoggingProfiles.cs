/*
 * Loads three logging profiles from an embedded resource the first time the class is used, and
 * registers each one under its name for this assembly.
 */
namespace PostSharp.ImplementationDetails_2aa9d2db
{
  using System.Reflection;
  using PostSharp;
  using PostSharp.Aspects;
  using PostSharp.Serialization;

  internal static class LoggingProfiles
  {
    public static readonly global::PostSharp.Patterns.Diagnostics.LoggingProfile Default;
    public static readonly global::PostSharp.Patterns.Diagnostics.LoggingProfile Exceptions;
    public static readonly global::PostSharp.Patterns.Diagnostics.LoggingProfile Audit;

    static LoggingProfiles()
    {
      // The entries are taken by position, so the resource must hold at least three profiles, in
      // the order Default, Exceptions, Audit.
      global::PostSharp.Patterns.Diagnostics.LoggingProfile[] profiles = (global::PostSharp.Patterns.Diagnostics.LoggingProfile[]) new PortableFormatter().Deserialize(typeof(LoggingProfiles).Assembly.GetManifestResourceStream("PostSharp.ImplementationDetails_2aa9d2db.LoggingProfiles"));

      Default = profiles[0];
      PostSharp.Patterns.Diagnostics.LoggingServices.Profiles.RegisterProfile("Default", typeof(LoggingProfiles).Assembly, LoggingProfiles.Default);
      Exceptions = profiles[1];
      PostSharp.Patterns.Diagnostics.LoggingServices.Profiles.RegisterProfile("Exceptions", typeof(LoggingProfiles).Assembly, LoggingProfiles.Exceptions);
      Audit = profiles[2];
      PostSharp.Patterns.Diagnostics.LoggingServices.Profiles.RegisterProfile("Audit", typeof(LoggingProfiles).Assembly, LoggingProfiles.Audit);
    }

    /// <summary>
    /// Calling this empty method is enough to run the static constructor, which loads and registers
    /// the profiles.
    /// </summary>
    internal static void Initialize()
    {
      // Intentionally empty.
    }
  }
}
