namespace Ixdalin.DialogManager.Api.Models
{
    /// <summary>
    /// The address and credentials of the RPS-API.
    /// </summary>
    public class RpsApiEndpoint
    {
        public string Address { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
