// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using System;
using System.Collections.Generic;

namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// An event of the access management system.
    /// </summary>
    public class AmsEvent
    {
        public Guid EventGuid { get; set; }

        public DateTimeOffset CreationTime { get; set; }

        public DateTimeOffset LogTime { get; set; }

        public string EventTypeId { get; set; }

        public string WorkstationName { get; set; }

        public string Text { get; set; }

        public string PersonFirstName { get; set; }

        public string PersonLastName { get; set; }

        public string PersonNo { get; set; }

        public string CredentialNo { get; set; }

        public string DeviceId { get; set; }

        public string DeviceName { get; set; }

        public string AreaId { get; set; }

        public string AreaName { get; set; }

        public string DomainId { get; set; }

        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }
}
