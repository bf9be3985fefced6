namespace Ixdalin.DialogManager.Api.Tests
{
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using Ixdalin.Ace.Core.Extensions;
    using Ixdalin.DialogManager.Api.Models;
    using Xunit;

    [Collection(nameof(ServiceCollection))]
    public class RpsApiEndpointTests
    {
        private readonly ServiceFixture _service;

        public RpsApiEndpointTests(ServiceFixture service) => _service = service;

        [Fact]
        public async Task Endpoint_IsTheDefaultUntilUpdated_ThenReadBackDecrypted()
        {
            var stored = await _service.Operator.GetFromJsonAsync<RpsApiEndpoint>("api/RpsApiEndpoint");
            Assert.Equal("https://localhost:9000", stored.Address);
            Assert.Equal("admin", stored.UserName.Crypt());

            var update = new RpsApiEndpoint { Address = "https://rps.example:9000", UserName = "operator", Password = "rps-secret" };
            (await _service.Operator.PostAsJsonAsync("api/RpsApiEndpoint", update)).EnsureSuccessStatusCode();

            // The update is published: it is read back once the key-value store has taken it.
            for (var i = 0; i < 40 && stored.Address != update.Address; i++)
            {
                await Task.Delay(250);
                stored = await _service.Operator.GetFromJsonAsync<RpsApiEndpoint>("api/RpsApiEndpoint");
            }

            Assert.Equal((update.Address, update.UserName, update.Password), (stored.Address, stored.UserName, stored.Password));
        }

        [Fact]
        public async Task Validate_AnswersTheCheckOfTheEndpoint()
        {
            var fit = await ValidateAsync(new RpsApiEndpoint { Address = "https://rps.example:9000", UserName = "admin", Password = "rps-secret" });
            var unfit = await ValidateAsync(new RpsApiEndpoint { Address = "rps.example", UserName = "admin", Password = "rps-secret" });

            Assert.Equal((0, null), (fit.ErrorCode, fit.ErrorMessage));
            Assert.Equal((400, "'rps.example' is not an http or https address"), (unfit.ErrorCode, unfit.ErrorMessage));
        }

        private async Task<RpsApiEndpointValidationResult> ValidateAsync(RpsApiEndpoint config)
        {
            var response = await _service.Operator.PostAsJsonAsync("api/RpsApiEndpoint/Validate", config);

            return await response.Content.ReadFromJsonAsync<RpsApiEndpointValidationResult>();
        }
    }
}
