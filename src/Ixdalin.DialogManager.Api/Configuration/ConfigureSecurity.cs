/*
 * Registers bearer-token authentication against the given authority, a default policy that needs
 * an authenticated user, two claim-based policies and a claims transformation.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Ixdalin.Ace.Core.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Ixdalin.Ace.Authorization.Client;

namespace Ixdalin.DialogManager.Api.Configuration
{
    [ExcludeFromCodeCoverage]
    internal static class ConfigureSecurity
    {
        public static IServiceCollection AddSecurityForDialogManagerApi(this IServiceCollection services,
            string authority, IApiSecretProvider apiSecretProvider)
        {
            services.AddAuthentication("Bearer")
                .AddIdentityServerAuthentication(
                    options =>
                    {
                        options.Authority = authority;
                    });

            services.AddAuthorization(options =>
            {
                // The schemes are captured before the default policy is replaced, so the named
                // policies get the schemes of the original default, not "Bearer" from the new one.
                var schemas = options.DefaultPolicy.AuthenticationSchemes.ToArray();
                options.DefaultPolicy = new AuthorizationPolicyBuilder("Bearer")
                    .RequireAuthenticatedUser()
                    .Build();

                // The claim must hold exactly bool.TrueString, "True"; any other value, such as
                // "true" in lower case, fails the policy.
                options.AddPolicy("CanUseEventViewer", policy =>
                    policy.RequireClaim("http://boschsecurity.com/claims/canuseeventviewer", bool.TrueString)
                        .AddAuthenticationSchemes(schemas));

                options.AddPolicy("CanUseRpsApiConfigEditor", policy =>
                    policy.RequireClaim("http://boschsecurity.com/claims/canuserpsapiconfigeditor", bool.TrueString)
                        .AddAuthenticationSchemes(schemas));
            });

            // It is registered as transient, so each resolution gets a new instance; ASP.NET Core
            // runs it on the authenticated principal before authorization policies are evaluated.
            services.AddTransient<IClaimsTransformation, ClaimsTransformation>();

            return services;
        }
    }
}
