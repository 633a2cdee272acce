// Stand-in for the licensing contracts of the weltaZo.Utils library (not served): only the members
// that powerJobs.Common names. It checks no licence; the licence data comes from whoever implements it.
namespace weltaZo.Utils {
	/// <summary>
	/// Holds the licence of the product; the environment carries it for jobs.
	/// </summary>
	public interface ILicenseManager {
	}

	/// <summary>
	/// A licence and its latest activation.
	/// </summary>
	public interface ILicense {
		IActivation LastActivation { get; }
	}

	/// <summary>
	/// The product that an activation was made for.
	/// </summary>
	public interface IActivation {
		string ProductName { get; }
		string ProductVersion { get; }
	}
}
