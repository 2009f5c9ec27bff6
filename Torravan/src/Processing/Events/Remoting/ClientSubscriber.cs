/*
 * Remotable subscriber that passes each element straight to the callback given at construction and
 * reports a null Filter. The lease object is what InitializeLifetimeService returns, and a null
 * lease, the one-argument constructor's default, gives the remoted object an unlimited lifetime
 * under .NET Remoting.
 */
using System;
using System.Security.Permissions;

namespace Torravan.Processing.Events.Remoting
{
	[Obsolete]
	public sealed class ClientSubscriber : MarshalByRefObject, IEventSubscriber
	{
		private readonly ProcessCallback m_processCallback;
		private object m_lifetimeLease;

		public ClientSubscriber(ProcessCallback processCallback) : this(processCallback, null)
		{
		}

		public ClientSubscriber(ProcessCallback processCallback, object lifetimeLease)
		{
			m_processCallback = processCallback;
			m_lifetimeLease = lifetimeLease;
		}

		public object LifetimeLease
		{
			get { return m_lifetimeLease; }
			set { m_lifetimeLease = value; }
		}

		public ICriteria Filter
		{
			get { return null; }
		}

		public void Process(object element)
		{
			m_processCallback(element);
		}

		[SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
		public override object InitializeLifetimeService()
		{
			return m_lifetimeLease;
		}
	}
}
