/*
 * Answers ISendVersionCommand messages by publishing an IVersionFact that describes this API. The
 * fact carries a fixed id, name and description, plus the assembly version and the product version
 * from the file's version resource, both read from the executing assembly. A null context or
 * message is ignored, and nothing is published.
 */
namespace Ixdalin.DialogManager.Api.Consumers
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading.Tasks;
    using MassTransit;
    using Ixdalin.MessageBroker.Contracts.Commands.Versions;
    using Ixdalin.MessageBroker.Contracts.Facts.Versions;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Consumes version request messages.
    /// </summary>
    internal class VersionConsumer : IConsumer<ISendVersionCommand>
    {
        private readonly ILogger<VersionConsumer> _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionConsumer" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public VersionConsumer(ILogger<VersionConsumer> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <inheritdoc />
        public async Task Consume(ConsumeContext<ISendVersionCommand> context)
        {
            // With no context or message the method returns quietly, so the requester receives no
            // fact.
            if (context?.Message == null)
            {
                return;
            }

            _logger.LogDebug("Received version request");

            // The fact is published to every subscriber of IVersionFact rather than sent only as a
            // reply to the requester.
            await context.Publish<IVersionFact>(HandleMessage(context.Message));
        }

        private IVersionFact HandleMessage(ISendVersionCommand c)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var version = assembly.GetName().Version.ToString();

            // The product version comes from the file's version resource and can differ from the
            // assembly version above.
            var info = FileVersionInfo.GetVersionInfo(assembly.Location);

            return new VersionFact
            {
                Id = "AccessManagementSystemDlgMgrApi",
                Name = "Access Management System Dialog Manager API",
                Description = "Provides services related to ACE Dialog Manager for Access Management System.",
                IsApi = true,
                Version = version,
                ProductVersion = info.ProductVersion
            };
        }

        /// <summary>
        /// A private concrete type lets the published message satisfy IVersionFact; the settable
        /// properties let the object initializer fill it.
        /// </summary>
        private class VersionFact : IVersionFact
        {
            public string Id { get; set; }

            public string Name { get; set; }

            public string Description { get; set; }

            public bool IsApi { get; set; }

            public string Version { get; set; }

            public string ProductVersion { get; set; }
        }
    }
}
