/*
 * Declares a single cancellable lookup that returns site information for an optional site id.
 */
using Ixdalin.DialogManager.Api.Models.OssSo;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.Sites
{
    public interface ISitesService
    {
        Task<SiteInfo> GetSiteInfoAsync(Guid? id, CancellationToken cancellationToken);
    }
}
