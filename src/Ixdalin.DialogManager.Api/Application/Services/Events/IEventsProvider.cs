using Ixdalin.DialogManager.Api.Models;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.Events
{
    /// <summary>
    /// Represents a provider of access management system events. 
    /// </summary>
    public interface IEventsProvider
    {
        /// <summary>
        /// Queries for access management system events.
        /// </summary>
        /// <param name="filter">Event filter request.</param>
        /// <param name="cancellationToken">Request cancellation token.</param>
        /// <returns>A task that evaluates to the query response.</returns>
        Task<EventQueryResponse> QueryAsync(EventFilterRequest filter, CancellationToken cancellationToken = default);
    }
}
