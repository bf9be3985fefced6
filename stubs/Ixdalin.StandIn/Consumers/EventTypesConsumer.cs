// Stand-in for the access management services: answers the event types of a domain.
namespace Ixdalin.StandIn.Consumers
{
    using System.Linq;
    using System.Threading.Tasks;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.EventTypes;
    using MassTransit;

    /// <summary>
    /// Answers the event types of the requested domain.
    /// </summary>
    public class EventTypesConsumer : IConsumer<IEventTypesRequest>
    {
        private readonly SeedData _seed;

        public EventTypesConsumer(SeedData seed) => _seed = seed;

        public Task Consume(ConsumeContext<IEventTypesRequest> context)
        {
            lock (_seed)
            {
                var eventTypes = _seed.EventTypes.Where(x => x.DomainId == context.Message.DomainId).ToList();
                return context.RespondAsync<IEventTypesResponse>(new { EventTypes = eventTypes });
            }
        }
    }
}
