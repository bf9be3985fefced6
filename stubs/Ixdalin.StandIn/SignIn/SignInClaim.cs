// Stand-in for the sign-in service: a claim that a client's tokens carry.
namespace Ixdalin.StandIn.SignIn
{
    /// <summary>
    /// A claim that a client's tokens carry.
    /// </summary>
    public class SignInClaim
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }
}
