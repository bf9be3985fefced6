using Ixdalin.DialogManager.Api.Models;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.EventCategories
{
    /// <summary>
    /// Represents an event category provider. 
    /// </summary>
    public interface IEventCategoryProvider
    {
        /// <summary>
        /// Gets all the event categories.
        /// </summary>
        /// <param name="userContext">User context of user requesting the list.</param>
        /// <param name="cancellationToken">Request cancellation token.</param>
        /// <returns>A task that evaluates to all the event categories.</returns>
        Task<IEnumerable<EventCategory>> GetEventCategoriesAsync(UserContext userContext, CancellationToken cancellationToken = default);
    }
}
