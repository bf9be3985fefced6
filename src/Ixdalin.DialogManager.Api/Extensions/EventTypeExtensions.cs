using System.Linq;
using Ixdalin.DialogManager.Api.Models;

namespace Ixdalin.DialogManager.Api.Extensions
{
    /// <summary>
    /// Transforms the event types of the bus into the API's.
    /// </summary>
    internal static class EventTypeExtensions
    {
        public static EventType TransformToEventType(this MessageBroker.Contracts.Payloads.EventType eventType) => new EventType
        {
            Id = eventType.Id,
            DomainId = eventType.DomainId,
            Name = eventType.Name,
            EventCategories = eventType.Categories?.Select(x => new EventCategory { Name = x }).ToList() ?? new()
        };
    }
}
