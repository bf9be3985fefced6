// Stand-in for the maker's library Ixdalin.Ace.Authorization.Client: the caller's claims, taken as the sign-in service issued them.
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;

namespace Ixdalin.Ace.Authorization.Client
{
    /// <summary>
    /// Hands the caller's principal on unchanged: the sign-in stand-in issues the policy claims as they are required.
    /// </summary>
    public class ClaimsTransformation : IClaimsTransformation
    {
        public Task<ClaimsPrincipal> TransformAsync(ClaimsPrincipal principal) => Task.FromResult(principal);
    }
}
