// Stand-in for the maker's library Ixdalin.MessageBroker.Integration: runs a MassTransit bus on RabbitMQ for an IMessageBrokerConfiguration.
using System;
using Autofac;
using MassTransit;
using MassTransit.AutofacIntegration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.MessageBroker.Integration.Configuration
{
    /// <summary>
    /// Adds the bus, started and stopped with the host, on the RabbitMQ host of the settings' MessageBroker section (Host, UserName, Password).
    /// </summary>
    public static class MessageBrokerServiceCollectionExtensions
    {
        public static IServiceCollection AddMessageBroker(this IServiceCollection services, IConfiguration configuration, IMessageBrokerConfiguration messageBrokerConfiguration)
        {
            if (messageBrokerConfiguration == null)
            {
                throw new ArgumentNullException(nameof(messageBrokerConfiguration));
            }

            var settings = configuration.GetSection("MessageBroker");
            services.AddMassTransit(x =>
            {
                messageBrokerConfiguration.ConfigureContainer(new ContainerBuilderConfigurator(x));
                x.UsingRabbitMq((context, config) =>
                {
                    config.Host(settings["Host"], "/", host =>
                    {
                        host.Username(settings["UserName"]);
                        host.Password(settings["Password"]);
                    });
                    messageBrokerConfiguration.ConfigureEndpoints(context.GetRequiredService<IComponentContext>(), config);
                });
            });

            return services.AddMassTransitHostedService(true);
        }
    }
}
