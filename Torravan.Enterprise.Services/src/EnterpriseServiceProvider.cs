using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services.Container.Unity;
using static Torravan.Enterprise.Services.Unity.UnityRegistrationChecker;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;

using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Commons;

using System.Configuration;


namespace Torravan.Enterprise.Services
{
    [FileIOPermission(SecurityAction.Demand)]
    public class EnterpriseServiceProvider : IContainerBase, IService, IEnterpriseServiceProvider, IDisposable
    {

        readonly string m_Name = "EnterpriseServiceProvider";
        /// <summary>
        /// A new GUID per instance, so two providers never share an FQName unless it is set
        /// explicitly.
        /// </summary>
        string m_FQName = Guid.NewGuid().ToString();
        string m_Description = null;
        ILogger m_Log = null;

        IUnityContainer m_ParentContainer = null;
        IUnityContainer m_LocalContainer = null;

        Type m_lfm;
        /// <summary>
        /// Combined with PatternToRegex, this matches any file whose name starts with
        /// "Torravan.Enterprise." and ends with ".dll", ignoring case.
        /// </summary>
        string m_filter = "Torravan.Enterprise.*.dll";

        public EnterpriseServiceProvider(ILogger esdkLogger)
            :
          this(new UnityContainer(),
          typeof(Torravan.Enterprise.Framework.Container.Unity.GlobalThreadLifeTimeManager),
          esdkLogger,
          null)
        {
        }

        public EnterpriseServiceProvider(ILogger esdkLogger, ILogger psdkLogger)
            :
          this(new UnityContainer(),
          typeof(Torravan.Enterprise.Framework.Container.Unity.GlobalThreadLifeTimeManager),
          esdkLogger,
          psdkLogger)
        {
        }

        [InjectionConstructor]
        public EnterpriseServiceProvider(object container, ILogger esdkLogger)
            :
          this(container,
          typeof(Torravan.Enterprise.Framework.Container.Unity.GlobalThreadLifeTimeManager),
          esdkLogger,
          null)
        {
        }

        public EnterpriseServiceProvider(object container, ILogger esdkLogger, ILogger psdkLogger)
            :
          this(container,
          typeof(Torravan.Enterprise.Framework.Container.Unity.GlobalThreadLifeTimeManager),
          esdkLogger,
          psdkLogger)
        {
        }

        public EnterpriseServiceProvider(object container, Type lfm, ILogger esdkLogger)
              :
           this(container,
           lfm,
           esdkLogger,
           null)
        {
        }

