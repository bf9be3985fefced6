using Ixdalin.DialogManager.Api.Models;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EventType = Ixdalin.DialogManager.Api.Models.EventType;

namespace Ixdalin.DialogManager.Api.Application.Services.EventTypes
{
    /// <summary>
    /// Represents a provider of event types.
    /// </summary>
    public interface IEventTypesProvider
    {
        /// <summary>
        /// Gets all possible event types.
        /// </summary>
        /// <param name="userContext">The user context to get visible event types for.</param>
        /// <param name="domainId">The domain id to filter event types for.</param>
        /// <returns>Collection of event types.</returns>
        Task<IEnumerable<EventType>> GetEventTypesAsync(UserContext userContext, string domainId = null, CancellationToken cancellationToken = default);
    }
}
