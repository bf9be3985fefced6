// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.EventTypes
{
    public interface IEventTypesRequest
    {
        string DomainId { get; }

        string EventTypeId { get; }

        string Name { get; }

        string Category { get; }

        string Tag { get; }

        UserContext UserContext { get; }

        PagingRequest PagingRequest { get; }
    }
}
