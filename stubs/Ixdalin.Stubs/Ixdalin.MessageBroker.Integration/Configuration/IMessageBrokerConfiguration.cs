// Stand-in for the maker's library Ixdalin.MessageBroker.Integration: what a service registers on the bus.
using Autofac;
using MassTransit.AutofacIntegration;
using MassTransit.RabbitMqTransport;

namespace Ixdalin.MessageBroker.Integration.Configuration
{
    /// <summary>
    /// Registers a service's request clients and consumers, then its receive endpoints on RabbitMQ.
    /// </summary>
    public interface IMessageBrokerConfiguration
    {
        void ConfigureContainer(IContainerBuilderConfigurator config);

        void ConfigureEndpoints(IComponentContext context, IRabbitMqBusFactoryConfigurator config);
    }
}
