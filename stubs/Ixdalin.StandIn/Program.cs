// Stand-in program for the servers that the API talks to: the sign-in service and the access management services on RabbitMQ.
namespace Ixdalin.StandIn
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Ixdalin.MessageBroker.Contracts.Commands.Versions;
    using Ixdalin.MessageBroker.Contracts.Facts.Versions;
    using Ixdalin.StandIn.SignIn;
    using MassTransit;
    using MassTransit.RabbitMqTransport;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// Runs the sign-in service and the bus services; with <c>--versions</c>, asks the bus for versions and prints each that answers.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var broker = builder.Configuration.GetSection("MessageBroker");

            if (args.Contains("--versions"))
            {
                await PrintVersionsAsync(broker);
                return;
            }

            builder.Services.AddSingleton(SeedData.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            builder.Services.AddMassTransit(x =>
            {
                x.AddConsumers(typeof(Program).Assembly);
                x.UsingRabbitMq((context, config) =>
                {
                    UseHost(config, broker);
                    config.ConfigureEndpoints(context);
                });
            });
            builder.Services.AddMassTransitHostedService(true);

            var app = builder.Build();
            app.MapSignIn();
            await app.RunAsync();
        }

        private static async Task PrintVersionsAsync(IConfiguration broker)
        {
            var bus = Bus.Factory.CreateUsingRabbitMq(config =>
            {
                UseHost(config, broker);
                config.ReceiveEndpoint(endpoint => endpoint.Handler<IVersionFact>(context =>
                {
                    var fact = context.Message;
                    Console.WriteLine($"{fact.Id}\t{fact.Name}\t{fact.Version}\t{fact.ProductVersion}\tAPI: {fact.IsApi}");
                    return Task.CompletedTask;
                }));
            });

            await bus.StartAsync();
            await bus.Publish<ISendVersionCommand>(new { });
            await Task.Delay(TimeSpan.FromSeconds(5));
            await bus.StopAsync();
        }

        private static void UseHost(IRabbitMqBusFactoryConfigurator config, IConfiguration broker) =>
            config.Host(broker["Host"], "/", host =>
            {
                host.Username(broker["UserName"]);
                host.Password(broker["Password"]);
            });
    }
}
