/*
 * Converts an AMS event from the broker into the API Event model, replacing its event type id with
 * the type's name from the cached event types provider. A null input or an unknown type id is
 * logged as a warning and gives null, which EventsProvider filters out.
 */
using System;
using System.Threading.Tasks;
using Ixdalin.DialogManager.Api.Application.Services.EventTypes;
using Ixdalin.DialogManager.Api.Models;
using Microsoft.Extensions.Logging;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.DialogManager.Api.Application.Services.Events
{
    internal class EventsTransformer : IEventsTransformer
    {
        private readonly ILogger<EventsTransformer> _logger;
        private readonly ICachedEventTypesProvider _cachedEventTypesProvider;

        public EventsTransformer(ILogger<EventsTransformer> logger, ICachedEventTypesProvider cachedEventTypesProvider)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _cachedEventTypesProvider = cachedEventTypesProvider ?? throw new ArgumentNullException(nameof(cachedEventTypesProvider));
        }

        public async Task<Models.Event> TransformAsync(AmsEvent amsEvent)
        {
            if (amsEvent == null)
            {
                _logger.LogWarning("AmsEvent input is null");

                return null;
            }

            // A null EventTypeId makes GetEventTypeAsync throw ArgumentNullException, which is not
            // caught here.
            var eventType = await _cachedEventTypesProvider.GetEventTypeAsync(amsEvent.EventTypeId);

            if (eventType == null)
            {
                _logger.LogWarning("EventType not found in cache for given event type id: {0}", amsEvent.EventTypeId);

                return null;
            }

            // If the property is absent, deviceGroup stays null and the event is built without a
            // device group.
            amsEvent.Properties.TryGetValue("devicegroups.displaytext", out var deviceGroup);

            // The full property bag is passed as well, so the device group value appears both on
            // its own and inside Properties.
            return new Models.Event(
                amsEvent.EventGuid,
                amsEvent.CreationTime,
                amsEvent.LogTime,
                eventType.Name,
                amsEvent.WorkstationName,
                amsEvent.Text,
                amsEvent.PersonFirstName,
                amsEvent.PersonLastName,
                amsEvent.PersonNo,
                amsEvent.CredentialNo,
                amsEvent.DeviceId,
                amsEvent.DeviceName,
                amsEvent.AreaId,
                amsEvent.AreaName,
                deviceGroup,
                amsEvent.DomainId,
                amsEvent.Properties);
        }
    }
}
