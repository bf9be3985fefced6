// Stand-in for the access management services: answers site information.
namespace Ixdalin.StandIn.Consumers
{
    using System.Linq;
    using System.Threading.Tasks;
    using Ixdalin.MessageBroker.Contracts.RequestResponse;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.Sites;
    using MassTransit;

    /// <summary>
    /// Answers the site of the requested id, the first site where none is given, an error where it is unknown.
    /// </summary>
    public class SitesConsumer : IConsumer<ISitesInfoRequest>
    {
        private readonly SeedData _seed;

        public SitesConsumer(SeedData seed) => _seed = seed;

        public Task Consume(ConsumeContext<ISitesInfoRequest> context)
        {
            var id = context.Message.Id;
            var site = id.HasValue ? _seed.Sites.FirstOrDefault(x => x.Id == id) : _seed.Sites.FirstOrDefault();

            return site == null
                ? context.RespondAsync<IErrorResponse>(new { ErrorMessage = $"Site '{id}' is unknown" })
                : context.RespondAsync<ISitesInfoResponse>(new { SiteInfo = site });
        }
    }
}
