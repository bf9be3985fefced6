/*
 * Registers MVC controllers with 3.0 compatibility and keeps error status codes from being mapped
 * to generated problem-detail bodies. JSON output is set to indented, with enums written as
 * strings. It also adds IHttpContextAccessor and returns the same collection so calls can be
 * chained.
 */
namespace Ixdalin.DialogManager.Api.Configuration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json.Serialization;
    using Ixdalin.Ace.Hosting.Common;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Infrastructure;
    using Microsoft.AspNetCore.Routing;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.DependencyInjection.Extensions;
    using Microsoft.Extensions.Hosting;

    /// <summary>
    /// Provides services to configure ASP.NET Core MVC.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class ConfigureMvc
    {
        public static IServiceCollection AddMvcForDialogManagerApi(this IServiceCollection services)
        {
            services.AddControllers()
                .SetCompatibilityVersion(CompatibilityVersion.Version_3_0)
                .ConfigureApiBehaviorOptions(options =>
                {
                    options.SuppressMapClientErrors = true;
                })
                .AddJsonOptions(
                    options =>
                    {
                        options.JsonSerializerOptions.WriteIndented = true;
                        // Enum values are written by name, for example a value is sent as "Active"
                        // rather than its number.
                        options.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
                    });

            services.AddHttpContextAccessor();

            return services;
        }
    }
}
