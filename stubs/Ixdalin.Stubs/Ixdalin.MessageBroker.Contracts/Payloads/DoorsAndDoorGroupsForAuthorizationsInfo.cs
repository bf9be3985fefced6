// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// How many doors and door groups a set of authorizations opens.
    /// </summary>
    public class DoorsAndDoorGroupsForAuthorizationsInfo
    {
        public int NumberOfDoors { get; set; }

        public int NumberOfDoorGroups { get; set; }
    }
}
