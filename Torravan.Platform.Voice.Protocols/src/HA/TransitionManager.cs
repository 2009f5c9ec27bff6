/*
 * Switches a proxy to a new HA state and runs that state's Init, and can do the same for the
 * sibling proxy. Both changes happen under the first proxy's sync object. Before switching, it
 * logs the pair of transitions at debug level.
 */
using System.Text;

using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class TransitionManager
	{
		private TransitionManager()
		{
		}

		public static void MakeTransition(IHAConnState from, IHAConnState to)
		{
			MakeTransition(from, to, null, null);
		}

		public static void MakeTransition(IHAConnState from, IHAConnState to, IHAConnState siblingFrom,
										  IHAConnState siblingTo)
		{
			if (from.Proxy != null && from.Proxy.LogicalConnection != null && from.Proxy.LogicalConnection.log != null)
			{
				ILogger log = from.Proxy.LogicalConnection.log;
				if (log.IsDebugEnabled)
				{
					StringBuilder builder = new StringBuilder("TransitionManager.MakeTransition");

					builder.AppendFormat("\n\t\t\t Current state pair: {0}", to.Proxy.LogicalConnection.StatePairToString());
					builder.AppendFormat("\n\t\t\t Will be changed:");

					builder.AppendFormat("\n\t\t\t >>> from [{0}] to [{1}]", from, to);
					if (siblingFrom != null && siblingFrom != siblingTo)
					{
						builder.AppendFormat("\n\t\t\t >>> and from [{0}] to [{1}]", siblingFrom, siblingTo);
					}

					log.Debug(builder.ToString());
				}
			}

			IConnectionProxy proxyFrom = from.Proxy;
			IConnectionProxy proxySiblingFrom = null;
			if (siblingFrom != null)
			{
				proxySiblingFrom = siblingFrom.Proxy;
			}

			// The state is assigned before Init, so a transition started inside Init replaces it;
			// a C# lock is reentrant, so that nested call on the same proxy does not deadlock.
			lock (proxyFrom.GetSync())
			{
				proxyFrom.HAConnState = to;
				to.Init();

				// The sibling is skipped when it is absent or already in the target state, so its
				// Init does not run twice.
				if (proxySiblingFrom != null && proxySiblingFrom.HAConnState != siblingTo)
				{
					proxySiblingFrom.HAConnState = siblingTo;

					siblingTo.Init();
				}
			}
		}
	}
}
