/*
 * Registers broker request clients, each with its own reply timeout, plus one consumer in the
 * container, then binds that consumer to a receive endpoint. ConfigureContainer has to register
 * VersionConsumer before ConfigureEndpoints resolves it from the component context.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac;
using Ixdalin.DialogManager.Api.Consumers;
using Ixdalin.MessageBroker.Contracts.RequestResponse.CredentialHolders;
using Ixdalin.MessageBroker.Contracts.RequestResponse.EventTypes;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Events;
using Ixdalin.MessageBroker.Contracts.RequestResponse.KeyValues;
using Ixdalin.MessageBroker.Contracts.RequestResponse.RpsApiConfiguration;
using Ixdalin.MessageBroker.Contracts.RequestResponse.Sites;
using Ixdalin.MessageBroker.Integration.Configuration;
using MassTransit;
using MassTransit.AutofacIntegration;
using MassTransit.RabbitMqTransport;

namespace Ixdalin.DialogManager.Api.Configuration
{
    [ExcludeFromCodeCoverage]
    internal class MessageBrokerConfiguration : IMessageBrokerConfiguration
    {
        public void ConfigureContainer(IContainerBuilderConfigurator config)
        {
            // A request with no reply within its timeout ends in RequestTimeoutException; event
            // requests get the longest wait, 90 seconds.
            config.AddRequestClient<IDialogManagerEventsRequest>(RequestTimeout.After(s: 90));
            config.AddRequestClient<IEventTypesRequest>(RequestTimeout.After(s: 30));
            // Key-value reads in RpsApiEndpointService use this client, so GetAsync waits at most
            // 10 seconds; validation below gets 30 seconds, and its expiry is reported as code
            // 409.
            config.AddRequestClient<IKeyValueRequest>(RequestTimeout.After(s: 10));
            config.AddRequestClient<IRpsApiEndpointValidationRequest>(RequestTimeout.After(s: 30));

            // Credential holders
            config.AddRequestClient<ICredentialHolderAuthorizationsRequest>(RequestTimeout.After(s: 10));
            config.AddRequestClient<IAddCredentialHolderAuthorizationsRequest>(RequestTimeout.After(s: 10));
            config.AddRequestClient<IUpdateCredentialHolderAuthorizationsRequest>(RequestTimeout.After(s: 10));
            config.AddRequestClient<IDeleteCredentialHolderAuthorizationsRequest>(RequestTimeout.After(s: 10));
            config.AddRequestClient<IDoorsAndDoorGroupsForAuthorizationsInfoRequest>(RequestTimeout.After(s: 10));

            // Site
            config.AddRequestClient<ISitesInfoRequest>(RequestTimeout.After(s: 10));

            // DM
            config.AddConsumer<VersionConsumer>();
        }

        public void ConfigureEndpoints(IComponentContext context, IRabbitMqBusFactoryConfigurator config)
        {
            // No queue name is passed, so the endpoint name is chosen by MassTransit rather than
            // configured here.
            config.ReceiveEndpoint(ec => ec.ConfigureConsumer<VersionConsumer>(context));
        }
    }
}
