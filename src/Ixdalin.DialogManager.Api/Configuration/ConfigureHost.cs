/*
 * Reads each endpoint section under "HttpServer:Endpoints", binds it to an EndpointConfiguration
 * and registers one Kestrel listener for each address and port it resolves to. The configuration
 * and host environment come from options.ApplicationServices, so the service provider must already
 * be set when Kestrel options are configured. The port falls back by scheme, and the host becomes
 * the two loopback addresses, one parsed address or IPv6Any. Only HTTPS endpoints get a
 * certificate, loaded through CertificateHelper with a flag that is true outside Development.
 */
namespace Ixdalin.DialogManager.Api.Configuration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using Ixdalin.Ace.Hosting.Common;
    using Ixdalin.Ace.Hosting.Configuration;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Server.Kestrel.Core;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;

    /// <summary>
    /// Provides services to configure ASP.NET Core's Kestrel host.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class ConfigureHost
    {
        public static void ConfigureKestrel(this KestrelServerOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            // Ok, this seems a bit hacky, but we only need this configuration once, so this should be fine.
            // We need the configuration and the environment outside the KestrelServerOptions.
            var configuration = options.ApplicationServices.GetRequiredService<IConfiguration>();
            var environment = options.ApplicationServices.GetRequiredService<IHostEnvironment>();

            // Each child section becomes one entry keyed by its section name; a missing or empty
            // section gives an empty dictionary, so no listeners are added.
            var endpointConfigurations =
                configuration.GetSection("HttpServer:Endpoints").GetChildren().ToDictionary(
                    section => section.Key,
                    section =>
                    {
                        var endpointConfig = new EndpointConfiguration();
                        section.Bind(endpointConfig);

                        return endpointConfig;
                    });

            foreach (var endpointConfiguration in endpointConfigurations)
            {
                var config = endpointConfiguration.Value;

                // Example: Scheme "https" with no Port gives 443, while any other scheme,
                // including null or "HTTPS", gives 80, because the comparison is case-sensitive.
                var port = config.Port ?? (config.Scheme == "https" ? 443 : 80);

                var ipAddresses = new System.Collections.Generic.List<IPAddress>();

                // Exact, case-sensitive match: "localhost" listens on both the IPv6 and IPv4
                // loopback addresses with the same port.
                if (config.Host == "localhost")
                {
                    ipAddresses.Add(IPAddress.IPv6Loopback);
                    ipAddresses.Add(IPAddress.Loopback);
                }
                else
                {
                    if (IPAddress.TryParse(config.Host, out var ipAddress))
                    {
                        ipAddresses.Add(ipAddress);
                    }
                    else
                    {
                        // Any host that is not an IP literal, including a host name or null, falls
                        // back to listening on all IPv6 addresses.
                        ipAddresses.Add(IPAddress.IPv6Any);
                    }
                }

                foreach (var ipAddress in ipAddresses)
                {
                    options.Listen(ipAddress, port, listenOptions =>
                    {
                        // The callback runs once for each listener, and non-HTTPS endpoints are
                        // left as plain HTTP.
                        if (config.Scheme != "https")
                        {
                            return;
                        }

                        // The certificate is loaded separately for each address, so a "localhost"
                        // HTTPS endpoint loads it twice.
                        var cert = CertificateHelper.LoadCertificate(config, !environment.IsDevelopment());

                        listenOptions.UseHttps(cert);
                    });
                }
            }
        }
    }
}
