// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// The name of an authorization.
    /// </summary>
    public class AuthorizationInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
