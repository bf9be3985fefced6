// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
namespace Ixdalin.MessageBroker.Contracts.RequestResponse.KeyValues
{
    public interface IKeyValueResponse
    {
        string Value { get; }
    }
}
