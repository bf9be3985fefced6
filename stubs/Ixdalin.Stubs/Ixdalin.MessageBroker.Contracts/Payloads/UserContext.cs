// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System.Collections.Generic;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// The caller of a request: who it is and the domains granted to it.
    /// </summary>
    public class UserContext
    {
        public string UserName { get; set; }

        public List<string> DomainIds { get; set; } = new List<string>();
    }
}
