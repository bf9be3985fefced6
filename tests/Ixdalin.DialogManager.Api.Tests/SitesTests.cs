namespace Ixdalin.DialogManager.Api.Tests
{
    using System.Net;
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using Ixdalin.DialogManager.Api.Models.OssSo;
    using Xunit;

    [Collection(nameof(ServiceCollection))]
    public class SitesTests
    {
        private readonly ServiceFixture _service;

        public SitesTests(ServiceFixture service) => _service = service;

        [Fact]
        public async Task Site_IsTheOneOfTheId()
        {
            var site = await _service.Operator.GetFromJsonAsync<SiteInfo>("api/Sites?id=3b0b8c52-7d3e-4d8a-9a51-6c1f0e2a0002");

            Assert.Equal("Warehouse", site.Name);
        }

        [Theory]
        [InlineData("GET", "api/Sites?id=3b0b8c52-7d3e-4d8a-9a51-6c1f0e2a0009", "Site '3b0b8c52-7d3e-4d8a-9a51-6c1f0e2a0009' is unknown")]
        [InlineData("PUT", "api/CredentialHolderAuthorizations/c0ffee00-0000-4000-8000-000000000099", "Credential holder authorization 'c0ffee00-0000-4000-8000-000000000099' is unknown")]
        public async Task ErrorResponse_BecomesAnErrorAnswerWithItsMessage(string method, string path, string message)
        {
            var request = new System.Net.Http.HttpRequestMessage(new System.Net.Http.HttpMethod(method), path) { Content = JsonContent.Create(new CredentialHolderAuthorization()) };
            var response = await _service.Operator.SendAsync(request);

            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Contains(message, await response.Content.ReadAsStringAsync());
        }
    }
}
