// Stand-in for the package MassTransit.Autofac (not served): a registered consumer on a receive endpoint.
using System;
using Autofac;

namespace MassTransit
{
    /// <summary>
    /// Connects a registered consumer to a receive endpoint, each message consumed by an instance from the container.
    /// </summary>
    public static class ReceiveEndpointConfiguratorExtensions
    {
        public static void ConfigureConsumer<T>(this IReceiveEndpointConfigurator configurator, IComponentContext context)
            where T : class, IConsumer => configurator.Consumer<T>(context.Resolve<IServiceProvider>());
    }
}
