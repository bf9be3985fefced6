// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
namespace Ixdalin.MessageBroker.Contracts.Commands.Versions
{
    /// <summary>
    /// Asks every service on the bus for its version.
    /// </summary>
    public interface ISendVersionCommand
    {
    }
}
