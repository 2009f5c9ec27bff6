using System;
using System.Collections.Generic;
using System.Text;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Attributes;
using System.Collections;
using System.Reflection;
using System.Configuration;
using System.ComponentModel;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Framework;
using System.Text.RegularExpressions;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Runtime.Remoting;
using System.Linq;

namespace Torravan.Enterprise.Services
{
	/// <summary>
	/// IoC Container provided to all derived class. 
	/// </summary>
	/// <remarks>
	/// Each container will be gated to parent container and will receive any updates to definition in real time
	/// </remarks>

	public abstract class ContainerBase : IContainerBase
    {
        /// <summary>
        /// Container hierarchy parent Container
        /// </summary>
        /// <remarks>
        /// Any updates to parent container definition will be pushed down to all children
        /// </remarks>
        private IEnterpriseServiceProvider m_ParentContainer;

        /// <summary>
        /// Container hierarchy local container
        /// </summary>
        private IEnterpriseServiceProvider m_LocalContainer;

        /// <summary>
        /// Container hierarchy Life Time Manager
        /// </summary>
        private Type m_lfm;

        /// <summary>
        /// Local signaling object
        /// </summary>
        [NonSerialized]
        protected ILogger m_Log = ELogger.esdkLog;

        /// <summary>
        /// Container hierarchy unique name. This is used as a key for
        /// the records structure.
        /// </summary>
        private String m_FQName = Guid.Empty.ToString();

		/// <summary>
		/// Container is disposed
		/// </summary>
		protected bool disposed;

		public abstract string ServiceName
		{
			get;
		}

		public abstract string Description
		{
			get;
			set;
		}


        /// <summary>
        /// Init local container for the provider
        /// </summary>
        /// <param name="provider">provider</param>
        protected virtual void GetContainer(IContainerBase provider)
        {
            // With a null provider no local container exists. Registration calls then do nothing,
            // and resolve calls return default(T) or null.
            if (provider != null)
            {
                IService service = provider as IService;
				if (service != null)
				{
					// The lifetime manager is taken only from a parent that is an IService;
					// otherwise it stays null and children receive null.
					m_lfm = service.LifeTimeManager;
				}
                m_ParentContainer = provider;
                if (m_ParentContainer != null)
                {
                    // Each ContainerBase owns its own child of the parent provider; Dispose
                    // disposes only this child.
                    m_LocalContainer = m_ParentContainer.CreateChildContainer();
                }
            }
        }

        /// <summary>
        /// Container hierarchy base class construction
        /// </summary>
        /// <param name="provider">Unity container hierarchy parent container</param>
        protected ContainerBase(IContainerBase provider)
        {
            GetContainer(provider);
        }

        public IEnterpriseServiceProvider CreateChildContainer()
        {
            // Every call creates a new provider over this local container, with the same lifetime
            // manager and logger. If the local container is null, null is passed on.
            return new EnterpriseServiceProvider(m_LocalContainer, m_lfm, m_Log);
        }

        /// <summary>
        /// Container hierarchy unique name. This is used as a key for
        /// the records structure
        /// </summary>
        [EnterpriseUid]
        public String FQName
        {
            get
            {
				return m_FQName;
            }

            internal set
			{
				m_FQName = value;
			}
        }


        /// <summary>
        /// Container as an object type
        /// </summary>
		public virtual object Container
		{
			get
			{
				// Only Container checks for disposal; ParentContainer and LifeTimeManager still
				// answer after Dispose.
				if (disposed)
				{
					throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
				}
				return m_LocalContainer;
			}
		}

        /// <summary>
        /// Parent container as an object type
        /// </summary>
        public virtual object ParentContainer
        {
            get
            {
                return m_ParentContainer;
            }
        }

        /// <summary>
        /// Container Life Time Manager getter
        /// </summary>
        public virtual Type LifeTimeManager
        {
            get
            {
                return m_lfm;
            }
        }

        #region Registration APIs
        /// <summary>
        /// Register type with container, no type stacking
        /// </summary>
        /// <param name="from">Type</param>
        /// <param name="to">Type</param>
        /// <param name="name">Name</param>
        /// <returns>IEnterpriseServiceProvider</returns>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to, string name)
        {
			// All registration, resolve and Evaluate members follow the same rules: they throw
			// after Dispose and do nothing when there is no local container.
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType(from, to, name);
            }
            return this;
        }

