// Stand-in for the package MassTransit.Autofac (not served): hands each registration on to MassTransit 7's own.
using System;
using MassTransit.ExtensionsDependencyInjectionIntegration;

namespace MassTransit.AutofacIntegration
{
    /// <summary>
    /// An <see cref="IContainerBuilderConfigurator" /> over MassTransit's service collection registration.
    /// </summary>
    public class ContainerBuilderConfigurator : IContainerBuilderConfigurator
    {
        private readonly IServiceCollectionBusConfigurator _configurator;

        public ContainerBuilderConfigurator(IServiceCollectionBusConfigurator configurator)
        {
            _configurator = configurator ?? throw new ArgumentNullException(nameof(configurator));
        }

        public void AddRequestClient<T>(RequestTimeout timeout = default)
            where T : class => _configurator.AddRequestClient<T>(timeout);

        public void AddConsumer<T>()
            where T : class, IConsumer => _configurator.AddConsumer<T>();
    }
}
