namespace Ixdalin.DialogManager.Api.Controllers
{
    using System;
    using System.Threading.Tasks;
    using Application.Services.RpsApiEndpoint;
    using Ixdalin.MessageBroker.Integration.Attributes;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;
    using Models;
    using Swashbuckle.AspNetCore.Annotations;

    /// <summary>
    /// Provides API routes for the RpsApiEndpoint.
    /// </summary>
    [ApiVersion("1.0")]
    [Authorize(Policy = "CanUseRpsApiConfigEditor")]
    [Route("api/[controller]")]
    [ApiController]
    [MessageBrokerExceptionFilter]
    public class RpsApiEndpointController : ControllerBase
    {
        private readonly ILogger<RpsApiEndpointController> _logger;
        private readonly IRpsApiEndpointService _service;

        /// <summary>
        /// Initializes a new instance of the <see cref="RpsApiEndpointController" /> class.
        /// </summary>
        /// <param name="logger">The <see cref="ILogger{RpsApiEndpointController}" /> instance to use. </param>
        /// <param name="service">The <see cref="IRpsApiEndpointService" /> instance to use.</param>
        public RpsApiEndpointController(ILogger<RpsApiEndpointController> logger, IRpsApiEndpointService service)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _service = service ?? throw new ArgumentNullException(nameof(service));
        }

        /// <summary>
        /// Retrieves RPS-API endpoint configuration data.
        /// </summary>
        /// <returns>Returns a <see cref="IActionResult" />.</returns>
        [HttpGet]
        [Produces("application/json", Type = typeof(RpsApiEndpoint))]
        [SwaggerOperation(OperationId = "RpsApiEndpoint_Get", Tags = new[] { "RpsApiEndpoint" })]
        public async Task<IActionResult> GetAsync()
        {
            _logger.LogDebug("Received request for RPS-API endpoint configuration");
            var rpsApiEndpointConfig = await _service.GetAsync();

            // A null configuration from the service is reported as 400, not 404.
            return rpsApiEndpointConfig != null ? Ok(rpsApiEndpointConfig) : BadRequest();
        }

        /// <summary>
        /// Updates the existing RPS-API endpoint configuration.
        /// </summary>
        /// <param name="config">The new <see cref="RpsApiEndpoint" /> data.</param>
        /// <returns>Returns a <see cref="IActionResult" >result</see>.</returns>
        [HttpPost]
        [Produces("application/json", Type = typeof(RpsApiEndpoint))]
        [SwaggerOperation(OperationId = "RpsApiEndpoint_Post", Tags = new[] { "RpsApiEndpoint" })]
        public async Task<IActionResult> PostAsync(RpsApiEndpoint config)
        {
            _logger.LogDebug("Received request for updating RPS-API endpoint configuration");

            // A null configuration is answered with 400 before the service is called.
            if (config == null)
            {
                return BadRequest();
            }

            // Update failures are logged and turned into 500 here. Exceptions from Get and
            // Validate are not caught in this controller.
            try
            {
                await _service.UpdateAsync(config);

                return Ok();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to update the RPS-API endpoint configuration");
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// Validates the RPS-API endpoint configuration.
        /// </summary>
        /// <param name="config">The <see cref="RpsApiEndpoint" /> to check.</param>
        /// <returns>Returns a <see cref="IActionResult" >result</see>.</returns>
        [HttpPost("Validate")]
        [Produces("application/json", Type = typeof(RpsApiEndpointValidationResult))]
        [SwaggerOperation(OperationId = "RpsApiEndpoint_Validate", Tags = new[] { "RpsApiEndpoint" })]
        public async Task<IActionResult> ValidateAsync(RpsApiEndpoint config)
        {
            _logger.LogDebug("Received request for validating the RPS-API endpoint configuration");

            if (config == null)
            {
                return BadRequest();
            }

            // A failed validation still returns 200; whether the configuration is valid is carried
            // in the result body.
            var result = await _service.ValidateAsync(config);

            return Ok(result);
        }
    }
}
