// Stand-in for the sign-in service: a client that may ask for tokens, with the claims that its tokens carry.
namespace Ixdalin.StandIn.SignIn
{
    using System.Collections.Generic;

    /// <summary>
    /// A client of the sign-in service, from the settings' SignIn:Clients section.
    /// </summary>
    public class SignInClient
    {
        public string Secret { get; set; }

        public List<SignInClaim> Claims { get; set; } = new();
    }
}
