/*
 * Keeps an in-memory map from event type id to event type, loaded on first use and shared by all
 * later calls on the same instance. Each public method first runs EnsureInitializedAsync, whose
 * one-slot semaphore lets a single caller load the map while the others wait. The load uses the
 * user context of whichever HTTP request triggers it, so later callers read the types visible to
 * that first user. A failed or empty load is logged and leaves the map null, so the next call
 * tries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Ace.Authorization.Client.Extensions;
using Ixdalin.DialogManager.Api.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Ixdalin.MessageBroker.Contracts.Payloads;
using EventType = Ixdalin.DialogManager.Api.Models.EventType;

namespace Ixdalin.DialogManager.Api.Application.Services.EventTypes
{
    internal class CachedEventTypesProvider : ICachedEventTypesProvider
    {
        private readonly ILogger<CachedEventTypesProvider> _logger;
        private readonly IEventTypesProvider _eventTypesProvider;
        private readonly IHttpContextAccessor _httpContextAccessor;
        /// <summary>
        /// An initial count of 1 makes this an async mutex around the first load of
        /// _eventIdToEventType.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1);
        private Dictionary<string, EventType> _eventIdToEventType;

        public CachedEventTypesProvider(ILogger<CachedEventTypesProvider> logger, IEventTypesProvider eventTypesProvider, IHttpContextAccessor httpContextAccessor)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventTypesProvider = eventTypesProvider ?? throw new ArgumentNullException(nameof(eventTypesProvider));
            _httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
        }

        public async Task<IEnumerable<EventType>> GetEventTypesAsync(string domainId = null, CancellationToken cancellationToken = default)
        {
            await EnsureInitializedAsync(cancellationToken);

            // A map that is still null after initialization means the load failed, and an empty
            // list is returned instead of an exception.
            if (_eventIdToEventType == null)
            {
                return new List<EventType>();
            }

            // Domain filtering runs on the cached values, so a domain-specific query sends no
            // further remote request.
            return string.IsNullOrEmpty(domainId)
                ? _eventIdToEventType.Values.ToList()
                : _eventIdToEventType.Values.Where(x => x.DomainId == domainId).ToList();
        }

        public async Task<EventType> GetEventTypeAsync(string key, CancellationToken cancellationToken = default)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            await EnsureInitializedAsync(cancellationToken);

            try
            {
                if (_eventIdToEventType != null && _eventIdToEventType.TryGetValue(key, out var eventType))
                    return eventType;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to query event type");
            }

            return null;
        }

        private async Task EnsureInitializedAsync(CancellationToken cancellationToken = default)
        {
            await _lock.WaitAsync(cancellationToken);

            try
            {
                if (_eventIdToEventType == null)
                {
                    UserContext userContext = _httpContextAccessor.GetUserContext();
                    List<EventType> foundEventTypes = (await _eventTypesProvider.GetEventTypesAsync(userContext, null, cancellationToken)).ToList();

                    if (foundEventTypes.Count == 0)
                    {
                        // This exception is caught below, so an empty result leaves the map null
                        // rather than caching an empty dictionary.
                        throw new InvalidOperationException("There were no event types found! Failed to query event types");
                    }

                    // ToDictionary throws on a duplicate id, and that exception is also caught and
                    // logged, leaving the cache unset.
                    _eventIdToEventType = foundEventTypes.ToDictionary(x => x.Id);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
            }
            finally
            {
                _lock.Release();
            }
        }
    }
}
