/*
 * Declares the credential-holder authorization operations the API depends on: three lookups
 * returning authorizations together with their infos, plus add, update, two deletes and a door
 * count query. The overloads that take either a Guid or a credential-holder string differ only in
 * which identifier the lookup or delete is keyed by.
 */
using Ixdalin.DialogManager.Api.Models.OssSo;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.CredentialHolderAuthorizations
{
    public interface ICredentialHolderAuthorizationsService
    {
        Task<CredentialHolderAuthorizationWithInfos> GetAuthorizationsAsync(CancellationToken cancellationToken);

        Task<CredentialHolderAuthorizationWithInfos> GetAuthorizationsByIdAsync(Guid id, CancellationToken cancellationToken);

        Task<CredentialHolderAuthorizationWithInfos> GetAuthorizationsByIdAsync(string credentialHolderId, CancellationToken cancellationToken);

        Task<CredentialHolderAuthorization> AddAuthorizationsAsync(CredentialHolderAuthorization authorization, CancellationToken cancellationToken);

        /// <summary>
        /// The id argument names the record to update; implementations may let it override any id
        /// inside authorization.
        /// </summary>
        Task<CredentialHolderAuthorization> UpdateAuthorizationsAsync(Guid id, CredentialHolderAuthorization authorization, CancellationToken cancellationToken);

        Task<CredentialHolderAuthorization> DeleteAuthorizationAsync(Guid id, CancellationToken cancellationToken);

        Task<CredentialHolderAuthorization> DeleteAuthorizationAsync(string credentialHolderId, CancellationToken cancellationToken);

        Task<DoorsAndDoorGroupsForAuthorizationsInfo> GetNumberDoorsAndDoorGroupsForAuthorizationsInfoAsync(IReadOnlyList<Guid> authorizationIds, CancellationToken cancellationToken);
    }
}
