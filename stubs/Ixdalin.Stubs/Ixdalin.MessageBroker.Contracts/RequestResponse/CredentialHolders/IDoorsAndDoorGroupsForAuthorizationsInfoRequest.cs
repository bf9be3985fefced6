// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System;
using System.Collections.Generic;

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders
{
    public interface IDoorsAndDoorGroupsForAuthorizationsInfoRequest
    {
        IReadOnlyList<Guid> AuthorizationIds { get; }
    }
}
