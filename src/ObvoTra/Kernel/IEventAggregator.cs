using System;

namespace ObvoTra.Kernel
{
    /// <summary>
    /// The event hub: Publish hands an event to every subscriber of a type the event is.
    /// </summary>
    public interface IEventAggregator
    {
        IObservable<TEvent> GetEvent<TEvent>();
        void Publish<TEvent>(TEvent evt);
    }
}
