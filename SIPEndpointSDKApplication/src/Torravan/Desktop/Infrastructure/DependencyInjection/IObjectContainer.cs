namespace Torravan.Desktop.Infrastructure.DependencyInjection
{
    using System.Collections.Generic;

    /// <summary>
    /// This interface is used to abstract the dependency injection system behind the Framework.
    /// This enables the injection containers to be replaced without major changes in the Framework.
    /// </summary>
    public interface IObjectContainer
    {
        /// <summary>
        /// Registers the instance.
        /// </summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <returns>The itself to support call chains.</returns>
        IObjectContainer RegisterInstance<TInterface>(TInterface instance);

        /// <summary>
        /// Registers the instance.
        /// </summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>The itself to support call chains.</returns>
        IObjectContainer RegisterInstance<TInterface>(string name, TInterface instance);

        /// <summary>
        /// Registers the instance.
        /// </summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <param name="singleton">if set to <c>true</c> [singleton].</param>
        /// <returns>The itself to support call chains.</returns>
        IObjectContainer RegisterInstance<TInterface>(TInterface instance, bool singleton);

        /// <summary>
        /// Registers the instance.
        /// </summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="singleton">if set to <c>true</c> [singleton].</param>
        /// <returns>The itself to support call chains.</returns>
        IObjectContainer RegisterInstance<TInterface>(string name, TInterface instance, bool singleton);

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <typeparam name="TTo">The type of to.</typeparam>
        /// <returns>The itself to support call chains.</returns>
        IObjectContainer RegisterType<TFrom, TTo>() where TTo : TFrom;

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <typeparam name="TTo">The type of to.</typeparam>
        /// <param name="singleton">if set to <c>true</c> [singleton].</param>
        /// <returns>The itself to support call chains.</returns>
        IObjectContainer RegisterType<TFrom, TTo>(bool singleton) where TTo : TFrom;

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <typeparam name="TTo">The type of to.</typeparam>
        /// <param name="name">The name.</param>
        /// <returns>The itself to support call chains.</returns>
        IObjectContainer RegisterType<TFrom, TTo>(string name) where TTo : TFrom;

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <typeparam name="TTo">The type of to.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="singleton">if set to <c>true</c> [singleton].</param>
        /// <returns>The itself to support call chains.</returns>
        IObjectContainer RegisterType<TFrom, TTo>(string name, bool singleton) where TTo : TFrom;

        /// <summary>
        /// Resolves the specified instance.
        /// </summary>
        T Resolve<T>();

        /// <summary>
        /// Resolves the instance with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        T Resolve<T>(string name);

        /// <summary>
        /// Resolves all.
        /// </summary>
        IEnumerable<T> ResolveAll<T>();
    }
}
