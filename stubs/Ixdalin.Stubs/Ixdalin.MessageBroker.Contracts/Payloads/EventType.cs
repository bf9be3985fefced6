// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System.Collections.Generic;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// An event type of a domain, with the names of its categories.
    /// </summary>
    public class EventType
    {
        public string Id { get; set; }

        public string DomainId { get; set; }

        public string Name { get; set; }

        public List<string> Categories { get; set; } = new List<string>();
    }
}
