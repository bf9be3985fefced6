// Stand-in for the access management services: answers an event query.
namespace Ixdalin.StandIn.Consumers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Ixdalin.MessageBroker.Contracts.Payloads;
    using Ixdalin.MessageBroker.Contracts.RequestResponse;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.Events;
    using MassTransit;

    /// <summary>
    /// Answers the events of the caller's granted domains that match every filter of the request, newest first, one page after the cursor (an offset).
    /// </summary>
    public class EventsConsumer : IConsumer<IDialogManagerEventsRequest>
    {
        private readonly SeedData _seed;

        public EventsConsumer(SeedData seed) => _seed = seed;

        public Task Consume(ConsumeContext<IDialogManagerEventsRequest> context)
        {
            var r = context.Message;
            lock (_seed)
            {
                var events = _seed.Events
                    .Where(e => r.UserContext?.DomainIds?.Contains(e.DomainId) == true)
                    .Where(e => r.EventTypeIds == null || r.EventTypeIds.Count == 0 || r.EventTypeIds.Contains(e.EventTypeId))
                    .Where(e => InTime(r, e.CreationTime))
                    .Where(e => Matches(r.Firstname, e.PersonFirstName) && Matches(r.Lastname, e.PersonLastName)
                        && Matches(r.PersonNo, e.PersonNo) && Matches(r.CardNo, e.CredentialNo)
                        && Matches(r.DeviceName, e.DeviceName) && Matches(r.AreaName, e.AreaName)
                        && Matches(r.UserName, e.Properties.GetValueOrDefault("username"))
                        && Matches(r.DivisionId, e.Properties.GetValueOrDefault("divisionid")))
                    .OrderByDescending(e => e.CreationTime)
                    .ToList();

                int.TryParse(r.PagingRequest?.Cursor, out var offset);
                var limit = r.PagingRequest?.Limit ?? events.Count;
                var next = offset + limit;

                return context.RespondAsync<IEventsResponse>(new
                {
                    Events = events.Skip(offset).Take(limit).ToList(),
                    PagingResponse = new PagingResponse { NextCursor = next < events.Count ? next.ToString(CultureInfo.InvariantCulture) : null }
                });
            }
        }

        private static bool InTime(IDialogManagerEventsRequest r, DateTimeOffset time)
        {
            if (!r.FromDateTime.HasValue || !r.UntilDateTime.HasValue)
            {
                return true;
            }

            // In time slot mode the window is the time of day between from and until, on each day from the one to the other.
            var from = r.FromDateTime.Value;
            var until = r.UntilDateTime.Value;
            return r.TimeSlotMode
                ? time.Date >= from.Date && time.Date <= until.Date && time.TimeOfDay >= from.TimeOfDay && time.TimeOfDay <= until.TimeOfDay
                : time >= from && time <= until;
        }

        private static bool Matches(string filter, string value) =>
            string.IsNullOrEmpty(filter) || value?.Contains(filter, StringComparison.OrdinalIgnoreCase) == true;
    }
}
