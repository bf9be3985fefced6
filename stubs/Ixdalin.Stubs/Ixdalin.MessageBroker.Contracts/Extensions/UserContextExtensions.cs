// Stand-in for the maker's library Ixdalin.MessageBroker.Contracts: reads the domains granted in a UserContext.
using System.Collections.Generic;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.MessageBroker.Contracts.Extensions
{
    /// <summary>
    /// Reads the granted domains of a <see cref="UserContext" />.
    /// </summary>
    public static class UserContextExtensions
    {
        public static IReadOnlyCollection<string> GetGrantedDomainIds(this UserContext userContext) =>
            userContext.DomainIds?.AsReadOnly() ?? new List<string>().AsReadOnly();

        public static bool IsDomainGranted(this UserContext userContext, string domainId) =>
            userContext.DomainIds?.Contains(domainId) == true;
    }
}
