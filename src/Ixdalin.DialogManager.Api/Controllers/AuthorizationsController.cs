namespace Ixdalin.DialogManager.Api.Controllers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Api.Application.Services.CredentialHolderAuthorizations;
    using Ixdalin.MessageBroker.Integration.Attributes;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Models.OssSo;
    using Microsoft.AspNetCore.Http;
    using Swashbuckle.AspNetCore.Annotations;

    /// <summary>
    /// Provides API routes for the CredentialHolder authorizations.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    [MessageBrokerExceptionFilter]
    public class CredentialHolderAuthorizationsController : ControllerBase
    {
        /// <summary>
        /// Broker error replies arrive from this service as exceptions.
        /// </summary>
        private readonly ICredentialHolderAuthorizationsService _service;

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialHolderAuthorizationsController"/> class.
        /// </summary>
        /// <param name="credentialHolderAuthorizationsService">An instance of <see cref="ICredentialHolderAuthorizationsService"/>.</param>
        public CredentialHolderAuthorizationsController(
            ICredentialHolderAuthorizationsService credentialHolderAuthorizationsService)
        {
            _service = credentialHolderAuthorizationsService
                ?? throw new System.ArgumentNullException(nameof(credentialHolderAuthorizationsService));
        }

        /// <summary>
        /// Retrieves CredentialHolder Authorizations.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>The result list of <see cref="CredentialHolderAuthorizationWithInfos"/>.</returns>
        [HttpGet]
        [Produces("application/json", Type = typeof(CredentialHolderAuthorizationWithInfos))]
        [SwaggerOperation(OperationId = "CredentialHolderAuthorizations_" + nameof(GetAll), Tags = new[] { "CredentialHolderAuthorizations" })]
        public Task<CredentialHolderAuthorizationWithInfos> GetAll(CancellationToken cancellationToken)
        {
            // The collections in the result are never null; missing data comes back as empty
            // lists.
            return _service.GetAuthorizationsAsync(cancellationToken);
        }

        /// <summary>
        /// Retrieves number of doors and door groups of all selected CredentialHolder Authorizations.
        /// </summary>
        /// <param name="authorizationIds">Ids of provided CredentialHolder Authorizations.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>The result list of <see cref="DoorsAndDoorGroupsForAuthorizationsInfo"/>.</returns>
        [HttpPost("GetNumberOfDoorsAndDoorGroups")]
        [Produces("application/json", Type = typeof(DoorsAndDoorGroupsForAuthorizationsInfo))]
        [SwaggerOperation(OperationId = "CredentialHolderAuthorizations_" + nameof(GetNumberOfDoorsAndDoorGroups), Tags = new[] { "CredentialHolderAuthorizations" })]
        public Task<DoorsAndDoorGroupsForAuthorizationsInfo> GetNumberOfDoorsAndDoorGroups(
            [FromBody] Guid[] authorizationIds,
            CancellationToken cancellationToken)
        {
            // The id array from the body is forwarded unchanged; null or empty arrays are not
            // rejected here.
            return _service.GetNumberDoorsAndDoorGroupsForAuthorizationsInfoAsync(
                authorizationIds,
                cancellationToken);
        }

        /// <summary>
        /// Retrieves CredentialHolder Authorizations by CredentialHolder Id.
        /// </summary>
        /// <param name="credentialHolderId">The CredentialHolder Id for filtering.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>The result list of <see cref="CredentialHolderAuthorizationWithInfos"/>.</returns>
        [HttpGet("{credentialHolderId}")]
        [Produces("application/json", Type = typeof(CredentialHolderAuthorizationWithInfos))]
        [SwaggerOperation(OperationId = "CredentialHolderAuthorizations_" + nameof(GetAllByCredentialHolderId), Tags = new[] { "CredentialHolderAuthorizations" })]
        public Task<CredentialHolderAuthorizationWithInfos> GetAllByCredentialHolderId(string credentialHolderId, CancellationToken cancellationToken)
        {
            // The "{id:Guid}" route takes precedence over this unconstrained one. A credential
            // holder id that parses as a GUID is therefore routed to GetById, not here.
            return _service.GetAuthorizationsByIdAsync(credentialHolderId, cancellationToken);
        }

        /// <summary>
        /// Retrieves CredentialHolder Authorizations by Id.
        /// </summary>
        /// <param name="id">The Id for filtering.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>The result list of <see cref="CredentialHolderAuthorizationWithInfos"/>.</returns>
        [HttpGet("{id:Guid}")]
        [Produces("application/json", Type = typeof(CredentialHolderAuthorizationWithInfos))]
        [SwaggerOperation(OperationId = "CredentialHolderAuthorizations_" + nameof(GetById), Tags = new[] { "CredentialHolderAuthorizations" })]
        public Task<CredentialHolderAuthorizationWithInfos> GetById(Guid id, CancellationToken cancellationToken)
        {
            // Any segment that parses as a GUID lands here rather than in
            // GetAllByCredentialHolderId.
            return _service.GetAuthorizationsByIdAsync(id, cancellationToken);
        }

        /// <summary>
        /// Add CredentialHolder Authorizations.
        /// </summary>
        /// <param name="authorization">The CredentialHolder Authorizations.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>The result <see cref="ActionResult"/>.</returns>
        [HttpPost]
        [SwaggerResponse(StatusCodes.Status200OK)]
        [SwaggerResponse(StatusCodes.Status201Created)]
        [SwaggerResponse(StatusCodes.Status401Unauthorized)]
        [Produces("application/json", Type = typeof(CredentialHolderAuthorization))]
        [SwaggerOperation(OperationId = "CredentialHolderAuthorizations_" + nameof(Add), Tags = new[] { "CredentialHolderAuthorizations" })]
        public async Task<ActionResult> Add(
            CredentialHolderAuthorization authorization,
            CancellationToken cancellationToken)
        {
            // The input is replaced with the service's reply, so the Location header below uses
            // the Id the broker returned.
            authorization = await _service.AddAuthorizationsAsync(authorization, cancellationToken);

            // This returns 201 with a Location header that points to GetById for the new Id.
            return CreatedAtAction(
                nameof(GetById),
                new { id = authorization.Id },
                authorization);
        }

        /// <summary>
        /// Updates a CredentialHolder Authorization by id.
        /// </summary>
        /// <param name="id">The id for filtering.</param>
        /// <param name="authorization">The CredentialHolder Authorization data.</param>
        /// <param name="cancellationToken">The CancellationToken.</param>
        /// <returns>The updated CredentialHolder Authorization data.</returns>
        [HttpPut("{id}")]
        [Produces("application/json", Type = typeof(CredentialHolderAuthorization))]
        [SwaggerOperation(OperationId = "CredentialHolderAuthorizations_UpdateById", Tags = new[] { "CredentialHolderAuthorizations" })]
        public Task<CredentialHolderAuthorization> Update(Guid id, CredentialHolderAuthorization authorization, CancellationToken cancellationToken)
        {
            // The route id overrides any Id in the body, because the service assigns it after
            // mapping.
            return _service.UpdateAuthorizationsAsync(id, authorization, cancellationToken);
        }

        /// <summary>
        /// Delete a CredentialHolder Authorization using the specified Id.
        /// </summary>
        /// <param name="id">The id for filtering.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>A <see cref="ActionResult"/> result.</returns>
        [HttpDelete("{id:Guid}")]
        [Produces("application/json")]
        [SwaggerResponse(StatusCodes.Status200OK)]
        [SwaggerResponse(StatusCodes.Status204NoContent)]
        [SwaggerResponse(StatusCodes.Status401Unauthorized)]
        [SwaggerOperation(OperationId = "CredentialHolderAuthorization_DeleteById", Tags = new[] { "CredentialHolderAuthorizations" })]
        public async Task<ActionResult> Delete(Guid id, CancellationToken cancellationToken)
        {
            // The deleted authorization returned by the service is discarded; the client receives
            // 204 with no body.
            await _service.DeleteAuthorizationAsync(id, cancellationToken);
            return NoContent();
        }

        /// <summary>
        /// Delete CredentialHolder Authorization using the specified CredentialHolder Id.
        /// </summary>
        /// <param name="credentialHolderId">The CredentialHolder Id for filtering.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <returns>A <see cref="ActionResult"/> result.</returns>
        [HttpDelete("{credentialHolderId}")]
        [Produces("application/json")]
        [SwaggerResponse(StatusCodes.Status200OK)]
        [SwaggerResponse(StatusCodes.Status204NoContent)]
        [SwaggerResponse(StatusCodes.Status401Unauthorized)]
        [SwaggerOperation(OperationId = "CredentialHolderAuthorization_DeleteByCredentialHolderId", Tags = new[] { "CredentialHolderAuthorizations" })]
        public async Task<ActionResult> Delete(string credentialHolderId, CancellationToken cancellationToken)
        {
            // As with the GET routes, a GUID-shaped credential holder id matches the "{id:Guid}"
            // DELETE route instead of this one.
            await _service.DeleteAuthorizationAsync(credentialHolderId, cancellationToken);
            return NoContent();
        }
    }
}
