/*
 * Answers domain questions only from the caller's UserContext. The active domains are the granted
 * domain ids, and a domain counts as active when the context grants it. Both methods finish
 * synchronously and wrap their result in an already-completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.MessageBroker.Contracts.Extensions;
using Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.DialogManager.Api.Application.Services.Domains
{
    internal class DomainService : IDomainService
    {
        public Task<IReadOnlyCollection<string>> GetActiveDomainsAsync(UserContext userContext)
        {
            if (userContext == null)
            {
                throw new ArgumentNullException(nameof(userContext));
            }

            IReadOnlyCollection<string> domains = userContext.GetGrantedDomainIds();
            return Task.FromResult(domains);
        }

        public Task<bool> IsActiveAsync(string domainId, UserContext userContext)
        {
            if (userContext == null)
            {
                throw new ArgumentNullException(nameof(userContext));
            }

            // A null domainId is handed to IsDomainGranted unchanged, so that method decides its
            // outcome.
            return Task.FromResult(userContext.IsDomainGranted(domainId));
        }
    }
}
