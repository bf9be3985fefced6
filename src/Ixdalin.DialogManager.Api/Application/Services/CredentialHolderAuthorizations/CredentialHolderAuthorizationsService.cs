/*
 * Bridges the API's credential-holder authorization models and the message broker. Each public
 * call maps its input to a broker payload with AutoMapper, sends it through one of five
 * MassTransit request clients, and maps the reply back to an API model. The three read overloads
 * funnel into one private query, and the two delete overloads into one private delete, so the
 * choice of identifier is made only in those two methods. Add, update, delete and the door count
 * query each accept either a success reply or an error reply, and turn an error reply into a
 * thrown Exception carrying its text. The private nested classes are the concrete request messages
 * put on the broker.
 */
using AutoMapper;
using Ixdalin.DialogManager.Api.Models.OssSo;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders;
using MassTransit;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.CredentialHolderAuthorizations
{
    public class CredentialHolderAuthorizationsService : ICredentialHolderAuthorizationsService
    {
        private readonly IMapper _mapper;
        /// <summary>
        /// There is one request client per message contract, and each client is used only by the
        /// methods that send that contract.
        /// </summary>
        private readonly IRequestClient<ICredentialHolderAuthorizationsRequest> _getRequestClient;
        private readonly IRequestClient<IAddCredentialHolderAuthorizationsRequest> _addRequestClient;
        private readonly IRequestClient<IUpdateCredentialHolderAuthorizationsRequest> _updateRequestClient;
        private readonly IRequestClient<IDeleteCredentialHolderAuthorizationsRequest> _deleteRequestClient;
        private readonly IRequestClient<IDoorsAndDoorGroupsForAuthorizationsInfoRequest> _doorsAndDoorGroupsForAuthorizationsRequestClient;
        /// <summary>
        /// Every dependency is mandatory, so a missing registration fails when the service is
        /// constructed rather than on its first request.
        /// </summary>
        public CredentialHolderAuthorizationsService(
            IMapper mapper,
            IRequestClient<ICredentialHolderAuthorizationsRequest> getRequestClient,
            IRequestClient<IAddCredentialHolderAuthorizationsRequest> addRequestClient,
            IRequestClient<IUpdateCredentialHolderAuthorizationsRequest> updateRequestClient,
            IRequestClient<IDeleteCredentialHolderAuthorizationsRequest> deleteRequestClient,
            IRequestClient<IDoorsAndDoorGroupsForAuthorizationsInfoRequest> doorsAndDoorGroupsForAuthorizationsRequestClient)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _getRequestClient = getRequestClient ?? throw new ArgumentNullException(nameof(getRequestClient));
            _addRequestClient = addRequestClient ?? throw new ArgumentNullException(nameof(addRequestClient));
            _updateRequestClient = updateRequestClient ?? throw new ArgumentNullException(nameof(updateRequestClient));
            _deleteRequestClient = deleteRequestClient ?? throw new ArgumentNullException(nameof(deleteRequestClient));
            _doorsAndDoorGroupsForAuthorizationsRequestClient = doorsAndDoorGroupsForAuthorizationsRequestClient ?? throw new ArgumentNullException(nameof(doorsAndDoorGroupsForAuthorizationsRequestClient));
        }
        public Task<CredentialHolderAuthorizationWithInfos> GetAuthorizationsAsync(CancellationToken cancellationToken)
        {
            // Passing neither filter builds a request whose Id and CredentialHolderId are both
            // null.
            return this.GetAuthorizationsAsync(credentialHolderId: null, id: null, cancellationToken);
        }

        public Task<CredentialHolderAuthorizationWithInfos> GetAuthorizationsByIdAsync(Guid id, CancellationToken cancellationToken)
        {
            return this.GetAuthorizationsAsync(credentialHolderId: null, id, cancellationToken);
        }

        /// <summary>
        /// The private query treats an empty string like null, so calling this overload with ""
        /// sends the same request as the parameterless GetAuthorizationsAsync.
        /// </summary>
        public Task<CredentialHolderAuthorizationWithInfos> GetAuthorizationsByIdAsync(string credentialHolderId, CancellationToken cancellationToken)
        {
            return this.GetAuthorizationsAsync(credentialHolderId, id: null, cancellationToken);
        }

        public async Task<CredentialHolderAuthorization> AddAuthorizationsAsync(CredentialHolderAuthorization authorization, CancellationToken cancellationToken)
        {
            if (authorization == null)
            {
                throw new ArgumentNullException(nameof(authorization));
            }
            // Converts the API model to the broker payload type; the two types share a name, so
            // the payload type is written fully qualified.
            var credentialHolderAuthorization = _mapper.Map<Ixdalin.MessageBroker.Contracts.Payloads.CredentialHolderAuthorization>(authorization);

            // GetResponse with two reply types returns a pair of tasks, and only the task matching
            // the reply that actually arrives completes successfully.
            var request = new AddCredentialHolderRequest(credentialHolderAuthorization);
            (Task<Response<ICredentialHolderAuthorizationsModifiedResponse>> updatedCredentialHolderAuthorization, Task<Response<IErrorResponse>> errorResponse) =
                    await _addRequestClient.GetResponse<ICredentialHolderAuthorizationsModifiedResponse, IErrorResponse>(
                        request,
                        cancellationToken);

            // GetResponse has already been awaited, so the state of the error task is settled
            // here. In the error branch the success task must not be awaited, because it will not
            // complete successfully.
            if (errorResponse.IsCompletedSuccessfully)
            {
                var rspError = await errorResponse;
                // If Message or ErrorMessage is null, a null message is passed and Exception falls
                // back to its default text.
                throw new Exception(rspError.Message?.ErrorMessage?.ToString());
            }
            var rspSuccess = await updatedCredentialHolderAuthorization;
            // Returns the authorization carried in the reply, mapped back to the API model, not
            // the caller's input object.
            return _mapper.Map<CredentialHolderAuthorization>(rspSuccess.Message.CredentialHolderAuthorization);
        }

        public async Task<CredentialHolderAuthorization> UpdateAuthorizationsAsync(Guid id, CredentialHolderAuthorization authorization, CancellationToken cancellationToken)
        {
            if (authorization == null)
            {
                throw new ArgumentNullException(nameof(authorization));
            }

            var credentialHolderAuthorization = _mapper.Map<Ixdalin.MessageBroker.Contracts.Payloads.CredentialHolderAuthorization>(authorization);
            // The route id overwrites any Id the body carried: a body naming a different Id still
            // updates the record identified by id.
            credentialHolderAuthorization.Id = id;

            var request = new UpdateCredentialHolderRequest(credentialHolderAuthorization);
            (Task<Response<ICredentialHolderAuthorizationsModifiedResponse>> updatedCredentialHolderAuthorization, Task<Response<IErrorResponse>> errorResponse) =
                    await _updateRequestClient.GetResponse<ICredentialHolderAuthorizationsModifiedResponse, IErrorResponse>(
                        request,
                        cancellationToken);

            // This uses the same two-task error check as AddAuthorizationsAsync; an error reply
            // becomes an Exception.
            if (errorResponse.IsCompletedSuccessfully)
            {
                var rspError = await errorResponse;
                throw new Exception(rspError.Message?.ErrorMessage?.ToString());
            }

            var rspSuccess = await updatedCredentialHolderAuthorization;
            return _mapper.Map<CredentialHolderAuthorization>(rspSuccess.Message.CredentialHolderAuthorization);
        }

        public Task<CredentialHolderAuthorization> DeleteAuthorizationAsync(Guid id, CancellationToken cancellationToken)
        {
            // Routes to the shared delete with only the Guid set, so the Guid branch of the
            // request is chosen.
            return DeleteAuthorizationsAsync(id, credentialHolderId: null, cancellationToken);
        }
        public Task<CredentialHolderAuthorization> DeleteAuthorizationAsync(string credentialHolderId, CancellationToken cancellationToken)
        {
            // A null credentialHolderId here makes the request constructor throw
            // ArgumentNullException.
            return DeleteAuthorizationsAsync(id: null, credentialHolderId, cancellationToken);
        }

        private async Task<CredentialHolderAuthorizationWithInfos> GetAuthorizationsAsync(string credentialHolderId, Guid? id, CancellationToken cancellationToken)
        {
            // Example: with credentialHolderId "" and id null, the first branch runs and sends Id
            // null. A non-empty holder id takes this branch's second arm, and id is ignored; the
            // public overloads never pass both.
            var request = string.IsNullOrEmpty(credentialHolderId)
                ? new CredentialHolderAuthorizationsRequest(id)
                : new CredentialHolderAuthorizationsRequest(credentialHolderId);

            var response = await _getRequestClient.GetResponse<ICredentialHolderAuthorizationsResponse>(request, cancellationToken);
            // The null-conditional reads turn a missing message or list into null, which the
            // initializer below replaces with an empty list, so callers get empty lists instead of
            // null.
            IReadOnlyList<Ixdalin.MessageBroker.Contracts.Payloads.CredentialHolderAuthorization> authorizations = response?.Message?.CredentialHolderAuthorizations;
            IReadOnlyList<Ixdalin.MessageBroker.Contracts.Payloads.AuthorizationInfo> authorizationInfos = response?.Message?.AuthorizationInfos;
            return new CredentialHolderAuthorizationWithInfos
            {
                CredentialHolderAuthorizations = authorizations != null ? _mapper.Map<List<CredentialHolderAuthorization>>(authorizations) : new List<CredentialHolderAuthorization>(),
                AuthorizationInfos = authorizationInfos != null ? _mapper.Map<List<AuthorizationInfo>>(authorizationInfos) : new List<AuthorizationInfo>()
            };
        }

        private async Task<CredentialHolderAuthorization> DeleteAuthorizationsAsync(Guid? id, string credentialHolderId, CancellationToken cancellationToken)
        {
            // A Guid id takes precedence; without one, the holder id is used.
            var request = id.HasValue
                ? new DeleteCredentialHolderRequest(id.Value)
                : new DeleteCredentialHolderRequest(credentialHolderId);

            (Task<Response<ICredentialHolderAuthorizationsModifiedResponse>> updatedCredentialHolderAuthorization,
                    Task<Response<IErrorResponse>> errorResponse) =
                    await _deleteRequestClient.GetResponse<ICredentialHolderAuthorizationsModifiedResponse, IErrorResponse>(
                        request,
                        cancellationToken);

            // An error reply is turned into an Exception before the success task is touched.
            if (errorResponse.IsCompletedSuccessfully)
            {
                var rspError = await errorResponse;
                throw new Exception(rspError.Message?.ErrorMessage?.ToString());
            }

            var rspSuccess = await updatedCredentialHolderAuthorization;
            // Returns the authorization carried in the delete reply, mapped to the API model.
            return _mapper.Map<CredentialHolderAuthorization>(rspSuccess.Message.CredentialHolderAuthorization);
        }

        /// <summary>
        /// authorizationIds goes into the request unchecked, so a null or empty list is forwarded
        /// as it is.
        /// </summary>
        public async Task<DoorsAndDoorGroupsForAuthorizationsInfo> GetNumberDoorsAndDoorGroupsForAuthorizationsInfoAsync(IReadOnlyList<Guid> authorizationIds, CancellationToken cancellationToken)
        {
            var request = new DoorsAndDoorGroupsForAuthorizationsInfoRequest
            {
                AuthorizationIds = authorizationIds
            };

            (Task<Response<IDoorsAndDoorGroupsForAuthorizationsInfoResponse>> doorsAndDoorGroupsForAuthorization,
                    Task<Response<IErrorResponse>> errorResponse) =
                    await _doorsAndDoorGroupsForAuthorizationsRequestClient.GetResponse<IDoorsAndDoorGroupsForAuthorizationsInfoResponse, IErrorResponse>(
                        request,
                        cancellationToken);

            // This uses the same error-reply handling as the other modifying calls.
            if (errorResponse.IsCompletedSuccessfully)
            {
                var rspError = await errorResponse;
                throw new Exception(rspError.Message?.ErrorMessage?.ToString());
            }

            var rspSuccess = await doorsAndDoorGroupsForAuthorization;

            // Maps the nested info object from the reply, not the reply message itself.
            return _mapper.Map<DoorsAndDoorGroupsForAuthorizationsInfo>(rspSuccess.Message.DoorsAndDoorGroupsForAuthorizationsInfo);
        }

        /// <summary>
        /// Each constructor sets exactly one filter and leaves the other property null.
        /// </summary>
        private class CredentialHolderAuthorizationsRequest : ICredentialHolderAuthorizationsRequest
        {
            public CredentialHolderAuthorizationsRequest(Guid? id)
            {
                this.Id = id;
            }

            public CredentialHolderAuthorizationsRequest(string credentialHolderId)
            {
                this.CredentialHolderId = credentialHolderId;
            }
            public string CredentialHolderId { get; }

            public Guid? Id { get; }
        }


        /// <summary>
        /// Wraps the mapped payload for the add contract and rejects a null payload.
        /// </summary>
        private class AddCredentialHolderRequest : IAddCredentialHolderAuthorizationsRequest
        {
            public AddCredentialHolderRequest(Ixdalin.MessageBroker.Contracts.Payloads.CredentialHolderAuthorization credentialHolderAuthorization)
            {
                CredentialHolderAuthorization = credentialHolderAuthorization ?? throw new ArgumentNullException(nameof(credentialHolderAuthorization));
            }

            public Ixdalin.MessageBroker.Contracts.Payloads.CredentialHolderAuthorization CredentialHolderAuthorization { get; }
        }

        /// <summary>
        /// Wraps the mapped payload, whose Id has already been overwritten, for the update
        /// contract.
        /// </summary>
        private class UpdateCredentialHolderRequest : IUpdateCredentialHolderAuthorizationsRequest
        {
            public UpdateCredentialHolderRequest(Ixdalin.MessageBroker.Contracts.Payloads.CredentialHolderAuthorization authorization)
            {
                CredentialHolderAuthorization = authorization ?? throw new ArgumentNullException(nameof(authorization));
            }

            public Ixdalin.MessageBroker.Contracts.Payloads.CredentialHolderAuthorization CredentialHolderAuthorization { get; }
        }

        /// <summary>
        /// Only one property is set per instance; the string constructor leaves Id at its default
        /// value.
        /// </summary>
        private class DeleteCredentialHolderRequest : IDeleteCredentialHolderAuthorizationsRequest
        {
            public DeleteCredentialHolderRequest(Guid id)
            {
                Id = id;
            }

            public DeleteCredentialHolderRequest(string credentialHolderId)
            {
                CredentialHolderId = credentialHolderId ?? throw new ArgumentNullException(nameof(credentialHolderId));
            }

            public Guid Id { get; }
            public string CredentialHolderId { get; }
        }

        /// <summary>
        /// The setter lets the object initializer in the door count query fill the ids.
        /// </summary>
        private class DoorsAndDoorGroupsForAuthorizationsInfoRequest : IDoorsAndDoorGroupsForAuthorizationsInfoRequest
        {
            public IReadOnlyList<Guid> AuthorizationIds { get; set; }
        }
    }
}
