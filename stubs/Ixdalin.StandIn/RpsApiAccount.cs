// Stand-in for the RPS-API: an account that it accepts.
namespace Ixdalin.StandIn
{
    /// <summary>
    /// An account that the RPS-API accepts.
    /// </summary>
    public class RpsApiAccount
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
