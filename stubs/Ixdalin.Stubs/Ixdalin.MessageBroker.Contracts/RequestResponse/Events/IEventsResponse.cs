// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System.Collections.Generic;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Events
{
    public interface IEventsResponse
    {
        IReadOnlyList<AmsEvent> Events { get; }

        PagingResponse PagingResponse { get; }
    }
}
