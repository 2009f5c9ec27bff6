/*
 * A subscriber whose handling is carried by a single Action<T> delegate.
 */
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using System;

namespace Torravan.Enterprise.Model.ComponentModel
{
	public interface IDelegateSubscriber<T> : ISubscriber<T>
	{
		Action<T> Handler { get; }
	}
}
