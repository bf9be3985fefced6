// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// An authorization granted to a credential holder.
    /// </summary>
    public class CredentialHolderAuthorization
    {
        public Guid Id { get; set; }

        public string CredentialHolderId { get; set; }

        public Guid AuthorizationId { get; set; }

        public DateTimeOffset? ValidFrom { get; set; }

        public DateTimeOffset? ValidUntil { get; set; }
    }
}
