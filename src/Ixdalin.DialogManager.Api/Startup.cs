/*
 * The host first calls ConfigureServices, which reads the DialogManagerApi settings and registers
 * the web, security, mapping, application and message broker services. It then calls Configure,
 * which orders the middleware that each request passes through. Configure can take
 * IApiVersionDescriptionProvider as a parameter because the versioned API explorer registered in
 * ConfigureServices provides it.
 */
namespace Ixdalin.DialogManager.Api
{
    using System;
    using Ixdalin.DialogManager.Api.Application.Services.CredentialHolderAuthorizations;
    using Ixdalin.DialogManager.Api.Application.Services.Domains;
    using Ixdalin.DialogManager.Api.Application.Services.EventCategories;
    using Ixdalin.DialogManager.Api.Application.Services.Events;
    using Ixdalin.DialogManager.Api.Application.Services.EventTypes;
    using Ixdalin.DialogManager.Api.Application.Services.RpsApiEndpoint;
    using Ixdalin.DialogManager.Api.Application.Services.Sites;
    using Ixdalin.DialogManager.Api.Configuration;
    using Ixdalin.DialogManager.Api.Infrastructure;
    using Ixdalin.MessageBroker.Integration.Configuration;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Mvc.ApiExplorer;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// Sets up the services and the request pipeline of the API.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Startup" /> class.
        /// </summary>
        /// <param name="configuration">The settings of the API.</param>
        public Startup(IConfiguration configuration)
        {
            // A null configuration fails here, when the host builds Startup, and not later when
            // ConfigureServices reads from it.
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        /// <summary>
        /// Gets the settings of the API.
        /// </summary>
        public IConfiguration Configuration { get; }

        /// <summary>
        /// Registers the services of the API.
        /// </summary>
        /// <param name="services">The service collection.</param>
        public void ConfigureServices(IServiceCollection services)
        {
            // The DialogManagerApi section must be present: Get returns null when it is missing,
            // and the Swagger and security setup below read Authority from the result.
            var options = Configuration.GetSection("DialogManagerApi").Get<DialogManagerApiOptions>();

            services.AddMvcForDialogManagerApi();
            services.AddApiVersioning(ConfigureVersioning.SetupApiVersioningOptions);
            services.AddVersionedApiExplorer(ConfigureVersioning.SetupApiExplorerOptions);
            services.AddSwaggerForDialogManagerApi(options.Authority);
            services.AddSecurityForDialogManagerApi(options.Authority, null);
            // This is the only profile added, so only its maps exist.
            // CredentialHolderAuthorization maps both ways, and the other OssSo models map only
            // from the bus payloads to the API models.
            services.AddAutoMapper(config => config.AddProfile<OssSoMappingProfile>());

            // A scoped registration gives each request its own instance of the service, shared by
            // every service resolved within that request. Program hands these registrations to
            // Autofac, which builds the instances.
            services.AddScoped<IDomainService, DomainService>();
            services.AddScoped<IEventTypesProvider, EventTypesProvider>();
            services.AddScoped<ICachedEventTypesProvider, CachedEventTypesProvider>();
            services.AddScoped<IEventCategoryProvider, EventCategoryProvider>();
            services.AddScoped<IEventsTransformer, EventsTransformer>();
            services.AddScoped<IEventsProvider, EventsProvider>();
            services.AddScoped<IRpsApiEndpointService, RpsApiEndpointService>();
            services.AddScoped<ISitesService, SitesService>();
            services.AddScoped<ICredentialHolderAuthorizationsService, CredentialHolderAuthorizationsService>();

            services.AddMessageBroker(Configuration, new MessageBrokerConfiguration());
        }

        /// <summary>
        /// Sets up the request pipeline.
        /// </summary>
        /// <param name="app">The application builder.</param>
        /// <param name="apiVersionProvider">The versions of the API.</param>
        public void Configure(IApplicationBuilder app, IApiVersionDescriptionProvider apiVersionProvider)
        {
            // Routing must come first so that authentication and authorization run once the
            // endpoint is chosen. Authorization reads that endpoint's metadata and needs the user
            // that authentication has set, and both must come before UseEndpoints, which runs the
            // controller.
            app.UseRouting();
            app.UseAuthentication();
            app.UseAuthorization();
            app.UseSwaggerForDialogManagerApi(apiVersionProvider);
            app.UseEndpoints(endpoints => endpoints.MapControllers());
        }
    }
}
