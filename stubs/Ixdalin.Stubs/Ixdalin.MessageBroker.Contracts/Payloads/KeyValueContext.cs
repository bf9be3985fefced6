// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    /// <summary>
    /// The scope of a stored key-value pair.
    /// </summary>
    public class KeyValueContext
    {
    }
}
