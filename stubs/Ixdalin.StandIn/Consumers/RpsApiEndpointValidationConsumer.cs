// Stand-in for the RPS-API: checks an endpoint address and its credentials.
namespace Ixdalin.StandIn.Consumers
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.RpsApiConfiguration;
    using MassTransit;

    /// <summary>
    /// Answers 0 where the address is an absolute http(s) address and the credentials are those of a known account, 400 or 401 with the reason where not.
    /// </summary>
    public class RpsApiEndpointValidationConsumer : IConsumer<IRpsApiEndpointValidationRequest>
    {
        private readonly SeedData _seed;

        public RpsApiEndpointValidationConsumer(SeedData seed) => _seed = seed;

        public Task Consume(ConsumeContext<IRpsApiEndpointValidationRequest> context)
        {
            var r = context.Message;
            var (code, message) = !Uri.TryCreate(r.EndpointAddress, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                ? (400, $"'{r.EndpointAddress}' is not an http or https address")
                : !_seed.RpsApiAccounts.Any(a => a.UserName == r.UserName && a.Password == r.Password)
                    ? (401, "The user name or password is not accepted")
                    : (0, null);

            return context.RespondAsync<IRpsApiEndpointValidationResponse>(new { ErrorCode = code, ErrorMessage = message });
        }
    }
}
