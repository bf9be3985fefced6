/*
 * Builds the set of event categories a user can see. It fetches every event type visible to the
 * user across all granted domains and gathers the categories attached to each type. Categories
 * shared by several types are deduplicated with EventCategoryEqualityComparer, so what counts as a
 * duplicate depends on that comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.DialogManager.Api.Application.Services.EventTypes;
using Ixdalin.DialogManager.Api.Infrastructure;
using Ixdalin.DialogManager.Api.Models;
using Microsoft.Extensions.Logging;
using Ixdalin.MessageBroker.Contracts.Payloads;
using EventType = Ixdalin.DialogManager.Api.Models.EventType;
using EventCategory = Ixdalin.DialogManager.Api.Models.EventCategory;

namespace Ixdalin.DialogManager.Api.Application.Services.EventCategories
{
    internal class EventCategoryProvider : IEventCategoryProvider
    {
        private readonly ILogger<EventCategoryProvider> _logger;
        private readonly IEventTypesProvider _eventTypesProvider;

        public EventCategoryProvider(ILogger<EventCategoryProvider> logger, IEventTypesProvider eventTypesProvider)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventTypesProvider = eventTypesProvider ?? throw new ArgumentNullException(nameof(eventTypesProvider));
        }

        public async Task<IEnumerable<EventCategory>> GetEventCategoriesAsync(UserContext userContext, CancellationToken cancellationToken = default)
        {
            if (userContext == null)
            {
                throw new ArgumentNullException(nameof(userContext));
            }

            // No domain id is passed, so the event types provider queries every domain active for
            // this user.
            var eventTypes = await _eventTypesProvider.GetEventTypesAsync(userContext, cancellationToken: cancellationToken);

            List<EventCategory> eventCategories = new List<EventCategory>();
            foreach (EventType eventType in eventTypes)
            {
                eventCategories.AddRange(eventType.EventCategories);
            }

            // Distinct keeps the first occurrence of each category, so the result follows the
            // order in which the types and their categories were returned.
            var distinctEventCategories = eventCategories.Distinct(new EventCategoryEqualityComparer()).ToList();

            _logger.LogDebug("Found {0} categories", distinctEventCategories.Count);

            return distinctEventCategories;
        }
    }
}
