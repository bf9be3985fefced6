// Stand-in for the maker's library Ixdalin.Ace.Authorization.Client: the caller's UserContext from its claims.
using System.Linq;
using Ixdalin.MessageBroker.Contracts.Payloads;
using Microsoft.AspNetCore.Http;

namespace Ixdalin.Ace.Authorization.Client.Extensions
{
    /// <summary>
    /// Builds the <see cref="UserContext" /> of the current caller: its name from the claim "client_id" (else "sub"), its domains from the claims "domain".
    /// </summary>
    public static class HttpContextAccessorExtensions
    {
        public static UserContext GetUserContext(this IHttpContextAccessor httpContextAccessor)
        {
            var user = httpContextAccessor.HttpContext?.User;

            return new UserContext
            {
                UserName = user?.FindFirst("client_id")?.Value ?? user?.FindFirst("sub")?.Value,
                DomainIds = user?.FindAll("domain").Select(x => x.Value).ToList() ?? new()
            };
        }
    }
}
