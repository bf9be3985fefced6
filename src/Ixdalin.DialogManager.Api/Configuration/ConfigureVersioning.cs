using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Versioning;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Ixdalin.DialogManager.Api.Configuration
{
    /// <summary>
    /// Contains common operations for setup up API versioning.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ConfigureVersioning
    {
        /// <summary>
        /// Options for API Explorer.
        /// </summary>
        /// <param name="options">Options instance.</param>
        public static void SetupApiExplorerOptions(ApiExplorerOptions options)
        {
            options.GroupNameFormat = "'v'VVV"; // v{major}.{minor}
        }

        /// <summary>
        /// Options for API versioning.
        /// </summary>
        /// <param name="options">Options instance.</param>
        public static void SetupApiVersioningOptions(ApiVersioningOptions options)
        {
            // Responses carry headers listing the supported and deprecated versions.
            options.ReportApiVersions = true;
            // The version can be read from a media type parameter or from the query string.
            options.ApiVersionReader = ApiVersionReader.Combine(new List<IApiVersionReader>
            {
                new MediaTypeApiVersionReader(),
                new QueryStringApiVersionReader()
            });
            // A request without a version goes to the lowest version the controller implements,
            // not the newest.
            options.AssumeDefaultVersionWhenUnspecified = true;
            options.ApiVersionSelector = new LowestImplementedApiVersionSelector(options);
        }
    }
}
