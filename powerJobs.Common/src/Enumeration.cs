/*
 * Combines an accumulated enum value with another value through an Add extension on Enum.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace powerJobs.Common {
	[ExcludeFromCodeCoverage]
	public static partial class Enumeration {
		private static T CumulateEnumFlags<T>(T current, T value) where T : struct => (current as Enum).Add(value);
	}
}
