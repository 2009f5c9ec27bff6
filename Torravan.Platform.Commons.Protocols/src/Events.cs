/*
 * Event argument types raised by channels. ErrorArgs carries an optional exception, and
 * ChannelArgs adds an endpoint; OpenedEventArgs and ClosedEventArgs build on ChannelArgs.
 * ClosedEventArgs also records the prior state and unsent-byte and emergency-close flags, which
 * code in this assembly sets after construction. NewChannelEventArgs holds the accepted
 * DuplexChannel only until it is disposed.
 */
using System;
using System.Text;

namespace Torravan.Platform.Commons.Protocols
{
	[Serializable]
	public class NewChannelEventArgs : EventArgs, IDisposable
	{
        private bool disposing;
        private DuplexChannel channel;

        public NewChannelEventArgs(DuplexChannel ch)
		{
			channel = ch;
		}

	    /// <summary>
		/// Gets the new channel.
		/// </summary>
		/// <value>The channel.</value>
		public DuplexChannel Channel
		{
			get { return channel; }
		}

        public void Dispose()
        {
            if (disposing)
            {
                return;
            }
            // Later Dispose calls return at once, and from here on Channel returns null.
            disposing = true;
            channel = null;
            GC.SuppressFinalize(this);
        }
    }

	/// <summary>
	/// Arguments for Error events.
	/// </summary>
	[Serializable]
	public class ErrorArgs : EventArgs
	{
		/// <summary>
		/// Private member variable that stores the exception passed to the constructor
		/// </summary>
		private System.Exception exception;

		/// <summary>
		/// A public constructor for the class <see cref="ErrorArgs"/> that takes only an exception type object as an argument
		/// </summary>
		/// <param name="exc">The cause.</param>
		public ErrorArgs(System.Exception exc) 
		{
			exception = exc;
		}

	    /// <summary>
		/// Gets the cause.
		/// </summary>
		/// <value>The cause.</value>
		public System.Exception Cause
		{
			get { return exception; }
		}

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.GetType());
            sb.Append(":\n");
            // With no cause, the text is only the type name followed by a colon and a newline.
            if (Cause != null)
            {
                sb.AppendFormat("Cause = {0}\n", Cause.ToString());
            }

            return sb.ToString();
        }
	}

    [Serializable]
    public class ChannelArgs : ErrorArgs
    {
        public Endpoint Endpoint
        {
            get;
            protected internal set;
        }

        public ChannelArgs(System.Exception exception)
            : this(exception, null)
        {
        }

        public ChannelArgs(System.Exception exception, Endpoint endpoint)
            : base(exception)
        {
            // The endpoint is cloned, so later changes to the caller's instance do not reach these
            // args. A null endpoint stays null, and a clone that is not an Endpoint also becomes
            // null.
            Endpoint = endpoint == null ? null : endpoint.Clone() as Endpoint;
        }

        public override string ToString()
        {
            // The base text ends in a newline, so the endpoint starts its own line; a null
            // Endpoint formats as an empty value.
            return base.ToString() + String.Format("Endpoint: {0}", Endpoint);
        }
    }

    [Serializable]
    public class OpenedEventArgs : ChannelArgs
    {
        public OpenedEventArgs(System.Exception exception)
            : base(exception)
        {
        }

        public OpenedEventArgs(System.Exception exception, Endpoint endpoint)
            : base(exception)
        {
            // Only the exception goes to the base, and the caller's endpoint is assigned without
            // cloning.
            Endpoint = endpoint;
        }
    }

	[Serializable]
	public class ClosedEventArgs : ChannelArgs
	{
        public ClosedEventArgs(ChannelState prevState, System.Exception exception)
            : this(prevState, exception, null)
		{
		}

        public ClosedEventArgs(ChannelState prevState, System.Exception exception, Endpoint endpoint)
            : base(exception, endpoint)
        {
			this.prevState = prevState;
		}

        private ChannelState prevState;
	    public ChannelState PreviousChannelState
		{
            get { return prevState; }
		}

        /// <summary>
        /// Defaults to false; UnsentBytes is set separately and is printed only when this is true.
        /// </summary>
        public bool HasUnsentBytes
        {
            get;
            internal set;
        }

        public int UnsentBytes
        {
            get;
            internal set;
        }

        public bool IsEmergencyClosed
        {
            get;
            internal set;
        }

        /// <summary>
        /// Does not call the base ToString, so Endpoint is left out of this text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.GetType());
            sb.Append(":\n");
            // The previous state is always printed, even when there is no cause.
            sb.AppendFormat("PreviousChannelState = {0}\n", prevState.ToString());
            if (Cause != null)
            {
                sb.AppendFormat("Cause = {0}\n", Cause.ToString());
            }
            if (HasUnsentBytes)
            {
                sb.AppendFormat("Has {0} unsent bytes\n", UnsentBytes);
            }
            if (IsEmergencyClosed)
            {
                sb.AppendLine("Channel was emergency closed");
            }

            return sb.ToString();
        }
    }

}
