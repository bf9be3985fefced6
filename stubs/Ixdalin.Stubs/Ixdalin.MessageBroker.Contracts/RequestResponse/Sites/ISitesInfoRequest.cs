// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System;

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.Sites
{
    public interface ISitesInfoRequest
    {
        Guid? Id { get; }
    }
}
