namespace Ixdalin.DialogManager.Api.Models
{
    /// <summary>
    /// The outcome of an RPS-API endpoint check: error code 0 where it is fit.
    /// </summary>
    public class RpsApiEndpointValidationResult
    {
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
