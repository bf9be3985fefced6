// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
namespace Ixdalin.MessageBroker.Contracts.Facts.Versions
{
    public interface IVersionFact
    {
        string Id { get; }

        string Name { get; }

        string Description { get; }

        bool IsApi { get; }

        string Version { get; }

        string ProductVersion { get; }
    }
}
