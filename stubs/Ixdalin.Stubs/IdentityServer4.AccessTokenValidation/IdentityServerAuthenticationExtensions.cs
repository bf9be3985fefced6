// Stand-in for the package IdentityServer4.AccessTokenValidation (not served): hands on to JwtBearer.
using System;
using IdentityServer4.AccessTokenValidation;

namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    /// Validates bearer tokens against the keys that the authority publishes.
    /// </summary>
    public static class IdentityServerAuthenticationExtensions
    {
        public static Microsoft.AspNetCore.Authentication.AuthenticationBuilder AddIdentityServerAuthentication(
            this Microsoft.AspNetCore.Authentication.AuthenticationBuilder builder, Action<IdentityServerAuthenticationOptions> configureOptions)
        {
            var options = new IdentityServerAuthenticationOptions();
            configureOptions(options);

            return builder.AddJwtBearer("Bearer", jwt =>
            {
                jwt.Authority = options.Authority;
                jwt.RequireHttpsMetadata = options.Authority?.StartsWith("https", StringComparison.OrdinalIgnoreCase) == true;
                jwt.MapInboundClaims = false;
                jwt.TokenValidationParameters.ValidateAudience = false;
            });
        }
    }
}
