/*
 * Declares factories that produce a value, optionally given constructor arguments through
 * Initialize.
 */
namespace powerJobs.Common {
	public interface IFactoryParameterized<out T> : IFactory<T> {
		void Initialize(params object[] constructorParams);
	}
	public interface IFactory<out T> {
		T Get();
	}
}
