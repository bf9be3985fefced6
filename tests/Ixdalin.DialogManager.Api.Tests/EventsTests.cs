namespace Ixdalin.DialogManager.Api.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http.Json;
    using System.Security.Claims;
    using System.Threading.Tasks;
    using Ixdalin.DialogManager.Api.Application.Services.Events;
    using Ixdalin.DialogManager.Api.Application.Services.EventTypes;
    using Ixdalin.DialogManager.Api.Models;
    using Ixdalin.MessageBroker.Contracts.Payloads;
    using Microsoft.AspNetCore.Http;
    using Microsoft.Extensions.DependencyInjection;
    using Xunit;
    using EventType = Ixdalin.DialogManager.Api.Models.EventType;

    /// <summary>
    /// Runs one at a time with the other classes of the collection, on one shared service whose
    /// HttpContext accessor QueryAsCallerOfAsync changes.
    /// </summary>
    [Collection(nameof(ServiceCollection))]
    public class EventsTests
    {
        private readonly ServiceFixture _service;

        public EventsTests(ServiceFixture service) => _service = service;

        [Fact]
        public async Task EventTypes_AreThoseOfTheGrantedDomains()
        {
            var eventTypes = await _service.Operator.GetFromJsonAsync<List<EventType>>("api/EventTypes/EventTypes");

            // Sorted, so the order of the answer does not matter; the categories below are
            // compared in order.
            Assert.Equal(new[] { "access-denied", "access-granted", "door-forced", "door-held" }, eventTypes.Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { "Alarm", "Door" }, eventTypes.Single(x => x.Id == "door-forced").EventCategories.Select(x => x.Name));
        }

        [Fact]
        public async Task EventTypes_OfADomainThatIsNotGranted_AreNone()
        {
            using var scope = _service.Host.Services.CreateScope();
            var provider = scope.ServiceProvider.GetRequiredService<IEventTypesProvider>();
            // The initializer adds to the list DomainIds already holds, so that list must not be
            // null.
            var userContext = new UserContext { DomainIds = { "domain-north" } };

            Assert.Empty(await provider.GetEventTypesAsync(userContext, "domain-south"));
            Assert.Equal(2, (await provider.GetEventTypesAsync(userContext, "domain-north")).Count());
        }

        [Fact]
        public async Task EventCategories_AreDistinct()
        {
            var categories = await _service.Operator.GetFromJsonAsync<List<EventCategory>>("api/EventCategory/EventCategories");

            Assert.Equal(new[] { "Access", "Alarm", "Door", "Information" }, categories.Select(x => x.Name).OrderBy(x => x));
        }

        [Fact]
        public async Task Query_PagesByTheCursor_AndNamesEventsByTheirType()
        {
            var first = await QueryAsync(new EventFilterRequest { Limit = 3 });
            // Each page reads 3 events. The first drops one, shows 2, and its cursor "3" moves
            // past all three read.
            var second = await QueryAsync(new EventFilterRequest { Limit = 3, Cursor = first.NextCursor });

            // The newest event has a type that is not known: it is dropped.
            Assert.Equal(new[] { "Door held open", "Door forced open" }, first.Events.Select(x => x.EventType));
            Assert.Equal("3", first.NextCursor);
            Assert.Equal(new[] { "Access granted", "Access denied", "Access granted" }, second.Events.Select(x => x.EventType));
            Assert.Null(second.NextCursor);
            Assert.Equal("Entrances", second.Events[0].DeviceGroup);
        }

        [Fact]
        public async Task Query_NamesTheEventsOfEachCallersOwnDomains()
        {
            // Whoever asks first, each caller's events are named by the event types of its own domains.
            Assert.Equal(new[] { "Door held open" }, await QueryAsCallerOfAsync("domain-south"));
            // Asked after domain-south, so a name kept from the first caller would show here.
            Assert.Equal(new[] { "Reader offline" }, await QueryAsCallerOfAsync("domain-east"));
        }

        [Fact]
        public async Task Query_HandsOnEachFilterTrimmed()
        {
            // Lastname has spaces around it and matches only once trimmed. All filters together
            // leave one event.
            var response = await QueryAsync(new EventFilterRequest
            {
                Limit = 10,
                Lastname = " Keller ",
                CardNumber = "C-5002",
                DeviceName = "Main entrance",
                DivisionId = "div-2",
                EventTypeIds = new[] { "access-granted" },
                FromDateTime = System.DateTimeOffset.Parse("2026-12-02T00:00:00Z"),
                UntilDateTime = System.DateTimeOffset.Parse("2026-12-03T00:00:00Z")
            });

            Assert.Equal("6f1a5c1e-0003-4a51-9d1c-000000000003", Assert.Single(response.Events).Id.ToString());
        }

        /// <summary>
        /// Each case breaks one rule. Contains lets the error body carry more than the message.
        /// </summary>
        [Theory]
        [InlineData("{\"limit\":0}", "Limit must be set to greater than or equal to 1")]
        [InlineData("{\"limit\":1,\"timeSlotMode\":true}", "FromDateTime and/or UntilDateTime is missing")]
        [InlineData("{\"limit\":1,\"fromDateTime\":\"2026-12-01T00:00:00Z\"}", "UntilDateTime is missing")]
        [InlineData("{\"limit\":1,\"untilDateTime\":\"2026-12-01T00:00:00Z\"}", "FromDateTime is missing")]
        [InlineData("{\"limit\":1,\"fromDateTime\":\"2026-12-02T00:00:00Z\",\"untilDateTime\":\"2026-12-01T00:00:00Z\"}", "UntilDateTime should be greater than FromDateTime")]
        public async Task Query_WithAFaultyFilter_IsRefused(string filter, string message)
        {
            // Raw JSON sends only the named fields, whereas a serialized EventFilterRequest would
            // send every property with its default.
            var response = await _service.Operator.PostAsync("api/Events/query", new System.Net.Http.StringContent(filter, System.Text.Encoding.UTF8, "application/json"));

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Contains(message, await response.Content.ReadAsStringAsync());
        }

        private async Task<IEnumerable<string>> QueryAsCallerOfAsync(string domainId)
        {
            // The provider is called directly, not over HTTP, so the caller is set by hand on the
            // shared accessor.
            _service.Host.Services.GetRequiredService<IHttpContextAccessor>().HttpContext =
                new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("domain", domainId) })) };
            using var scope = _service.Host.Services.CreateScope();
            var response = await scope.ServiceProvider.GetRequiredService<IEventsProvider>().QueryAsync(new EventFilterRequest { Limit = 1 });

            return response.Events.Select(x => x.EventType);
        }

        private async Task<EventQueryResponse> QueryAsync(EventFilterRequest filter)
        {
            var response = await _service.Operator.PostAsJsonAsync("api/Events/query", filter);
            // Throws on a refused filter, so the failure shows here rather than as a read of an
            // error body.
            response.EnsureSuccessStatusCode();

            return await response.Content.ReadFromJsonAsync<EventQueryResponse>();
        }
    }
}
