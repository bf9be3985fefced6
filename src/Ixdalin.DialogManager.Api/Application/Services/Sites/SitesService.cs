/*
 * Fetches site information over the message broker for an optional id and maps the reply to the
 * API's SiteInfo model, turning an error reply into an exception.
 */
using AutoMapper;
using Ixdalin.DialogManager.Api.Models.OssSo;
using Ixdalin.MessageBroker.Contracts.RequestResponse;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Sites;
using MassTransit;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.DialogManager.Api.Application.Services.Sites
{
    public class SitesService : ISitesService
    {
        private readonly IMapper _mapper;
        private readonly IRequestClient<ISitesInfoRequest> _requestClient;

        public SitesService(IMapper mapper, IRequestClient<ISitesInfoRequest> requestClient)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _requestClient = requestClient ?? throw new ArgumentNullException(nameof(requestClient));
        }

        public async Task<SiteInfo> GetSiteInfoAsync(Guid? id, CancellationToken cancellationToken)
        {
            var request = new SitesInfoRequest { Id = id };
            // The call returns one task per possible reply type; whichever of them finished
            // successfully tells whether the service answered with site data or with an error.
            var (response, errorResponse) = await _requestClient.GetResponse<ISitesInfoResponse, IErrorResponse>(request, cancellationToken);
            if (errorResponse.IsCompletedSuccessfully)
            {
                var receivedResult = await errorResponse;
                // The remote error text becomes the exception message; if the reply holds no error
                // message, the exception carries no service text.
                throw new Exception(receivedResult.Message?.ErrorMessage?.ToString());
            }
            var sitesInfoResponse = await response;
            return _mapper.Map<SiteInfo>(sitesInfoResponse.Message.SiteInfo);
        }

        class SitesInfoRequest : ISitesInfoRequest
        {
            public Guid? Id { get; set; }
        }
    }
}
