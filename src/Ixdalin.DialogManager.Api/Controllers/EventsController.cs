namespace Ixdalin.DialogManager.Api.Controllers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Ixdalin.DialogManager.Api.Application.Services.Events;
    using Ixdalin.DialogManager.Api.Models;
    using Ixdalin.MessageBroker.Integration.Attributes;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;
    using Swashbuckle.AspNetCore.Annotations;

    /// <summary>
    /// Provides Event Api.
    /// </summary>
    [ApiVersion("1.0")]
    [Authorize(Policy = "CanUseEventViewer")]
    [Route("api/[controller]")]
    [ApiController]
    [MessageBrokerExceptionFilter]
    public class EventsController : ControllerBase
    {
        private readonly ILogger<EventsController> _logger;
        private readonly IEventsProvider _eventsProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventsController" /> class.
        /// </summary>
        /// <param name="logger">The instance of <see cref="ILogger{EventsController}" /> to use.</param>
        /// <param name="eventsProvider">An instance of <see cref="IEventsProvider" />.</param>
        public EventsController(ILogger<EventsController> logger, IEventsProvider eventsProvider)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventsProvider = eventsProvider ?? throw new ArgumentNullException(nameof(eventsProvider));
        }

        /// <summary>
        /// Queries events in the specified time range.
        /// </summary>
        /// <param name="request">The filter request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The Ok response containing the <see cref="EventQueryResponse" />.</returns>
        [HttpPost("query")]
        [Produces("application/json", Type = typeof(EventQueryResponse))]
        [SwaggerOperation(OperationId = "Events_Query", Tags = new[] { "Events" })]
        public async Task<IActionResult> QueryAsync([FromBody]EventFilterRequest request, CancellationToken cancellationToken = default)
        {
            // A body that binds to null returns 400 without calling the provider.
            if (request == null)
            {
                return BadRequest();
            }

            // The cancellation token follows the request, so a client disconnect can cancel the
            // query.
            var response = await _eventsProvider.QueryAsync(request, cancellationToken);

            return Ok(response);
        }
    }
}
