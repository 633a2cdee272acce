// Stand-in for PostSharp (its weaver is not served): the attribute types that the parts carry and
// the logging backend holder that they set. Nothing is woven, so the attributes only mark code.
using System;
using log4net;

namespace PostSharp.Aspects {
	/// <summary>
	/// Marks a method that the weaver would call when the module loads; callers run it themselves.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ModuleInitializerAttribute : Attribute {
		public ModuleInitializerAttribute(int order) {
		}
	}
}

namespace PostSharp.Patterns.Diagnostics {
	/// <summary>
	/// Marks code for method-level logging; AttributeExclude turns it off for the marked code.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class LogAttribute : Attribute {
		public bool AttributeExclude { get; set; }
	}

	/// <summary>
	/// The type whose code writes a log record.
	/// </summary>
	public class LoggingTypeSource {
		public LoggingTypeSource(Type sourceType) {
			SourceType = sourceType;
		}

		public Type SourceType { get; }
	}

	public abstract class LoggingBackend {
	}

	/// <summary>
	/// Holds the backend that logged code writes through.
	/// </summary>
	public static class LoggingServices {
		public static LoggingBackend DefaultBackend { get; set; }
	}
}

namespace PostSharp.Patterns.Diagnostics.Backends.Log4Net {
	public class Log4NetLoggingBackendOptions {
		public bool IncludeExceptionDetails { get; set; }

		/// <summary>
		/// Gives the log4net logger for the type that writes a record.
		/// </summary>
		public Func<LoggingTypeSource, ILog> GetLogger { get; set; }
	}

	public class Log4NetBackend : LoggingBackend {
		public Log4NetLoggingBackendOptions Options { get; } = new Log4NetLoggingBackendOptions();
	}
}
