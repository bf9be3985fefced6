/*
 * Fetches event types over the message broker, one request per domain, and converts them to the
 * API model. GetDomainsAsync first resolves which domains to query. With no id it uses all domains
 * the user is granted; with an id it uses that id if granted, and otherwise none. Per-domain
 * requests run concurrently, and a domain whose broker call fails adds nothing instead of failing
 * the whole call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.DialogManager.Api.Application.Services.Domains;
using Ixdalin.DialogManager.Api.Extensions;
using Ixdalin.DialogManager.Api.Models;
using MassTransit;
using Microsoft.Extensions.Logging;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Ixdalin.MessageBroker.Contracts.RequestResponse.EventTypes;
using EventType = Ixdalin.DialogManager.Api.Models.EventType;

namespace Ixdalin.DialogManager.Api.Application.Services.EventTypes
{
    internal class EventTypesProvider : IEventTypesProvider
    {
        private readonly ILogger<EventTypesProvider> _logger;
        private readonly IRequestClient<IEventTypesRequest> _requestClient;
        private readonly IDomainService _domainsService;

        public EventTypesProvider(ILogger<EventTypesProvider> logger, IRequestClient<IEventTypesRequest> requestClient, IDomainService domainsService)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
            _domainsService = domainsService ?? throw new ArgumentNullException(nameof(domainsService));
        }

        public async Task<IEnumerable<EventType>> GetEventTypesAsync(UserContext userContext, string domainId = null, CancellationToken cancellationToken = default)
        {
            if (userContext == null)
            {
                throw new ArgumentNullException(nameof(userContext));
            }

            var domains = await GetDomainsAsync(domainId, userContext);

            // ToList starts every request once, here. Without it, the lazy Select would start a
            // fresh set of requests each time it is enumerated, in WhenAll and again in
            // SelectMany.
            var tasks = domains.Select(x => QueryEventTypes(userContext, x, cancellationToken)).ToList();

            await Task.WhenAll(tasks);

            // WhenAll has already completed every task, so GetResult returns without blocking.
            var eventTypes = tasks.SelectMany(x => x.GetAwaiter().GetResult()).ToList();

            return eventTypes.Select(e => e.TransformToEventType()).ToList();
        }

        private async Task<IEnumerable<Ixdalin.MessageBroker.Contracts.Payloads.EventType>> QueryEventTypes(UserContext userContext, string domainId, CancellationToken cancellationToken = default)
        {
            var request = new EventTypeRequest(userContext, domainId);

            try
            {
                var response = await _requestClient.GetResponse<IEventTypesResponse>(request, cancellationToken);

                // The response is filtered again to the requested domain, dropping types for other
                // domains. A missing response, message or list yields an empty list.
                return response?.Message?.EventTypes?.Where(x => x.DomainId == domainId)?.ToList() ?? Array.Empty<Ixdalin.MessageBroker.Contracts.Payloads.EventType>().ToList();
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "Failed to request event types for domainId: '{0}'", domainId);
            }

            return Array.Empty<Ixdalin.MessageBroker.Contracts.Payloads.EventType>();
        }

        private async Task<IReadOnlyCollection<string>> GetDomainsAsync(string domainId, UserContext userContext)
        {
            // Example: with no domainId and grants A and B this gives [A, B]. With domainId C that
            // is not granted it gives an empty array, so no request is sent and the result is
            // empty.
            return string.IsNullOrEmpty(domainId)
                ? await _domainsService.GetActiveDomainsAsync(userContext)
                : await _domainsService.IsActiveAsync(domainId, userContext)
                    ? new[] { domainId }
                    : Array.Empty<string>();
        }

        /// <summary>
        /// Request message carrying only the domain and user context; the other contract properties
        /// stay null.
        /// </summary>
        private class EventTypeRequest : IEventTypesRequest
        {
            public EventTypeRequest(UserContext userContext, string domainId)
            {
                // This constructor runs before the try in QueryEventTypes, so an empty domain id
                // throws to the caller rather than being logged.
                if (string.IsNullOrEmpty(domainId))
                {
                    throw new ArgumentNullException(nameof(domainId));
                }
                DomainId = domainId;
                UserContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
            }

            public string DomainId { get; }

            public string EventTypeId { get; }

            public string Name { get; }

            public string Category { get; }

            public string Tag { get; }

            public UserContext UserContext { get; }

            public PagingRequest PagingRequest { get; }
        }
    }
}
