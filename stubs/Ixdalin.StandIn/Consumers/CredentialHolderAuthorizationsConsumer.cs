// Stand-in for the access management services: the credential holder authorizations.
namespace Ixdalin.StandIn.Consumers
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Ixdalin.MessageBroker.Contracts.Payloads;
    using Ixdalin.MessageBroker.Contracts.RequestResponse;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders;
    using MassTransit;

    /// <summary>
    /// Reads, adds, updates and deletes credential holder authorizations in memory, and counts the doors and door groups of authorizations;
    /// an error answers an unknown authorization or credential holder.
    /// </summary>
    public class CredentialHolderAuthorizationsConsumer :
        IConsumer<ICredentialHolderAuthorizationsRequest>,
        IConsumer<IAddCredentialHolderAuthorizationsRequest>,
        IConsumer<IUpdateCredentialHolderAuthorizationsRequest>,
        IConsumer<IDeleteCredentialHolderAuthorizationsRequest>,
        IConsumer<IDoorsAndDoorGroupsForAuthorizationsInfoRequest>
    {
        private readonly SeedData _seed;

        public CredentialHolderAuthorizationsConsumer(SeedData seed) => _seed = seed;

        public Task Consume(ConsumeContext<ICredentialHolderAuthorizationsRequest> context)
        {
            var r = context.Message;
            lock (_seed)
            {
                var found = _seed.CredentialHolderAuthorizations
                    .Where(x => r.CredentialHolderId != null ? x.CredentialHolderId == r.CredentialHolderId : !r.Id.HasValue || x.Id == r.Id)
                    .ToList();
                var infos = _seed.Authorizations.Where(a => found.Any(x => x.AuthorizationId == a.Id))
                    .Select(a => new AuthorizationInfo { Id = a.Id, Name = a.Name }).ToList();

                return context.RespondAsync<ICredentialHolderAuthorizationsResponse>(new { CredentialHolderAuthorizations = found, AuthorizationInfos = infos });
            }
        }

        public Task Consume(ConsumeContext<IAddCredentialHolderAuthorizationsRequest> context)
        {
            var authorization = context.Message.CredentialHolderAuthorization;
            lock (_seed)
            {
                if (_seed.Authorizations.All(a => a.Id != authorization.AuthorizationId))
                {
                    return Error(context, $"Authorization '{authorization.AuthorizationId}' is unknown");
                }

                authorization.Id = Guid.NewGuid();
                _seed.CredentialHolderAuthorizations.Add(authorization);
            }

            return Modified(context, authorization);
        }

        public Task Consume(ConsumeContext<IUpdateCredentialHolderAuthorizationsRequest> context)
        {
            var authorization = context.Message.CredentialHolderAuthorization;
            lock (_seed)
            {
                var index = _seed.CredentialHolderAuthorizations.FindIndex(x => x.Id == authorization.Id);
                if (index < 0)
                {
                    return Error(context, $"Credential holder authorization '{authorization.Id}' is unknown");
                }

                _seed.CredentialHolderAuthorizations[index] = authorization;
            }

            return Modified(context, authorization);
        }

        public Task Consume(ConsumeContext<IDeleteCredentialHolderAuthorizationsRequest> context)
        {
            var r = context.Message;
            lock (_seed)
            {
                var removed = _seed.CredentialHolderAuthorizations
                    .Where(x => r.CredentialHolderId != null ? x.CredentialHolderId == r.CredentialHolderId : x.Id == r.Id)
                    .ToList();
                if (removed.Count == 0)
                {
                    return Error(context, $"No credential holder authorization of '{r.CredentialHolderId ?? r.Id.ToString()}'");
                }

                _seed.CredentialHolderAuthorizations.RemoveAll(removed.Contains);
                return Modified(context, removed[0]);
            }
        }

        public Task Consume(ConsumeContext<IDoorsAndDoorGroupsForAuthorizationsInfoRequest> context)
        {
            var ids = context.Message.AuthorizationIds ?? Array.Empty<Guid>();
            var authorizations = _seed.Authorizations.Where(a => ids.Contains(a.Id)).ToList();
            if (authorizations.Count < ids.Distinct().Count())
            {
                return Error(context, "An authorization is unknown");
            }

            return context.RespondAsync<IDoorsAndDoorGroupsForAuthorizationsInfoResponse>(new
            {
                DoorsAndDoorGroupsForAuthorizationsInfo = new DoorsAndDoorGroupsForAuthorizationsInfo
                {
                    NumberOfDoors = authorizations.SelectMany(a => a.Doors).Distinct().Count(),
                    NumberOfDoorGroups = authorizations.SelectMany(a => a.DoorGroups).Distinct().Count()
                }
            });
        }

        private static Task Error(ConsumeContext context, string message) => context.RespondAsync<IErrorResponse>(new { ErrorMessage = message });

        private static Task Modified(ConsumeContext context, CredentialHolderAuthorization authorization) =>
            context.RespondAsync<ICredentialHolderAuthorizationsModifiedResponse>(new { CredentialHolderAuthorization = authorization });
    }
}
