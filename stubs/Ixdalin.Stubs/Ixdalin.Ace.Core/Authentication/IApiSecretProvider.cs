// Stand-in for the maker's library Ixdalin.Ace.Core: the provider of an API's secret (no member of it is called).
namespace Ixdalin.Ace.Core.Authentication
{
    /// <summary>
    /// Provides the secret of an API.
    /// </summary>
    public interface IApiSecretProvider
    {
    }
}
