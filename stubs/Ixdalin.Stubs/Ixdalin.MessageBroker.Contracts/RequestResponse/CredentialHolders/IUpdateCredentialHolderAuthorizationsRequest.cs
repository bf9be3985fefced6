// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: a message type of the bus, with the members its callers use.
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders
{
    public interface IUpdateCredentialHolderAuthorizationsRequest
    {
        CredentialHolderAuthorization CredentialHolderAuthorization { get; }
    }
}
