using Ixdalin.DialogManager.Api.Models;
using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.Events
{
    /// <summary>
    /// Defines service that convert AmsEvent in the Event type.
    /// </summary>
    internal interface IEventsTransformer
    {
        /// <summary>
        /// Gets the event based on the AmsEvent.
        /// </summary>
        /// <returns>Event</returns>
        Task<Event> TransformAsync(AmsEvent amsEvent);
    }
}
