using Ixdalin.MessageBroker.Contracts.Payloads;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.Domains
{
    /// <summary>
    /// Represents a service that provides capabilities for managing domains
    /// </summary>
    internal interface IDomainService
    {
        /// <summary>
        /// Both members take the user context, so results can differ per user.
        /// </summary>
        Task<IReadOnlyCollection<string>> GetActiveDomainsAsync(UserContext userContext);
        Task<bool> IsActiveAsync(string domainId, UserContext userContext);
    }
}