        public EnterpriseServiceProvider(object container, Type lfm, ILogger esdkLogger, ILogger psdkLogger)
        {
            m_Name = "EnterpriseServiceProvider";
            // Anything that is not an IUnityContainer, null included, leaves both containers null.
            // Every registration then does nothing, and every Resolve returns null or default.
            m_ParentContainer = container as IUnityContainer;
            m_lfm = lfm;
            // m_Log may be null, so every log call checks it. Each new provider overwrites
            // ELogger.esdkLog, but psdkLog is set only while it is still null. The first provider
            // built in the process therefore fixes psdkLog, falling back to the esdk logger when
            // none is given.
            m_Log = esdkLogger;
            /// <summary>
            /// Initializes the <see cref="ELogger.esdkLog"/> property with the given <see cref="ILogger"/>.
            /// </summary>
            ELogger.esdkLog = esdkLogger;

            /// <summary>
            /// Initializes or affects <see cref="ELogger.psdkLog"/> with the given <see cref="ILogger"/>.
            /// </summary>
            if (ELogger.psdkLog == null && psdkLogger != null)
                ELogger.psdkLog = psdkLogger;
            else if (ELogger.psdkLog == null && psdkLogger == null)
                ELogger.psdkLog = esdkLogger;

            // The child container must exist before Load, which does nothing without it. All
            // registrations go into the child, not into the container passed in.
            if (m_ParentContainer != null)
            {
                /// <summary>
                /// Create a new container
                /// </summary>
                m_LocalContainer = m_ParentContainer.CreateChildContainer();
            }

            Load();

            if (m_Log != null)
            {
                /// <summary>
                /// Display welcome - App logger has been set
                /// AssemblyCopyright & Version are defined in AssemblyInfo.cs
                /// </summary>
                m_Log.Info(string.Format(CultureInfo.CurrentCulture, @"Selrebex Enterprise SDK"));
                // The executing assembly must carry an AssemblyCopyrightAttribute, since element 0
                // is read without a check.
                m_Log.Info(string.Format(CultureInfo.CurrentCulture,
            ((AssemblyCopyrightAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright));
                string version = @"Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
                m_Log.Info(string.Format(CultureInfo.CurrentCulture, version));
            }
        }

        private EnterpriseServiceProvider(object container, Type lfm, ILogger esdkLogger, bool enabled)
              :
           this(container,
           lfm,
           esdkLogger,
           null,
           enabled)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnterpriseServiceProvider"/> class.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="lfm">The current thread life time manager utilized by the container to resolved services</param>
        /// <param name="esdkLogger">The Esdk logger. <see cref="ILogger"/></param>
        /// <param name="psdkLogger">The Psdk logger. <see cref="ILogger"/></param>
        /// <param name="enabled">Used by Load hook, if True it will call the Initialize Method, otherwise it will rely on the Load Method to provide expected initialization</param>
        private EnterpriseServiceProvider(object container, Type lfm, ILogger esdkLogger, ILogger psdkLogger, bool enabled)
        {
            m_Name = "EnterpriseServiceProvider";
            m_ParentContainer = container as IUnityContainer;
            m_lfm = lfm;
            m_Log = esdkLogger;
            /// <summary>
            /// Initializes the <see cref="ELogger.esdkLog"/> property with the given <see cref="ILogger"/>.
            /// </summary>
            ELogger.esdkLog = esdkLogger;

            /// <summary>
            /// Initializes or affects <see cref="ELogger.psdkLog"/> with the given <see cref="ILogger"/>.
            /// </summary>
            if (ELogger.psdkLog == null && psdkLogger != null)
                ELogger.psdkLog = psdkLogger;
            else if (ELogger.psdkLog == null && psdkLogger == null)
                ELogger.psdkLog = esdkLogger;

            if (m_ParentContainer != null)
            {
                /// <summary>
                /// Create a new container
                /// </summary>
                m_LocalContainer = m_ParentContainer.CreateChildContainer();
            }

            // CreateChildContainer passes false. The child then skips the scan, the extension
            // reset and the self registrations, and resolves what it lacks through its parent
            // container.
            if (enabled)
                Load();
        }

        public string ServiceName
        {
            get { return m_Name; }
        }

        public ILogger Logger
        {
            get { return m_Log; }
        }
        /// <summary>
        /// Names compare ordinally and case-sensitively. A null or empty name never counts as
        /// found.
        /// </summary>
        bool IsServiceFound(string serviceName, List<KeyValuePair<string, Type>> info)
        {
            if (serviceName != null && serviceName.Length > 0)
                foreach (KeyValuePair<string, Type> item in info)
                {
                    if (item.Key != null && item.Key.Equals(serviceName))
                    {
                        return true; // we do not need to look any further, unless of MULTIPLE TYPES per SERVICE :-(
                    }
                }
            return false;
        }

        bool SearchForAttributes(Assembly ca, List<KeyValuePair<string, Type>> info)
        {
            bool result = false;

            if (ca != null)
            {
                // Assemblies with an entry point, that is executables, are never scanned by this
                // overload.
                if (ca.EntryPoint == null)
                {

                    // Passing false leaves resource modules out.
                    Module[] modules = ca.GetLoadedModules(false); // if module has already been loaded;
                    if (modules != null)
                    {
                        // The first pass collects attributed types. IsServiceFound keeps only the
                        // first type seen for each non-empty name, while every unnamed one is
                        // added.
                        foreach (Module m in modules)
                        {
                            Module module = m;
                            try
                            {
                                /// <summary>
                                /// Retrieve types associated to the given module
                                /// </summary>
                                Type[] types = module.GetTypes();
                                if (types != null)
                                {
                                    foreach (Type t in types)
                                    {
                                        Type type = t;
                                        object[] attributes = type.GetCustomAttributes(typeof(EnterpriseServiceAttribute), true);
                                        if (attributes != null)
                                        {
                                            foreach (Attribute o in attributes)
                                            {
                                                EnterpriseServiceAttribute esa = (EnterpriseServiceAttribute)o;
                                                if (info != null)
                                                {
                                                    if (!IsServiceFound(esa.Name, info))
                                                    {
                                                        info.Add(new KeyValuePair<string, Type>(esa.Name, type));
                                                    }
                                                    /* the current type has been registered using an interface OR some derived Classes */
                                                    /* hence we should continue the process in case of derived types */
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (ReflectionTypeLoadException e)
                            {
                                DumpLoadingErrors(module.Assembly.ToString(), e);
                            }
                        }
                        // The second pass registers concrete classes. It runs only after the first
                        // pass has covered all modules, so a class can map to a contract declared
                        // in a later module.
                        foreach (Module m in modules)
                        {
                            Module module = m;
                            try
                            {
                                /// <summary>
                                /// Retrieve types associated to the given module
                                /// </summary>
                                Type[] types = module.GetTypes();
                                if (types != null)
                                {
                                    foreach (Type t in types)
                                    {
                                        Type type = t;
                                        if (type.IsClass && !type.IsAbstract)
                                        {
                                            if (info != null)
                                            {
                                                foreach (KeyValuePair<string, Type> item in info)
                                                {
                                                    // The match is by interface name, ignoring case. An
                                                    // attributed class used as a base is therefore not
                                                    // matched here.
                                                    if (type.GetInterface(item.Value.Name, true) != null)
                                                    {
                                                        try
                                                        {
                                                            if (item.Key != null && item.Key.Length > 0)
                                                            {
                                                                if (m_Log != null)
                                                                {
                                                                    m_Log.Debug(string.Format("Registering {0} ", item.Key));
                                                                }
                                                                // This path registers a named service by name only,
                                                                // whereas RegisterServices also adds the default
                                                                // mapping.
                                                                RegisterType(item.Value, type, item.Key);
                                                            }
                                                            else
                                                            {
                                                                RegisterType(item.Value, type);
                                                            }
                                                        }
                                                        catch (ArgumentException)
                                                        {
                                                            // A registration that throws ArgumentException is
                                                            // logged and skipped, so the rest of the module
                                                            // still registers.
                                                            if (m_Log != null)
                                                            {
                                                                m_Log.Debug(string.Format("Cannot register service [Name] {0} [From] {1} [To] {2}", item.Key != null ? item.Key : "?", item.Value.ToString(), type.ToString()));
                                                            }
                                                            /// service name has already been registered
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
                                DumpLoadingErrors(module.Assembly.ToString(), e);
                            }
                        }
                    }
                }
            }
            return result;
        }

        void DumpLoadingErrors(string AssemblyName, ReflectionTypeLoadException e)
        {
            // Each loader message is put on its own line, and all of them go into a single error
            // entry.
            StringBuilder sb = new StringBuilder();
            Exception[] exceptions = e.LoaderExceptions;
            foreach (Exception ex in exceptions)
            {
                sb.Append(ex.Message);
                sb.Append(System.Environment.NewLine);
            }
            if (m_Log != null)
            {
                m_Log.Error(string.Format("Cannot load type for module {0} [Errors] {1} ", AssemblyName, sb.ToString()));
            }
        }

        /// <summary>
        /// Load all the assemblies referenced by the given assembly. This method does not recursively load the referenced assemblies.
        /// </summary>
        /// <param name="assembly">The assembly of interest.    </param>
        void LoadReferencedAssemblies(Assembly assembly)
        {
            var refAsms = assembly.GetReferencedAssemblies();
            /// <summary>
            /// The referenced asm are loaded only if not already loaded
            /// </summary>
            foreach (var aName in refAsms)
                if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.FullName == aName.FullName))
                    Assembly.Load(aName);
        }

        /// <summary>
        /// Fallback directory taken from Location, which is a plain file path, so no URI conversion
        /// is needed.
        /// </summary>
        DirectoryInfo GetDir()
        {
            string exePath = Assembly.GetExecutingAssembly().Location;
            string dirPath = System.IO.Path.GetDirectoryName(exePath);
            if (m_Log != null)
            {
                m_Log.Info("New Dir " + dirPath);
            }
            return new DirectoryInfo(dirPath);
        }

        /// <summary>
        /// Translates a pattern string to a <see cref="Regex"/> expression.
        /// </summary>
        protected virtual Regex PatternToRegex(String pattern, Boolean caseSensitive)
        {
            // Worked example: the default "Torravan.Enterprise.*.dll" becomes
            // "^Torravan\.Enterprise\..*\.dll$". The backslash is escaped first; otherwise the
            // backslashes added for the other characters would be doubled.
            var sb = new StringBuilder(pattern);
            var specialChars = new string[] { @"\", ".", "$", "^", "{", "(", "|", ")", "+" };

            //Escape special chars. Slash is an exception since it will be escaped by the next replace.
            //The escape slash will mater only when combined with another char, otherwise the entire string.
            //Will be split into chars (WHOHH).
            foreach (var specialChar in specialChars)
                sb.Replace(specialChar, @"\" + specialChar);

            //Transform from File.Find language to Regex language.
            sb.Replace("*", ".*");
            // The star was turned into ".*" after the escaping, so the dots it inserts stay regex
            // wildcards. Likewise "?" stands for exactly one character.
            sb.Replace("?", ".");

            // Anchoring both ends makes the pattern cover the whole file name, so
            // "Torravan.Enterprise.Foo.dll.bak" does not match.
            sb.Insert(0, "^");
            sb.Append("$");

            // LoadAssemblies asks for case-insensitive matching, so "torravan.enterprise.foo.DLL"
            // matches as well.
            var options = caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;
            /// <summary>
            /// Compiled options for performance
            /// </summary>
            options |= RegexOptions.Compiled;

            return new System.Text.RegularExpressions.Regex(sb.ToString(), options);
        }

        ///<summary>
        /// File name pattern selecting the assemblies to load.
        ///</summary>
        public string Filter
        {
            get { return m_filter; }
            // The filter is read only when LoadAssemblies runs. The public constructors already
            // run it, so a new value affects only later calls to Load().
            set { m_filter = value; }
        }

        void LoadAssemblies()
        {
            // CodeBase is a URI rather than a path, so the directory is converted to a local path
            // through Uri. If that fails for any of the reasons caught below, the error is logged
            // and the directory of Location is used instead.
            string assemblyDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            DirectoryInfo directory = null;
            try
            {
                if (m_Log != null)
                {
                    m_Log.Info("Loading Assemblies from " + assemblyDirectory);
                }
                directory = new DirectoryInfo(new Uri(assemblyDirectory).LocalPath);
            }
            catch (ArgumentNullException ex)
            {
                if (m_Log != null)
                {
                    m_Log.Error(ex.Message.ToString());
                }
                directory = GetDir();
            }
            catch (ArgumentException ex1)
            {
                if (m_Log != null)
                {
                    m_Log.Error(ex1.Message.ToString());
                }
                directory = GetDir();
            }
            catch (PathTooLongException ex2)
            {
                if (m_Log != null)
                {
                    m_Log.Error(ex2.Message.ToString());
                }
                directory = GetDir();
            }
            catch (System.Security.SecurityException ex3)
            {
                if (m_Log != null)
                {
                    m_Log.Error(ex3.Message.ToString());
                }
                directory = GetDir();
            }
            catch (UriFormatException ex4)
            {
                if (m_Log != null)
                {
                    m_Log.Error(ex4.Message.ToString());
                }
                directory = GetDir();
            }

            // Only the top level of the directory is listed; subfolders are not searched.
            FileInfo[] files = directory.GetFiles();
            if (m_Log != null)
            {
                m_Log.Debug(String.Format("[Init] {0} file{1} found", files.Count(), files.Count() > 0 ? "s" : String.Empty));
            }

            // This snapshot is taken once, before the loop. Only entries whose runtime type is
            // RuntimeAssembly are kept. Their Location is compared with each file path, so a file
            // already in the domain is not loaded a second time.
            Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetType().Name == "RuntimeAssembly").ToArray();

            var regexFilter = PatternToRegex(m_filter, false);

            foreach (var file in files)
            {
                // Only the file name, not the full path, is matched against the filter.
                var match = regexFilter.Match(file.Name);

                if (m_Log != null)
                {
                    m_Log.Debug(String.Format("[Init] {0} file '{1}'", match.Success ? "Loading" : "Ignoring", file));
                }
                // The pattern is anchored to the whole name, so a file yields at most one match
                // and this body runs once per matching file.
                while (match.Success)
                {
                    try
                    {
                        /// <summary>
                        /// Try to load the given assembly unless it has already been loaded
                        /// </summary>
                        if (!loadedAssemblies.Any(a => a.Location == file.FullName))
                        {
                            // LoadFile loads this exact file without probing for its dependencies.
                            // Its references are therefore loaded by name right after, through
                            // normal probing.
                            Assembly assembly = Assembly.LoadFile(file.FullName);
                            LoadReferencedAssemblies(assembly);
                        }
                    }
                    catch (BadImageFormatException e)
                    {
                        if (m_Log != null)
                        {
                            m_Log.Error(String.Format("Failed to process [File] '{0}' [Exception] {1}", file, e.Message));
                        }
                    }
                    catch (FileLoadException e)
                    {
                        if (m_Log != null)
                        {
                            m_Log.Error(String.Format("Failed to process [File] '{0}' [Exception] {1}", file, e.Message));
                        }
                    }
                    catch (TargetInvocationException e)
                    {
                        if (m_Log != null)
                        {
                            m_Log.Error(String.Format("Failed to process [File] '{0}' [Exception] {1}", file, e.Message));
                        }
                    }
                    catch (NotSupportedException e)
                    {
                        if (m_Log != null)
                        {
                            m_Log.Error(String.Format("Failed to process [File] '{0}' [Exception] {1}", file, e.Message));
                        }
                    }
                    match = match.NextMatch();
                }
            }
        }

        /// <summary>
        /// Method helper
        /// Retrieve a list of the types implementing an EnterpriseServiceAttribute AND the Type associated to the Service itself.
        /// </summary>
        /// <param name="assemblies">.</param>
        /// <returns>List{System.Collections.Generic.KeyValuePair{System.String,System.Type}}</returns>
        List<KeyValuePair<string, Type>> SearchInterfaces(Assembly[] assemblies)
        {
            List<KeyValuePair<string, Type>> list = new List<KeyValuePair<string, Type>>();
            /// <summary>
            /// Select all the types of interest - e.g every service must support [EnterpriseService] and we leverage this attribute
            /// </summary>
            Type a = typeof(EnterpriseServiceAttribute);
            foreach (Assembly assembly in assemblies)
            {
                // If any type of the assembly fails to load, GetTypes throws. The whole assembly
                // is then skipped after its loader errors are logged.
                try
                {
                    /// <summary>
                    /// Retrieve types associated to the given module
                    /// </summary>
                    Type[] types = assembly.GetTypes();
                    foreach (Type type in types)
                    {
                        // inherit is true, so classes deriving from an attributed class count as
                        // well. Duplicates are kept, so one contract may be registered repeatedly.
                        object[] attributes = type.GetCustomAttributes(a, true);
                        foreach (Attribute o in attributes)
                        {
                            EnterpriseServiceAttribute esa = (EnterpriseServiceAttribute)o;
                            list.Add(new KeyValuePair<string, Type>(esa.Name, type));
                        }
                    }
                }
                catch (ReflectionTypeLoadException e)
                {
                    DumpLoadingErrors(assembly.ToString(), e);
                }
            }
            return list;
        }

        /// <summary>
        /// Method helper
        /// </summary>
        /// <param name="assemblies">.</param>
        /// <param name="interfaces">.</param>
        void RegisterServices(Assembly[] assemblies, List<KeyValuePair<string, Type>> interfaces)
        {
            foreach (Assembly ass in assemblies)
            {
                // As in SearchInterfaces, one type that fails to load drops every type of this
                // assembly from registration.
                try
                {
                    /// <summary>
                    /// Retrieve types associated to the given module
                    /// </summary>
                    Type[] types = ass.GetTypes();

                    /// Check whether each concrete type implements a type decorated with an EnterpriseServiceAttribute
                    for (int i = 0; i < types.Length; i++)
                    {
                        Type type = types[i];
                        if (type.IsClass && !type.IsAbstract)
                        {
                            // IsAssignableFrom matches implemented interfaces, base classes, and
                            // the attributed class itself when it is concrete.
                            var found = from i1 in interfaces
                                        where i1.Value.IsAssignableFrom(type)
                                        select i1;

                            foreach (var item in found)
                            {
                                // A named service is registered twice: once by name and once as
                                // the default mapping. Unity keeps the last registration for a
                                // key, so when several classes implement one contract, the default
                                // mapping goes to whichever comes last in assembly and type order.
                                if (String.IsNullOrEmpty(item.Key))
                                    RegisterType(item.Value, type);
                                else
                                {
                                    /// <summary>
                                    /// RegisterType for the ServiceName (queried by name)
                                    /// </summary>
                                    RegisterType(item.Value, type, item.Key);
                                    /// <summary>
                                    /// RegisterType for the ServiceType (queried by type)
                                    /// </summary>
                                    RegisterType(item.Value, type);
                                }
                            }
                        }
                    }
                }
                catch (ReflectionTypeLoadException e)
                {
                    DumpLoadingErrors(ass.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Order matters. Files are loaded first so their types appear in the domain. All
        /// attributed types are then collected across every assembly before anything is registered,
        /// so an implementation can map to a contract declared in another assembly.
        /// </summary>
        void SearchForAttributes()
        {
            /// <summary>
            /// Load the assemblies matching the filter
            /// </summary>
            LoadAssemblies();


            /// <summary>
            /// Localize all the Assemblies loaded by the CLR
            /// </summary>
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            /// <summary>
            /// Identify the candidates
            /// </summary>
            List<KeyValuePair<string, Type>> interfaces = SearchInterfaces(assemblies);

            /// <summary>
            /// Process the registration
            /// </summary>
            RegisterServices(assemblies, interfaces);
        }
        #region Implementation of IEnterpriseServiceProvider

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="name">.</param>
        /// <returns>Provider</returns>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to, string name)
        {
            /// <summary>
            /// Checks the registration of a service only if the underlying container is valid
            /// </summary>
            if (m_LocalContainer != null)
            {
                // Each registration gets a fresh instance of m_lfm because Unity does not allow
                // one LifetimeManager instance to be reused across registrations. m_lfm must name
                // a LifetimeManager type with a public parameterless constructor. A null type
                // makes Activator throw, and any other type turns the cast into null.
                m_LocalContainer.RegisterType(from, to, name, Activator.CreateInstance(m_lfm) as LifetimeManager);
            }
            return this;
        }

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="name">.</param>
        /// <param name="list">.</param>
        /// <returns>Provider</returns>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to, string name, params object[] list)
        {
            /// <summary>
            /// Checks whether the instance shall be registered
            /// </summary>
            if (disposed)
            {
                // Only the two constructor-argument overloads check the disposed flag.
                throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
            }

            /// <summary>
            /// Checks the registration of a service only if the underlying container is valid
            /// </summary>
            if (m_LocalContainer != null)
            {

                // The constructor-argument overloads use Unity's default lifetime rather than
                // m_lfm. An empty argument list still builds an InjectionConstructor, which
                // selects the parameterless constructor.
                if (list != null)
                {
                    InjectionMember im = (list != null ? new InjectionConstructor(list) : null);
                    m_LocalContainer.RegisterType(from, to, name, im);
                }
                else
                {
                    m_LocalContainer.RegisterType(from, to, name);
                }
            }
            return this;
        }

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <returns>Provider</returns>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to)
        {
            /// <summary>
            /// Checks the registration of a service only if the underlying container is valid
            /// </summary>
            if (m_LocalContainer != null)
            {
                // Unnamed mapping. A later unnamed registration for the same from-type replaces
                // it.
                m_LocalContainer.RegisterType(from, to, Activator.CreateInstance(m_lfm) as LifetimeManager);
            }

            /// <summary>
            /// Return the service provider to the callee
            /// </summary>
            return this;
        }

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="list">.</param>
        /// <returns>Provider</returns>
        public IEnterpriseServiceProvider RegisterType(Type from, Type to, params object[] list)
        {
            /// <summary>
            /// Checks whether the instance shall be registered
            /// </summary>
            if (disposed)
            {
                throw new ObjectDisposedException("m_LocalContainer", "Container has been disposed");
            }

            /// <summary>
            /// Checks the registration of a service only if the underlying container is valid
            /// </summary>
            if (m_LocalContainer != null)
            {

                // Same rules as the named overload: default lifetime, and an empty list selects
                // the parameterless constructor.
                if (list != null)
                {
                    InjectionMember im = (list != null ? new InjectionConstructor(list) : null);
                    m_LocalContainer.RegisterType(from, to, im);
                }
                else
                {
                    m_LocalContainer.RegisterType(from, to);
                }
            }
            return this;
        }

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <typeparam name="TType">. <see cref="{TType}" /></typeparam>
        /// <returns>Provider</returns>
        public IEnterpriseServiceProvider RegisterType<TType>()
        {
            /// <summary>
            /// Checks the registration of a service only if the underlying container is valid
            /// </summary>
            if (m_LocalContainer != null)
            {
                // Maps TType to itself, so TType must be a concrete type Unity can build.
                m_LocalContainer.RegisterType<TType>(Activator.CreateInstance(m_lfm) as LifetimeManager);
            }

            /// <summary>
            /// Return the service provider to the callee
            /// </summary>
            return this;
        }

        /// <summary>
        /// Registers the instance under the given name.
        /// </summary>
        /// <typeparam name="TInterface">The type of the interface.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>Provider</returns>
        public IEnterpriseServiceProvider RegisterInstance<TInterface>(string name, TInterface instance)
        {
            /// <summary>
            /// Checks the registration of a service only if the underlying container is valid
            /// </summary>
            if (m_LocalContainer != null)
            {
                // The instance is held by a fresh m_lfm manager, so how long it stays available
                // depends on that lifetime type.
                m_LocalContainer.RegisterInstance<TInterface>(name, instance, Activator.CreateInstance(m_lfm) as LifetimeManager);
            }

            /// <summary>
            /// Return the service provider to the callee
            /// </summary>
            return this;
        }

        /// <summary>
        /// Resolves an instance to the given type. 
        /// </summary>
        /// <typeparam name="T">descriprion. <seealso cref="{T}" /></typeparam>
        /// <returns>Type</returns>
        public TType Resolve<TType>()
        {
            /// <summary>
            /// Retrieve an instance out of the underlying container
            /// </summary>
            if (m_LocalContainer != null)
            {
                // With no container this returns default(TType), which is null for reference
                // types. With a container, Unity throws when it cannot build the type.
                return m_LocalContainer.Resolve<TType>();
            }
            else return default(TType);
        }

        /// <summary>
        /// Resolves an instance to the given type. 
        /// </summary>
        /// <typeparam name="T">. <seealso cref="{T}" /></typeparam>
        /// <param name="name">The name.</param>
        /// <returns>Type</returns>
        public TType Resolve<TType>(string name)
        {
            /// <summary>
            /// Retrieve an instance out of the underlying container
            /// </summary>
            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve<TType>(name);
            }
            else return default(TType);
        }

        public object Resolve(Type t)
        {
            /// <summary>
            /// Retrieve an instance out of the underlying container
            /// </summary>
            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve(t);
            }
            else return null;
        }

        public object Resolve(Type t, string name)
        {
            /// <summary>
            /// Retrieve an instance out of the underlying container
            /// </summary>
            if (m_LocalContainer != null)
            {
                return m_LocalContainer.Resolve(t, name);
            }
            else return null;
        }

        public IEnumerable<T> ResolveAll<T>()
        {
            /// <summary>
            /// Retrieve an instance out of the underlying container
            /// </summary>
            if (m_LocalContainer != null)
            {
                // Unity's ResolveAll returns only named registrations. Services found without a
                // name are left out; named ones are included because they are also registered by
                // name.
                return m_LocalContainer.ResolveAll<T>();
            }
            else return null;
        }
        public IEnterpriseServiceProvider CreateChildContainer()
        {
            // The child is built on this provider's own container. If that is null, the child has
            // none either and all its calls do nothing.
            return new EnterpriseServiceProvider(m_LocalContainer, m_lfm, m_Log, ELogger.psdkLog, false);
        }

        /// <summary>
        /// Force the container to evaluate the attributes as if the current instance is its bearer
        /// </summary>
        public IEnterpriseServiceProvider Evaluate<T>(T data)
        {
            if (m_LocalContainer != null)
            {
                // BuildUp injects into the members of the existing object that are marked for
                // injection; no new instance is created.
                m_LocalContainer.BuildUp(data);
            }
            return this;
        }

        /// <summary>
        /// Force the container to evaluate the attributes as if the current instance is its bearer
        /// </summary>
        public IEnterpriseServiceProvider Evaluate<T>(T data, string name)
        {
            if (m_LocalContainer != null)
            {
                m_LocalContainer.BuildUp(data, name);
            }
            return this;
        }

        /// <summary>
        /// Provides the Service Provider associated to this Service
        /// </summary>
        /// <value>Provider.</value>
        public IEnterpriseServiceProvider Provider
        {
            get { return this; }
        }

        /// <summary>
        /// Loads the services. No xml configuration file has been provided through the constructor
        /// </summary>
        /// <returns></returns>
        public virtual bool Load()
        {
            /// <summary>
            /// Load services associated to the given container
            /// </summary>
            bool result = false;

            try
            {

                if (m_LocalContainer != null)
                {
                    // RemoveAllExtensions drops Unity's built-in behavior too. The defaults are
                    // added back before the registrations below, which depend on them to take
                    // effect.
                    m_LocalContainer.RemoveAllExtensions();
                    m_LocalContainer.AddNewExtension<UnityDefaultBehaviorExtension>();
                    m_LocalContainer.AddNewExtension<InjectedMembers>();
                    m_LocalContainer.AddNewExtension<UnityDefaultStrategiesExtension>();
                    m_LocalContainer.AddNewExtension<UnityExtensionWithTypeTracking>();

                    /// <summary>
                    /// Make an association between the underlying container:{current} and its bearer:{us}
                    /// </summary>
                    m_LocalContainer.RegisterInstance<IContainerBase>(this, Activator.CreateInstance(m_lfm) as LifetimeManager);
                    // This provider is registered under IContainerBase, IEnterpriseServiceProvider
                    // and IService, each with its own lifetime manager instance.
                    m_LocalContainer.RegisterInstance<IEnterpriseServiceProvider>(this, Activator.CreateInstance(m_lfm) as LifetimeManager);
                    m_LocalContainer.RegisterInstance<IService>(this, Activator.CreateInstance(m_lfm) as LifetimeManager);
                    /// <summary>
                    /// Register a default associations
                    /// </summary>
                    this.RegisterInstance<SafeIDictionary<Guid, EnterpriseContextCallback>>("callbacks", new SafeIDictionary<Guid, EnterpriseContextCallback>());

                    // "callbacks" and "protocolManager" are named registrations, so they are
                    // reached only by resolving with those names.
                    this.RegisterInstance<ProtocolManagementService>("protocolManager", new ProtocolManagementService());
                    // The scan runs after the self registrations and default instances, so a
                    // discovered registration for the same type and name replaces them.
                    result = Initialize();


                    // EnterpriseAttributeContainerExtension is added only after the scan, so it
                    // takes no part in the registrations made above.
                    m_LocalContainer.AddNewExtension<EnterpriseAttributeContainerExtension>();
                }
            }
            finally
            {
                // This runs even when loading throws, and injects into this provider from its own
                // container. With no container it does nothing.
                this.Evaluate<EnterpriseServiceProvider>(this); // do not remove or change
            }

            /// <summary>
            /// Return the result towards the callee
            /// </summary>
            return result;
        }

        /// <summary>
        /// Loads the specified filename.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>System.Boolean</returns>
        public virtual bool Load(string filename)
        {
            /// <summary>
            /// Load services associated to the given container
            /// </summary>
            bool result = false;
            // The file is opened outside the try, so failures there reach the caller. Section and
            // container errors below are logged at debug level and return false.
            System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = filename }, ConfigurationUserLevel.None);
            /// <summary>
            /// Retrieve the underlying section pointing out the 
            /// location of the contract as well as the implementation
            /// </summary>
            try
            {
                UnityConfigurationSection unitySection = (UnityConfigurationSection)configuration.GetSection("unity");
                if (unitySection != null)
                {
                    // Only the default container element of the "unity" section is applied to this
                    // container.
                    unitySection.Containers.Default.Configure(m_LocalContainer);
                    /// <summary>
                    /// Make an association between the underlying container:{current} and its bearer:{us}
                    /// </summary>
                    m_LocalContainer.RegisterInstance<IEnterpriseServiceProvider>(this, Activator.CreateInstance(m_lfm) as LifetimeManager);

                    // Unlike Load(), this path registers the provider only as
                    // IEnterpriseServiceProvider, runs no assembly scan and resets no extensions.
                    this.RegisterInstance<SafeIDictionary<Guid, EnterpriseContextCallback>>("callbacks", new SafeIDictionary<Guid, EnterpriseContextCallback>());

                    this.RegisterInstance<ProtocolManagementService>("protocolManager", new ProtocolManagementService());
                    result = true;
                }
            }
            catch (NullReferenceException e)
            {
                if (m_Log != null)
                {
                    m_Log.Debug(e.Message);
                }
            }
            catch (TypeLoadException e)
            {
                if (m_Log != null)
                {
                    m_Log.Debug(e.Message);
                }
            }
            catch (ConfigurationErrorsException e)
            {
                if (m_Log != null)
                {
                    m_Log.Debug(e.Message);
                }
            }
            catch (NotSupportedException e)
            {
                if (m_Log != null)
                {
                    m_Log.Debug(e.Message);
                }
            }
            /// <summary>
            /// Return the result towards the callee
            /// </summary>
            return result;
        }

        /// <summary>
        /// Load services associated to the given container
        /// </summary>
        /// <returns></returns>
        public virtual bool Load(Assembly assembly)
        {
            // Scans only the given assembly and registers into this container. No files are loaded
            // from disk.
            bool result = false;

            /// <summary>
            /// Initialize the local variable 
            /// </summary>
            List<KeyValuePair<string, Type>> info = new List<KeyValuePair<string, Type>>();

            /// <summary>
            /// Process the assembly of interest
            /// </summary>
            SearchForAttributes(assembly, info);

            /// <summary>
            /// Return the result towards the callee
            /// </summary>
            return result;
        }

        protected bool Initialize()
        {
            // The scan's exceptions are not caught here; they propagate to Load, whose finally
            // block still runs.
            bool result = true;

            /// <summary>
            /// Process the registration
            /// </summary>
            SearchForAttributes();

            /// <summary>
            /// Return the result towards the callee
            /// </summary>
            return result;
        }
        #endregion

        #region IService Members

        /// <summary>
        /// Gets the FQ name.
        /// </summary>
        /// <value>The name of the FQ.</value>
        [Torravan.Enterprise.Model.Attributes.EnterpriseUidAttribute]
        public string FQName
        {
            get { return m_FQName; }
            // The internal setter lets code in this assembly replace the per-instance GUID.
            internal set
            {
                m_FQName = value;
            }
        }

        /// <summary>
        /// Gets the container.
        /// </summary>
        /// <value>The container.</value>
        public object Container
        {
            // Null when the constructor received no IUnityContainer.
            get { return m_LocalContainer; }
        }

        public object ParentContainer
        {
            get { return m_ParentContainer; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// Gets the lifetime manager type.
        /// </summary>
        /// <value>The lifetime manager type.</value>

        public System.Type LifeTimeManager
        {
            get { return m_lfm; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // Only the container this provider owns is disposed; the parent passed in stays open.
            // A second call does nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    /// <summary>
                    /// Ensuure the underlying container has been properly turned down
                    /// </summary>
                    if (m_LocalContainer != null)
                    {
                        m_LocalContainer.Dispose();
                    }
                }
                disposed = true;
            }
        }
        /// <summary>
        /// Indicate state "disposed" (for IDisposable)
        /// </summary>
        private bool disposed = false;

        #endregion
    }
}
