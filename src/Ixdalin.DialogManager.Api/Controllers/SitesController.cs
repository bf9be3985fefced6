namespace Ixdalin.DialogManager.Api.Controllers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Api.Application.Services.Sites;
    using Ixdalin.MessageBroker.Integration.Attributes;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Models.OssSo;
    using Swashbuckle.AspNetCore.Annotations;

    /// <summary>
    /// Provides API routes for accessing Site data.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    [MessageBrokerExceptionFilter]
    public class SitesController : ControllerBase
    {
        private readonly ISitesService _service;

        /// <summary>
        /// Initializes a new instance of the <see cref="SitesController"/> class.
        /// </summary>
        /// <param name="service">The <see cref="ISitesService"/> instance to use.</param>
        public SitesController(ISitesService service)
        {
            _service = service ?? throw new ArgumentNullException(nameof(ISitesService));
        }

        /// <summary>
        /// Retrieves Site information.
        /// </summary>
        /// <param name="id">The site id.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>A <see cref="SiteInfo"/> result.</returns>
        [HttpGet]
        [Produces("application/json", Type = typeof(SiteInfo))]
        [SwaggerOperation(OperationId = "Sites_" + nameof(GetSiteInfo), Tags = new[] { "Sites" })]
        public Task<SiteInfo> GetSiteInfo([FromQuery] Guid? id, CancellationToken cancellationToken)
        {
            // A missing id reaches the service as null. A null result is sent as 204 No Content by
            // the default MVC formatters.
            return _service.GetSiteInfoAsync(id, cancellationToken);
        }
    }
}
