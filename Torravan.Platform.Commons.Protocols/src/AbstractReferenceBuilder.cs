namespace Torravan.Platform.Commons.Protocols
{
	/// <summary>
	/// The abstract base type for all ReferenceBuilders in the Platform SDK.
	/// </summary>
	public abstract class AbstractReferenceBuilder : IReferenceBuilder
	{
		/// <summary>
		/// The creation and reference retrieval synchronizer.
		/// All this class's methods are synchronized on this object.
		/// </summary>
		protected readonly object syncRoot = null;

        /// <summary>
        /// Creates a new object and sets it as reference.
        /// </summary>
        /// <returns>The newly created reference.</returns>
        public abstract object CreateReference( );

        /// <summary>
        /// The default, protected constructor. The sync. root is set to this.
        /// </summary>
        protected AbstractReferenceBuilder( )
		{
			// With no explicit root, callers locking on the builder instance and on syncRoot share
			// one lock.
			syncRoot = this;
		}

		/// <summary>
		/// The protected, explicit synchronizer initialization constructor.
		/// </summary>
		/// <param name="syncRoot">The creation and reference retrieval synchronizer.</param>
		protected AbstractReferenceBuilder( object syncRoot)
		{
			// The given object is stored as is, so several builders can share one synchronizer.
			this.syncRoot = syncRoot;
		}

        /// <summary>
        /// Obtains the message's reference.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>The reference or null in case it is not IReferenceable.</returns>
        public virtual object RetrieveReference(IMessage message)
        {
            // A null message fails the type test too, so null input returns null instead of
            // throwing.
            if (message is IReferenceable)
            {
                var referenceable = (IReferenceable)message;
                return referenceable.RetrieveReference();
            }
            return null;
        }

        /// <summary>
        /// Updates the message's reference if it is IReferenceable.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="reference"></param>
        public virtual void UpdateReference(IMessage message, object reference)
        {
            if (message is IReferenceable)
            {
                var referenceable = (IReferenceable)message;
                referenceable.UpdateReference( reference );
            }
        }

        /// <summary>
        /// Updates the message's reference if it is IReferenceable.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>The message's new reference or null in case it is not IReferenceable.</returns>
        public virtual object UpdateReference(IMessage message)
        {
            if (message is IReferenceable)
            {
                // CreateReference runs only for IReferenceable messages, so other messages never
                // consume a new reference.
                var reference = CreateReference();
                // This goes through the virtual two-argument overload, so a subclass override of
                // it also applies here.
                UpdateReference( message, reference );
                return reference;
            }
            return null;
        }
    }
}
