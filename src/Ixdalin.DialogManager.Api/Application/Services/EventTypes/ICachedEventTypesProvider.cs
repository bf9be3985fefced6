using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.DialogManager.Api.Models;

namespace Ixdalin.DialogManager.Api.Application.Services.EventTypes
{
    /// <summary>
    /// Represents a provider of cached event types.
    /// </summary>
    internal interface ICachedEventTypesProvider
    {
        /// <summary>
        /// Gets all possible event types.
        /// </summary>
        /// <param name="domainId">The domain id to filter event types for.</param>
        /// <returns>Collection of event types.</returns>
        Task<IEnumerable<EventType>> GetEventTypesAsync(string domainId = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets an event type for a given key.
        /// </summary>
        /// <param name="key">Key of the event type to retrieve.</param>
        /// <returns>Event type for a given key.</returns>
        Task<EventType> GetEventTypeAsync(string key, CancellationToken cancellationToken = default);
    }
}
