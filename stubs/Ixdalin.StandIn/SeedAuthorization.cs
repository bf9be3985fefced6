// Stand-in for the access management services: an authorization with the doors and door groups that it opens.
namespace Ixdalin.StandIn
{
    using System.Collections.Generic;
    using Ixdalin.MessageBroker.Contracts.Payloads;

    /// <summary>
    /// An authorization with the doors and door groups that it opens.
    /// </summary>
    public class SeedAuthorization : AuthorizationInfo
    {
        public List<string> Doors { get; set; } = new();

        public List<string> DoorGroups { get; set; } = new();
    }
}