        /// <summary>
        /// Register type with container, no type stacking
        /// </summary>
        /// <param name="from">Type</param>
        /// <param name="to">Type</param>
        /// <param name="name">String</param>
        /// <param name="list">List of object constructor order dependent</param>
        /// <returns>IEnterpriseServiceProvider</returns>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to, string name, params object[] list)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType(from, to, name, list);
            }
            return this;
        }

        /// <summary>
        /// Register type within container without any name differentiation
        /// </summary>
        /// <param name="from">type from</param>
        /// <param name="to">type to</param>
        /// <returns>IEnterpriseServiceProvider</returns>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType(from, to);
            }
            return this;
        }

        /// <summary>
        /// Register type within container without any name differentiation
        /// </summary>
        /// <param name="from">type from</param>
        /// <param name="to">type to</param>
        /// <param name="list">object parameters list</param>
        /// <returns>IEnterpriseServiceProvider</returns>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to, params object[] list)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType(from, to, list);
            }
            return this;
        }
        /// <summary>
        /// Register type within container without any name differentiation
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <returns>IEnterpriseServiceProvider</returns>
        public IEnterpriseServiceProvider RegisterType<T>()
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterType<T>();
            }
            return this;
        }

        /// <summary>
        /// Register instance
        /// </summary>
        /// <param name="name">instance name</param>
        /// <param name="instance">instance</param>
        /// <typeparam name="TInterface">Type</typeparam>
        /// <returns>IEnterpriseServiceProvider</returns>
        public IEnterpriseServiceProvider RegisterInstance<TInterface>(string name, TInterface instance)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                m_LocalContainer.RegisterInstance<TInterface>(name, instance);
            }
            return this;
        }
        #endregion

        #region Resolver API
        /// <summary>
        /// Resolve T without naming
        /// </summary>
        public T Resolve<T>()
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve<T>();
            }
            // Without a local container this is default(T), for example null for a class or 0 for
            // int.
            return default(T);
        }

        /// <summary>
        /// Resolve List of T within named container, used to build construction lists required for a single object. Ordering is governed by the RegisterType
        /// </summary>
        /// <param name="name">string</param>
        /// <typeparam name="T">Type</typeparam>
        /// <returns>T</returns>
        public T Resolve<T>(string name)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve<T>(name);
            }
            return default(T);
        }

        /// <summary>
        /// Resolve by type
        /// </summary>
        /// <param name="t">Type</param>
        /// <returns>object</returns>
        public object Resolve(Type t)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

			if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve(t);
            }
            return null;
        }

        /// <summary>
        /// Resolve by type and name
        /// </summary>
        /// <param name="t">Type</param>
        /// <param name="name">String</param>
        /// <returns>object</returns>
        public object Resolve(Type t, string name)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve(t, name);
            }
            return null;
        }

        /// <summary>
        /// Resolve to IEnumerable of T as an stack of services/objects
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <returns>IEnumerable<T></returns>
        public IEnumerable<T> ResolveAll<T>()
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

			if (m_LocalContainer != null)
            {
                return m_LocalContainer.ResolveAll<T>();
            }
            // Without a local container the result is null, not an empty sequence.
            return null;
        }
        #endregion

        #region Informer API
        /// <summary>
        /// Evaluate extension added data into the container
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="data">Type T</param>
        /// <returns>IEnterpriseServiceProvider</returns>
        public IEnterpriseServiceProvider Evaluate<T>(T data)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                m_LocalContainer.Evaluate<T>(data);
            }
            return this;
        }

        /// <summary>
        /// Evaluate extension added data into the container
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="data">Type T</param>
        /// <param name="name">String</param>
        /// <returns>IEnterpriseServiceProvider</returns>
        public IEnterpriseServiceProvider Evaluate<T>(T data, string name)
        {
			if (disposed)
			{
				throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
			}

            if (m_LocalContainer != null)
            {
                m_LocalContainer.Evaluate<T>(data, name);
            }
            return this;
        }
        #endregion

        #region IEnterpriseServiceProvider Members

        public IEnterpriseServiceProvider Provider
        {
            get { return this; }
        }
        #endregion

        #region Assembly/Configuration holder API
        /// <summary>
        /// Load all components into the container
        /// </summary>
        public virtual bool Load()
        {
            bool result = false;
            try
            {
                if (m_LocalContainer != null)
                {
                    m_LocalContainer.Load();
                }
            }
            finally
            {
				// It's really must to perform loading of assemblies within a container context
				//
                Evaluate((ContainerBase)this);
            }
            return result;
        }

        /// <summary>
        /// Load custom defined XML configuration files from root definitions
        /// </summary>
        public virtual bool Load(String filename)
        {
            // This goes straight to the local container with no disposal or null check.
            return m_LocalContainer.Load(filename);
        }

        /// <summary>
        /// Manual loading of separate assembly
        /// </summary>
        public virtual bool Load(Assembly assembly)
        {
            bool result = false;

            List<KeyValuePair<string, Type>> holder = new List<KeyValuePair<string, Type>>();
            // The holder list is new for this call, so only services declared in this assembly are
            // matched against its classes.
            SearchForAttributes(assembly, holder);
            return result;
        }
        #endregion

        protected bool Initialize()
        {
            bool result = true;
            // Scanning loads files from disk first, then registers every service found in the
            // AppDomain.
            SearchForAttributes();
            return result;
        }

        #region IDisposable Members
        /// <summary>
        /// Simple object disposal
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the local container, so finalization is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose call
        /// </summary>
        /// <param name="disposing">Bool</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing. The local container is disposed only when disposing is
            // true, but the flag is set either way.
            if (!disposed)
            {
                if (disposing)
                {
                    if (m_LocalContainer != null)
                    {
                        m_LocalContainer.Dispose();
                    }
                }

                // Note disposing has been done.
                disposed = true;

            }
        }
        #endregion

        #region Spare code
        /// <summary>
        /// Search for attributes
        /// </summary>
        /// <param name="ca">Assembly</param>
        /// <param name="info">List</param>
		private bool SearchForAttributes(Assembly ca, List<KeyValuePair<string, Type>> info)
		{
			bool result = false;

			if (ca != null)
			{
				// Assemblies with an entry point, such as executables, are never scanned.
				if (ca.EntryPoint == null)
				{
					try
					{
						// First pass: this collects service types by attribute name. It must
						// finish before the second pass, which registers only against names
						// already in info.
						Type[] types = ca.GetExportedTypes();
						if (types != null)
						{
							foreach (Type cls in types)
							{
								Type cs = cls;
								{
									object[] attributelist =
										cs.GetCustomAttributes(typeof(EnterpriseServiceAttribute), true);
									if (attributelist != null)
									{
										foreach (EnterpriseServiceAttribute attribute in attributelist)
										{
											if (info != null)
											{
												// The first type found for a name is kept, and names
												// are compared case-sensitively. Null or empty names
												// never count as found, so each unnamed attribute is
												// added.
												if (IsServiceFound(attribute.Name, info) == false)
												{
													info.Add(new KeyValuePair<string, Type>(attribute.Name, cs));
												}
											}
										}
									}
								}
							}
						}
					}
					catch (ReflectionTypeLoadException e)
					{
						// After a load failure in the first pass, the second pass is still
						// attempted on the same assembly.
						DumpLoadingErrors(ca.ToString(), e);
					}

					try
					{
						// Second pass: a class is matched against every service collected so far.
						// In a whole-domain scan, that means services from this assembly and from
						// assemblies scanned earlier, not later ones.
						Type[] types = ca.GetExportedTypes();
						if (types != null)
						{
							foreach (Type cls in types)
							{
								Type cs = cls;

								if (cs.IsClass)
								{
									if (cs.IsAbstract == false)
									{
										if (info != null)
										{
											foreach (KeyValuePair<string, Type> service in info)
											{
												// Matching uses the interface's simple name,
												// ignoring case and namespace. A service type that
												// is a class never matches, because GetInterface
												// finds only interfaces.
												if (cs.GetInterface(service.Value.Name, true) != null)
												{
													// Adding services to provider
													//
													try
													{
														if (service.Key != null && service.Key.Length > 0)
														{
															if(m_Log != null) m_Log.Debug(string.Format("Registering {0} ", service.Key));
															// Registering twice lets the class resolve both by
															// its service name and by Resolve without a name.
															RegisterType(service.Value, cs, service.Key);
															RegisterType(service.Value, cs);
														}
														else
														{
															RegisterType(service.Value, cs);
														}
													}
													catch (ArgumentException)
													{
														if(m_Log != null) m_Log.Debug(string.Format("Cannot register service [Name] {0} [From] {1} [To] {2}", service.Key != null ? service.Key : "?", service.Value.ToString(), cs.ToString()));
													}
												}
											}
										}
									}
								}
							}
						}
					}
					catch (ReflectionTypeLoadException e)
					{
						DumpLoadingErrors(ca.ToString(), e);
					}
				}
			}
			return result;
		}

        /// <summary>
        /// Monitor failures of root loading 
        /// </summary>
        /// <param name="AssemblyName">String [Assembly]</param>
        /// <param name="e">Reflection type load exception</param>
        private void DumpLoadingErrors(string AssemblyName, ReflectionTypeLoadException e)
        {
            // All loader messages go into one error entry, one message per line.
            StringBuilder sb = new StringBuilder();
            Exception[] errors = e.LoaderExceptions;

            foreach (Exception exception in errors)
            {
                sb.Append(exception.Message);
                sb.Append(Environment.NewLine);
            }

            if(m_Log != null) m_Log.Error(String.Format("Cannot load type for module {0} [Errors] {1} ", AssemblyName, sb.ToString()));
        }

        /// <summary>
        /// Load domain level referenced assemblies
        /// </summary>
        /// <param name="assembly">Assembly</param>
        private void LoadReferencedAssemblies(Assembly assembly)
        {
            AssemblyName[] assemblies = assembly.GetReferencedAssemblies();
            foreach (AssemblyName aName in assemblies)
            {
                if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.FullName == aName.FullName))
                    Assembly.Load(aName);
            }
        }

        protected virtual Regex PatternToRegex(string pattern, bool caseSensitive)
        {
            // Example: "Torravan.Enterprise.*.dll" becomes ^Torravan\.Enterprise\..*\.dll$.
            StringBuilder sb = new StringBuilder(pattern);

            // The backslash is escaped first so the backslashes added for the other symbols are
            // not escaped again.
            string[] symbol = { @"\", ".", "$", "^", "{", "(", "|", ")", "+" };

            foreach (string text in symbol)
            {
                sb.Replace(text, @"\" + text);
            }

            // Wildcards are replaced after escaping, so the "." inside ".*" stays a regex
            // wildcard.
            sb.Replace("*", ".*");
            sb.Replace("?", ".");

            sb.Insert(0, @"^");
            sb.Append(@"$");

            RegexOptions option = caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;
            option |= RegexOptions.Compiled;
            return new Regex(sb.ToString(), option);
        }

        /// <summary>
        /// The value is a wildcard pattern in the form PatternToRegex accepts.
        /// </summary>
        private string m_filter = "Torravan.Enterprise.*.dll";
        /// <summary>
        /// Filter property
        /// </summary>
        public string Filter
        {
            get { return m_filter; }
            set { m_filter = value; }
        }

        /// <summary>
        /// Load Assemblies
        /// </summary>
        private void LoadAssemblies()
        {
            // The folder scanned is the one holding this library's assembly, which may differ from
            // the process base directory.
            string loadingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            DirectoryInfo di = new DirectoryInfo(loadingPath);

            FileInfo[] files = di.GetFiles();

            // Only assemblies whose runtime type is RuntimeAssembly are compared by Location
            // below.
            Assembly[] domainAssemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetType().Name == "RuntimeAssembly")
                .ToArray();
            
            foreach (FileInfo fileInfo in files)
            {
                try
                {
                    // Files already loaded from the same path are skipped. Every other file is
                    // tried; files that are not assemblies raise BadImageFormatException, which is
                    // logged and skipped.
                    if (domainAssemblies.Any(a => a.Location == fileInfo.FullName) == false)
                    {
                        // LoadFile loads by path, so an assembly with the same identity from
                        // another path can end up loaded twice.
                        Assembly assembly = Assembly.LoadFile(fileInfo.FullName);
                        LoadReferencedAssemblies(assembly);
                    }
                }
                catch (BadImageFormatException e)
                {
                    if(m_Log != null) m_Log.Error(e.Message);
                }
                catch (FileLoadException e)
                {
                    if(m_Log != null) m_Log.Error(e.Message);
                }
            }
        }

        /// <summary>
        /// Is service found
        /// </summary>
        /// <param name="serviceName">String</param>
        /// <param name="info">Dictionary string and Type</param>
        /// <returns>Bool</returns>
        private bool IsServiceFound(string serviceName, List<KeyValuePair<string, Type>> info)
        {
            // A null or empty name is never reported as found.
            if (serviceName != null && serviceName.Length > 0)
            {
                foreach (KeyValuePair<string, Type> value in info)
                {
                    if (value.Key != null)
                    {
                        if (value.Key.Equals(serviceName))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Search for attributes
        /// </summary>
        private void SearchForAttributes()
        {
            // Search through the all assemblies loaded to the current AppDomain 
            // like it's done for the WCF service. Any service should be loaded preliminary
            // to the host if search through the service attributes required
            //
            LoadAssemblies();

            Assembly[] domainAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            // One list is shared across all assemblies, so each service name maps to the first
            // type declaring it in domain order.
            List<KeyValuePair<string, Type>> info = new List<KeyValuePair<string, Type>>();
            foreach (Assembly ca in domainAssemblies)
            {
                SearchForAttributes(ca, info);
            }
        }
        #endregion

    }
}
