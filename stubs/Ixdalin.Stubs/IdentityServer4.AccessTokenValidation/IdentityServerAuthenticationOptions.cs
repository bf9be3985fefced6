// Stand-in for the package IdentityServer4.AccessTokenValidation (not served): the options that callers set.
namespace IdentityServer4.AccessTokenValidation
{
    /// <summary>
    /// Where access tokens are issued.
    /// </summary>
    public class IdentityServerAuthenticationOptions
    {
        public string Authority { get; set; }
    }
}
