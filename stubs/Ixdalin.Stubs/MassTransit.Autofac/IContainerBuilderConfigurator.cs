// Stand-in for the package MassTransit.Autofac (not served): the registration of request clients and consumers.
namespace MassTransit.AutofacIntegration
{
    /// <summary>
    /// Registers request clients and consumers with the bus.
    /// </summary>
    public interface IContainerBuilderConfigurator
    {
        void AddRequestClient<T>(RequestTimeout timeout = default)
            where T : class;

        void AddConsumer<T>()
            where T : class, IConsumer;
    }
}
