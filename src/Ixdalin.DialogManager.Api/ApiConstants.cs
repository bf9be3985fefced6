using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.DialogManager.Api
{
    /// <summary>
    /// Holds only compile-time constants and no logic, so it is excluded from coverage measurement.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class ApiConstants
    {
        public const string Scope = "DialogManagerApi";

        /// <summary>
        /// The full display name of the API to be shown in Swagger.
        /// </summary>
        public const string FullDisplayName = "Access Management System Dialog Manager API";

        /// <summary>
        /// The short display name of this API.
        /// </summary>
        public const string ApiDisplayName = "Access Management System Dialog Manager API";
    }
}
