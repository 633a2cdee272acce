using System;

namespace powerJobs.Common {
	public static partial class Enumeration {
		/// <summary>
		/// Combines the flags of value with those of flag, giving the result as the flag's enum type.
		/// </summary>
		public static T Add<T>(this Enum value, T flag) where T : struct => (T)Enum.ToObject(typeof(T), Convert.ToUInt64(value) | Convert.ToUInt64(flag));
	}
}
