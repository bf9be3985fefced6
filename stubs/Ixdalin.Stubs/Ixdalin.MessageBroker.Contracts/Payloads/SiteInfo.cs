// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// A site of the access management system.
    /// </summary>
    public class SiteInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
