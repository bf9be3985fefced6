// Stand-in for the maker's library Ixdalin.Ace.Hosting: the settings of an API.
namespace Ixdalin.Ace.Hosting.Configuration
{
    /// <summary>
    /// The settings of an API: the sign-in service that issues its tokens.
    /// </summary>
    public class ApiOptions
    {
        public string Authority { get; set; }
    }
}
