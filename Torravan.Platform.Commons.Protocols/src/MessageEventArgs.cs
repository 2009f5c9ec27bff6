/*
 * Carries a message to event handlers; Dispose runs once, disposing the message if it is
 * disposable, then dropping it.
 */
using System;

namespace Torravan.Platform.Commons.Protocols
{
	[Serializable]
	public class MessageEventArgs : EventArgs, IDisposable
	{
		private IMessage msg = null;
		private bool disposing = false;

		public MessageEventArgs(object state)
		{
			// A state that is not an IMessage leaves Message null.
			msg = state as IMessage;
		}

		public IMessage Message
		{
			get { return msg; }
		}

		public void Dispose()
		{
			if (!disposing)
			{
				disposing = true;
				if (msg is IDisposable)
					(msg as IDisposable).Dispose();
				msg = null;
				GC.SuppressFinalize(this);
			}
		}
	}
}
