namespace Ixdalin.DialogManager.Api.Tests
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Ixdalin.MessageBroker.Contracts.Commands.Versions;
    using Ixdalin.MessageBroker.Contracts.Facts.Versions;
    using MassTransit;
    using Microsoft.AspNetCore.Hosting.Server;
    using Microsoft.AspNetCore.Hosting.Server.Features;
    using Microsoft.Extensions.DependencyInjection;
    using Xunit;

    [Collection(nameof(ServiceCollection))]
    public class HostTests
    {
        private readonly ServiceFixture _service;

        public HostTests(ServiceFixture service) => _service = service;

        [Fact]
        public async Task Version_IsAnsweredOnTheBus()
        {
            var answered = new TaskCompletionSource<IVersionFact>();
            var bus = Bus.Factory.CreateUsingRabbitMq(config =>
            {
                config.Host("localhost", "/", host =>
                {
                    host.Username("guest");
                    host.Password("guest");
                });
                config.ReceiveEndpoint(endpoint => endpoint.Handler<IVersionFact>(context =>
                {
                    answered.TrySetResult(context.Message);
                    return Task.CompletedTask;
                }));
            });
            await bus.StartAsync();
            try
            {
                await bus.Publish<ISendVersionCommand>(new { });
                var fact = await answered.Task.WaitAsync(TimeSpan.FromSeconds(30));

                Assert.Equal(("AccessManagementSystemDlgMgrApi", true), (fact.Id, fact.IsApi));
                Assert.Equal(typeof(Program).Assembly.GetName().Version.ToString(), fact.Version);
            }
            finally
            {
                await bus.StopAsync();
            }
        }

        [Fact]
        public async Task ApiDescription_AndItsUi_AreServed()
        {
            var description = await _service.Anonymous.GetStringAsync("swagger/v1/swagger.json");

            Assert.Contains("\"swagger\": \"2.0\"", description);
            Assert.Contains("/api/CredentialHolderAuthorizations/{credentialHolderId}", description);
            Assert.Equal(HttpStatusCode.OK, (await _service.Anonymous.GetAsync("swagger/index.html")).StatusCode);
        }

        [Theory]
        [InlineData("api/Sites", false, HttpStatusCode.Unauthorized)]
        [InlineData("api/EventTypes/EventTypes", true, HttpStatusCode.Forbidden)]
        [InlineData("api/RpsApiEndpoint", true, HttpStatusCode.Forbidden)]
        public async Task Access_WithoutTokenOrPolicyClaim_IsRefused(string path, bool signedIn, HttpStatusCode status)
        {
            var response = await (signedIn ? _service.Visitor : _service.Anonymous).GetAsync(path);

            Assert.Equal(status, response.StatusCode);
        }

        [Fact]
        public void Server_ListensWhereTheEndpointSettingsSay()
        {
            var addresses = _service.Host.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses;

            Assert.Equal(new[] { "http://127.0.0.1:5181", "http://[::1]:5181" }, addresses.OrderBy(x => x, StringComparer.Ordinal));
        }
    }
}
