/*
 * Runs an event search for the current HTTP user. A filter is validated, mapped to a broker
 * request and sent through the request client, and each returned AMS event is converted to the API
 * Event model. Conversions run concurrently. Events the transformer returns as null, such as those
 * whose type is not cached, are dropped, so a page can hold fewer events than the limit. The
 * response's next cursor is returned for paging, and any failure after validation is logged and
 * rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ace.Authorization.Client.Extensions;
using Ixdalin.DialogManager.Api.Models;
using MassTransit;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Events;

namespace Ixdalin.DialogManager.Api.Application.Services.Events
{
    internal class EventsProvider : IEventsProvider
    {
        private readonly ILogger<EventsProvider> _logger;
        private readonly IEventsTransformer _eventTransformer;
        private readonly IRequestClient<IDialogManagerEventsRequest> _client;
        private readonly IHttpContextAccessor _httpContextAccessor;

        public EventsProvider(ILogger<EventsProvider> logger, IEventsTransformer eventTransformer, IRequestClient<IDialogManagerEventsRequest> client, IHttpContextAccessor httpContextAccessor)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventTransformer = eventTransformer ?? throw new ArgumentNullException(nameof(eventTransformer));
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
        }

        public async Task<EventQueryResponse> QueryAsync(EventFilterRequest filter, CancellationToken cancellationToken = default)
        {
            // Validation runs outside the try, so invalid-filter exceptions reach the caller
            // without being logged here.
            ValidateEventFilterRequest(filter);

            try
            {
                var eventRequest = CreateEventRequest(filter);

                var response = await _client.GetResponse<IEventsResponse>(eventRequest, cancellationToken);
                // The events are copied to a list so their count is known for logging and they are
                // enumerated only once.
                var amsEvents = response?.Message.Events.ToList();

                _logger.LogDebug($"Found {amsEvents.Count} events from Events Service.");

                // Select with ToList starts every transformation immediately. WhenAll then waits
                // for all of them and throws into the catch below if any one faulted.
                var tasks = amsEvents.Select(TransformEventAsync).ToList();
                await Task.WhenAll(tasks);

                // Results keep the order of the incoming events, minus any dropped nulls.
                var events = tasks.Select(x => x.GetAwaiter().GetResult()).Where(x => x != null).ToList();

                _logger.LogDebug($"{events.Count}/{amsEvents.Count} events are transformed from ams to events.");

                // NextCursor is null when the response carries no paging data.
                return new EventQueryResponse(events, response?.Message?.PagingResponse?.NextCursor);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                throw;
            }
        }

        private void ValidateEventFilterRequest(EventFilterRequest filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Limit must be at least 1; zero or a negative value throws before any request is
            // sent.
            if (filter.Limit <= 0)
            {
                throw new ArgumentException("Limit must be set to greater than or equal to 1");
            }

            // Time slot mode requires both bounds. Outside it, the bounds are optional but must
            // come as a pair, which the next two checks enforce.
            if (filter.TimeSlotMode)
            {
                if (!filter.FromDateTime.HasValue || !filter.UntilDateTime.HasValue)
                {
                    throw new ArgumentException("FromDateTime and/or UntilDateTime is missing");
                }
            }

            if (filter.FromDateTime.HasValue)
            {
                if (!filter.UntilDateTime.HasValue)
                {
                    throw new ArgumentException("UntilDateTime is missing");
                }
            }

            if (!filter.FromDateTime.HasValue)
            {
                if (filter.UntilDateTime.HasValue)
                {
                    throw new ArgumentException("FromDateTime is missing");
                }
            }

            if (filter.FromDateTime.HasValue)
            {
                if (filter.UntilDateTime.HasValue)
                {
                    // Equal bounds are rejected as well: From 10:00 with Until 10:00 throws, as
                    // does any Until earlier than From.
                    if (DateTimeOffset.Compare(filter.FromDateTime.Value, filter.UntilDateTime.Value) >= 0)
                    {
                        throw new ArgumentException("UntilDateTime should be greater than FromDateTime");
                    }
                }
            }
        }

        private EventRequest CreateEventRequest(EventFilterRequest filter)
        {
            var eventRequest = new EventRequest();

            eventRequest.EventTypeIds = filter.EventTypeIds?.ToList();
            // The filter's cursor and limit become the paging request, and Limit is already known
            // to be at least 1.
            eventRequest.PagingRequest = new PagingRequest(filter.Cursor, filter.Limit);
            // The user context comes from the current HTTP request, not from the filter.
            eventRequest.UserContext = _httpContextAccessor.GetUserContext();
            // Text filters are trimmed, and null ones stay null.
            eventRequest.DivisionId = filter.DivisionId?.Trim();
            eventRequest.FromDateTime = filter.FromDateTime;
            eventRequest.UntilDateTime = filter.UntilDateTime;
            eventRequest.Firstname = filter.Firstname?.Trim();
            eventRequest.Lastname = filter.Lastname?.Trim();
            eventRequest.PersonNo = filter.PersonNumber?.Trim();
            eventRequest.CardNo = filter.CardNumber?.Trim();
            eventRequest.UserName = filter.UserName?.Trim();
            eventRequest.DeviceName = filter.DeviceName?.Trim();
            eventRequest.AreaName = filter.AreaName?.Trim();
            eventRequest.TimeSlotMode = filter.TimeSlotMode;

            return eventRequest;
        }

        private Task<Models.Event> TransformEventAsync(AmsEvent amsEvent)
        {
            try
            {
                // This catch only sees exceptions thrown before the task is returned; faults
                // inside the task surface at WhenAll in QueryAsync.
                return _eventTransformer.TransformAsync(amsEvent);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while transforming AMS event");
                throw;
            }
        }

        /// <summary>
        /// Mutable broker message filled field by field in CreateEventRequest.
        /// </summary>
        private class EventRequest : IDialogManagerEventsRequest
        {
            public System.Collections.Generic.List<string> EventTypeIds { get; set; }

            public PagingRequest PagingRequest { get; set; }

            public UserContext UserContext { get; set; }

            public string DivisionId { get; set; }

            public DateTimeOffset? FromDateTime { get; set; }

            public DateTimeOffset? UntilDateTime { get; set; }

            public string Firstname { get; set; }

            public string Lastname { get; set; }

            public string PersonNo { get; set; }

            public string CardNo { get; set; }

            public string UserName { get; set; }

            public string DeviceName { get; set; }

            public string AreaName { get; set; }

            public bool TimeSlotMode { get; set; }
        }
    }
}
