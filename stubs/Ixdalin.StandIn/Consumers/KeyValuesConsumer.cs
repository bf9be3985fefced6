// Stand-in for the access management services: the key-value store.
namespace Ixdalin.StandIn.Consumers
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ixdalin.MessageBroker.Contracts.Commands.KeyValues;
    using Ixdalin.MessageBroker.Contracts.RequestResponse.KeyValues;
    using MassTransit;

    /// <summary>
    /// Keeps the values that are published by key, and answers the value of a key (null where none is kept).
    /// </summary>
    public class KeyValuesConsumer : IConsumer<IKeyValueRequest>, IConsumer<IUpdateKeyValueCommand>
    {
        private readonly SeedData _seed;

        public KeyValuesConsumer(SeedData seed) => _seed = seed;

        public Task Consume(ConsumeContext<IKeyValueRequest> context)
        {
            lock (_seed)
            {
                return context.RespondAsync<IKeyValueResponse>(new { Value = _seed.KeyValues.GetValueOrDefault(context.Message.Key) });
            }
        }

        public Task Consume(ConsumeContext<IUpdateKeyValueCommand> context)
        {
            lock (_seed)
            {
                _seed.KeyValues[context.Message.Key] = context.Message.Value;
            }

            return Task.CompletedTask;
        }
    }
}
