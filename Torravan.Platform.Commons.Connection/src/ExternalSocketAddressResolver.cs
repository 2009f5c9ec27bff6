/*
 * Resolves a host name and port to IP endpoints through a pluggable resolver, taken either from
 * the connection context's "dns-resolver" attribute or from a class name in configuration. Resolve
 * asks GetSocketAddressResolver for a resolver, wraps its inputs in an AddressResolutionRequest
 * and returns the resolver's result. A null return means no custom resolver was available. The
 * configured resolver instance and its class name are cached in static fields and guarded by a
 * lock on the type.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Configuration;

#pragma warning disable 1591
namespace Torravan.Platform.Commons.Connection {
	#region components

	internal static class ExternalSocketAddressResolver {
		private static string _classNameInstance;
		private static ISocketAddressResolver _resolver;

        /// <summary>
        /// A resolver stored in the context takes precedence. Any other non-null attribute value is
        /// rejected with a warning and returns null; it does not fall back to the configured class.
        /// </summary>
        static ISocketAddressResolver GetSocketAddressResolver(Configuration.ConnectionContext context, Logging.ILogger logger) {
            object addrInContext = context.GetAttribute("dns-resolver");
            var addr = addrInContext as ISocketAddressResolver;
            if (addr != null) {
                return addr;
            }
			if (addrInContext != null) {
				if ((logger != null) && (logger.IsWarnEnabled)) {
					logger.WarnFormat("Invalid DNS resolver type in the context: {0}", addrInContext.GetType().FullName);
				}
				return null;
			}
            string clsName;
            lock (typeof(ExternalSocketAddressResolver)) {
                clsName = Torravan.Configuration.PsdkCustomization.PsdkSocketAddressResolver.ClassFullName.Value;
				// The configured name is read on every call, but a name equal to the cached one
				// skips loading and returns the cached resolver. Type lookup and instantiation run
				// only when the configured name changes.
				if (_classNameInstance == null || !_classNameInstance.Equals(clsName)) {
                    _classNameInstance = clsName;
                    // An empty or missing name clears any cached resolver. The warning is logged
                    // only if a resolver had been set.
                    if (string.IsNullOrEmpty(_classNameInstance)) {
                        if (_resolver != null) {
                            _resolver = null;
                            if ((logger != null) && (logger.IsWarnEnabled)) {
                                logger.Warn("Default DNS resolver is reset to null.");
                            }
                        }
                        return null;
                    }
                    Type t = GetTypeForName(_classNameInstance);
                    if (t == null) {
                        if ((logger != null) && (logger.IsErrorEnabled)) {
                            logger.ErrorFormat("Custom socket address resolver class '{0}' is not found", _classNameInstance);
                        }
                        return null;
                    }
                    try {
                        // The cast with as yields null for a type that does not implement the
                        // interface. That null is cached and returned, so later calls with the
                        // same name also get null.
                        _resolver = Activator.CreateInstance(t) as ISocketAddressResolver;
                        if ((_resolver == null) && (logger != null) && (logger.IsErrorEnabled)) {
                            logger.ErrorFormat("Custom socket address resolver '{0}' does not implement 'ISocketAddressResolver' interface", _classNameInstance);
                        }
                    } catch (Exception) {
                        return null;
                    }
                }
                return _resolver;
            }
        }

        /// <summary>
        /// Returns null if the context is null or no resolver is found. A null logger is replaced
        /// by a NullLogger, so resolvers can log without null checks.
        /// </summary>
        internal static List<IPEndPoint> Resolve(string hostName, int port, Configuration.ConnectionContext context, 
            Torravan.Platform.Commons.Connection.Configuration.IConnectionConfiguration config, 
			ICancellationToken cancellationToken, Logging.ILogger logger, int timeOut) {
            if (context == null) {
                return null;
            }
            var addr = GetSocketAddressResolver(context, logger);
            if (addr == null) {
                return null;
            }
            var request = new AddressResolutionRequest(context, hostName, port, 
                logger ?? new Torravan.Platform.Commons.Logging.NullLogger(), cancellationToken, timeOut);
			return addr.Resolve(request);
        }

		static Type GetTypeForName(string clsName) {
            // Type.GetType only finds assembly-qualified names or types in the calling assembly
            // and core library, so loaded assemblies are searched next, by exported full name.
            // Dynamic assemblies cannot list exported types and are skipped.
            Type t = Type.GetType(clsName);
            if (t != null) {
                return t;
            }
            foreach (System.Reflection.Assembly a in System.AppDomain.CurrentDomain.GetAssemblies()) {
                if (a.IsDynamic) {
                    continue;
                }
                foreach (Type at in a.GetExportedTypes()) {
                    if (at.FullName == clsName) {
                        return at;
                    }
                }
            }
            return null;
		}

		/// <summary>
		/// Request passed to the resolver. The indexer returns context attributes only when they
		/// are strings and gives null for any other type.
		/// </summary>
		class AddressResolutionRequest : IAddressResolutionRequest {
			private readonly Configuration.ConnectionContext _context;
			public string Host { get; private set; }
			public int Port { get; private set; }

			public IDictionary<string, object> Parameters { get; private set; }

			public string this[string name] {
				get {
					if (_context != null) {
						return _context.GetAttribute(name) as string;
					}
					return null;
				}
			}

			public Logging.ILogger Logger { get; private set; }

			public ICancellationToken CancellationToken { get; private set; }

			public TimeSpan? TimeOut { get; private set; }


            public AddressResolutionRequest(Configuration.ConnectionContext context, string host, int port, 
                Logging.ILogger logger, ICancellationToken cancellationToken, int? timeOut) {
			    _context = context;
				Host = host;
				Port = port;
				Logger = logger;
				CancellationToken = cancellationToken;
				// From Resolve the timeout is never null. For example, 3000 becomes a 3-second
				// TimeSpan. A null value leaves TimeOut null.
				if (timeOut != null) {
                    TimeOut = TimeSpan.FromMilliseconds(timeOut.Value);
				}
                // Parameters come from "dns-resolver-params" only when that attribute is a
                // Dictionary<string, object>. Otherwise an empty dictionary is used, so Parameters
                // is never null.
                Parameters = _context != null ? 
                    _context.GetAttribute("dns-resolver-params") as Dictionary<string, object> ?? 
                        new Dictionary<string, object>() :
                    new Dictionary<string, object>();
			}
		}
	}

	#endregion
}
#pragma warning restore 1591
