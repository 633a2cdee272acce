/*
 * Declares registry access to the current-user and local-machine hives, opening keys read-only or
 * writable and creating current-user subkeys.
 */
namespace powerJobs.Common.Registry {
	public interface IRegistryUtils {
		IRegistryKey CurrentUserOpenSubkey(string name);
		IRegistryKey CurrentUserOpenSubkey(string name, bool writable);

		IRegistryKey CurrentUserCreateSubKey(string name);

		IRegistryKey LocalMachineOpenSubkey(string name);
		IRegistryKey LocalMachineOpenSubkey(string name, bool writable);
	}
}
