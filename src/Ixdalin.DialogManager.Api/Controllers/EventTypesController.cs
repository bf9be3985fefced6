namespace Ixdalin.DialogManager.Api.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Api.Application.Services.EventTypes;
    using Ixdalin.Ace.Authorization.Client.Extensions;
    using Ixdalin.MessageBroker.Integration.Attributes;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;
    using Models;
    using Swashbuckle.AspNetCore.Annotations;

    /// <summary>
    /// Provides API routes for the Event Type.
    /// </summary>
    [ApiVersion("1.0")]
    [Authorize(Policy = "CanUseEventViewer")]
    [Route("api/[controller]")]
    [ApiController]
    [MessageBrokerExceptionFilter]
    public class EventTypesController : ControllerBase
    {
        private readonly ILogger<EventTypesController> _logger;
        private readonly IEventTypesProvider _eventTypesProvider;
        private readonly IHttpContextAccessor _httpContextAccessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypesController"/> class.
        /// </summary>
        /// <param name="logger">An instance of <see cref="ILogger{EventTypesController}" />.</param>
        /// <param name="provider">An instance of <see cref="IEventTypesProvider" />.</param>
        /// <param name="httpContextAccessor">An instance of <see cref="IHttpContextAccessor" />.</param>
        public EventTypesController(
            ILogger<EventTypesController> logger,
            IEventTypesProvider provider,
            IHttpContextAccessor httpContextAccessor)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventTypesProvider = provider ?? throw new ArgumentNullException(nameof(provider));
            _httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
        }

        /// <summary>
        /// Gets event type multilanguage usage names.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The event type list.</returns>
        [HttpGet("EventTypes")]
        [Produces("application/json", Type = typeof(IList<EventType>))]
        [SwaggerOperation(OperationId = "EventTypes_Get", Tags = new[] { "EventTypes" })]
        public async Task<IActionResult> GetEventTypes(CancellationToken cancellationToken = default)
        {
            // Built from the current request, so the result can depend on the calling user.
            var context = _httpContextAccessor.GetUserContext();
            // The second argument is always null from this route. Callers cannot supply it through
            // the API.
            var eventTypes = await _eventTypesProvider.GetEventTypesAsync(context, null, cancellationToken);

            return Ok(eventTypes);
        }
    }
}
