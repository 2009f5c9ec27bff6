/*
 * Declares a service container contract: types and named instances are registered through calls
 * that return the provider for chaining, then looked up by type and optional name. IService
 * describes one named service, exposing its containers as plain objects and its lifetime manager
 * as a Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace Torravan.Enterprise.Model.ServiceModel
{
	public interface IEnterpriseServiceProvider : IDisposable
	{
		#region Common interface

		string ServiceName { get; }

		IEnterpriseServiceProvider RegisterType(Type from, Type to, String name);

		/// <summary>
		/// A call such as RegisterType(a, b, "x") binds to the String name overload, not this
		/// params form, because C# prefers the exact non-expanded match.
		/// </summary>
		IEnterpriseServiceProvider RegisterType(Type from, Type to, params Object[] list);

		IEnterpriseServiceProvider RegisterType(Type from, Type to, String name, params Object[] list);

		IEnterpriseServiceProvider RegisterType(Type from, Type to);

		IEnterpriseServiceProvider RegisterType<T>();

		IEnterpriseServiceProvider RegisterInstance<TInterface>(string name, TInterface instance);

		T Resolve<T>();

		T Resolve<T>(String name);

		object Resolve(Type t);

		object Resolve(Type t, String name);

		IEnumerable<T> ResolveAll<T>();

		IEnterpriseServiceProvider Evaluate<T>(T data);

		IEnterpriseServiceProvider Evaluate<T>(T data, String name);

		#endregion

		/// <summary>
		/// Returns the internal IoC container.
		/// This restricts the casting to any other IoC library not supported
		/// ie. Microsoft.Practices.EnterpriseLibrary
		/// </summary>
		IEnterpriseServiceProvider Provider { get; }

		bool Load();

		bool Load(String filename);

		bool Load(Assembly asssembly);

		String Filter { get; set; }

		IEnterpriseServiceProvider CreateChildContainer();
	}


	public interface IService : IDisposable
	{

		#region Common interface

		string ServiceName { get; }

		string FQName { get; }

		string Description { get; set; }

		object Container { get; }

		object ParentContainer { get; }

		Type LifeTimeManager { get; }

		#endregion

	}
}
