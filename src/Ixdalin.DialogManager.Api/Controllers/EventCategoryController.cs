namespace Ixdalin.DialogManager.Api.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Api.Application.Services.EventCategories;
    using Ixdalin.Ace.Authorization.Client.Extensions;
    using Ixdalin.MessageBroker.Integration.Attributes;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;
    using Models;
    using Swashbuckle.AspNetCore.Annotations;

    /// <summary>
    /// Provides API routes for the Event Category.
    /// </summary>
    [ApiVersion("1.0")]
    [Authorize(Policy = "CanUseEventViewer")]
    [Route("api/[controller]")]
    [ApiController]
    [MessageBrokerExceptionFilter]
    public class EventCategoryController : ControllerBase
    {
        private readonly ILogger<EventCategoryController> _logger;
        private readonly IEventCategoryProvider _eventCategoryProvider;
        private readonly IHttpContextAccessor _httpContextAccessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventCategoryController"/> class.
        /// </summary>
        /// <param name="logger">An instance of <see cref="ILogger{EventCategoryController}" />.</param>
        /// <param name="eventCategoryProvider">An instance of <see cref="IEventCategoryProvider" />.</param>
        /// <param name="httpContextAccessor">An instance of <see cref="IHttpContextAccessor" />.</param>
        public EventCategoryController(
            ILogger<EventCategoryController> logger,
            IEventCategoryProvider eventCategoryProvider,
            IHttpContextAccessor httpContextAccessor)
        {
            // All three dependencies are mandatory. A null one fails construction instead of
            // failing later in a request.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventCategoryProvider = eventCategoryProvider ?? throw new ArgumentNullException(nameof(eventCategoryProvider));
            _httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
        }

        /// <summary>
        /// Gets event category multilanguage usage names.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The event category list.</returns>
        [HttpGet("EventCategories")]
        [Produces("application/json", Type = typeof(IList<EventCategory>))]
        [SwaggerOperation(OperationId = "EventCategories_Get", Tags = new[] { "EventCategories" })]
        public async Task<IActionResult> GetEventCategories(CancellationToken cancellationToken = default)
        {
            // The user context is taken from the current request and passed on, so the result can
            // depend on the caller.
            var context = _httpContextAccessor.GetUserContext();
            var eventCategories = await _eventCategoryProvider.GetEventCategoriesAsync(context, cancellationToken);

            // The provider's result is returned unchanged with 200, even when the list is empty.
            return Ok(eventCategories);
        }
    }
}
