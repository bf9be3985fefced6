// Stand-in for the sign-in service at the API's Authority: OpenID discovery, its signing key and a client-credentials token endpoint.
namespace Ixdalin.StandIn.SignIn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Http;
    using Microsoft.Extensions.Configuration;
    using Microsoft.IdentityModel.JsonWebTokens;
    using Microsoft.IdentityModel.Tokens;

    /// <summary>
    /// Issues RS256 tokens to the clients of the settings, signed with a key made at start.
    /// </summary>
    public static class SignInEndpoints
    {
        public static void MapSignIn(this WebApplication app)
        {
            var issuer = app.Configuration["SignIn:Issuer"];
            var clients = app.Configuration.GetSection("SignIn:Clients").Get<Dictionary<string, SignInClient>>();
            var key = new RsaSecurityKey(RSA.Create(2048)) { KeyId = Guid.NewGuid().ToString("N") };
            var publicKey = key.Rsa.ExportParameters(false);

            app.MapGet("/.well-known/openid-configuration", () => Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = issuer,
                ["jwks_uri"] = issuer + "/.well-known/openid-configuration/jwks",
                ["authorization_endpoint"] = issuer + "/connect/authorize",
                ["token_endpoint"] = issuer + "/connect/token",
                ["grant_types_supported"] = new[] { "client_credentials" },
                ["id_token_signing_alg_values_supported"] = new[] { SecurityAlgorithms.RsaSha256 }
            }));

            app.MapGet("/.well-known/openid-configuration/jwks", () => Results.Json(new
            {
                keys = new[]
                {
                    new { kty = "RSA", use = "sig", alg = SecurityAlgorithms.RsaSha256, kid = key.KeyId, n = Base64UrlEncoder.Encode(publicKey.Modulus), e = Base64UrlEncoder.Encode(publicKey.Exponent) }
                }
            }));

            app.MapPost("/connect/token", (HttpRequest request) =>
            {
                var form = request.Form;
                string clientId = form["client_id"];
                // This stub answers every failure, a wrong grant type included, with
                // invalid_client and status 400, and reads the client id and secret only from the
                // form. An OAuth 2.0 token endpoint answers a grant type it does not support with
                // unsupported_grant_type, and it also accepts client credentials in a Basic
                // authorization header.
                if (form["grant_type"] != "client_credentials" || clientId == null || !clients.TryGetValue(clientId, out var client) || client.Secret != form["client_secret"])
                {
                    return Results.Json(new { error = "invalid_client" }, statusCode: StatusCodes.Status400BadRequest);
                }

                var claims = client.Claims.GroupBy(c => c.Type).ToDictionary(g => g.Key, g => (object)g.Select(c => c.Value).ToArray());
                claims["client_id"] = clientId;
                claims["sub"] = clientId;
                claims["scope"] = "DialogManagerApi";
                var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
                {
                    Issuer = issuer,
                    Claims = claims,
                    Expires = DateTime.UtcNow.AddHours(1),
                    SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.RsaSha256)
                });

                return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 3600 });
            });
        }
    }
}
