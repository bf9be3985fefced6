using Ixdalin.DialogManager.Api.Models;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.RpsApiEndpoint
{
    /// <summary>
    /// Service responsible for managing RPS API Endpoint configuration. 
    /// </summary>
    public interface IRpsApiEndpointService
    {
        /// <summary>
        /// Gets the current RPS API Endpoint configuration
        /// </summary>
        Task<Models.RpsApiEndpoint> GetAsync();

        /// <summary>
        /// Updates the existing RPS API Endpoint configuration
        /// </summary>
        /// <returns>Task</returns>
        Task UpdateAsync(Models.RpsApiEndpoint config);

        /// <summary>
        /// Validates the RPS API Endpoint configuration to determine current state
        /// </summary>
        Task<RpsApiEndpointValidationResult> ValidateAsync(Models.RpsApiEndpoint config);
    }
}
