/*
 * Wires Swagger document generation and the Swagger UI for every API version. Generation options
 * are set up lazily through the options system, so the version provider is resolved from the
 * container when the options are first built. Each version group then gets its own document, XML
 * comments and an OAuth2 authorization-code scheme pointing at the authority.
 * UseSwaggerForDialogManagerApi serves those documents in OpenAPI 2 form and lists one UI entry
 * per version, with URLs built from the same group names, so both methods must agree on them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Ixdalin.Ace.Hosting.Swagger;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Ixdalin.DialogManager.Api.Configuration
{
    [ExcludeFromCodeCoverage]
    internal static class ConfigureSwagger
    {
        public static IServiceCollection AddSwaggerForDialogManagerApi(this IServiceCollection services,
            string authority)
        {
            services.AddSwaggerGen();
            services.AddOptions<SwaggerGenOptions>().Configure<IApiVersionDescriptionProvider>((options, provider) =>
            {
                // Each version group name becomes a document name; for example, a document for
                // group "v1" is served at /swagger/v1/swagger.json by the UI endpoints below.
                foreach (var description in provider.ApiVersionDescriptions)
                {
                    options.SwaggerDoc(description.GroupName, CreateInfoForApiVersion(description));
                }

                var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Only the top directory is searched, and every .xml file found there is read as
                // XML documentation, whatever assembly it belongs to.
                var xmlFiles = Directory.GetFiles(baseDirectory, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (var xmlFile in xmlFiles)
                {
                    options.IncludeXmlComments(xmlFile, false);
                }

                // The authority is concatenated as-is, so it must end with a slash: with a
                // trailing "/" the URLs end in "/connect/authorize" and "/connect/token", but
                // without it "connect" is glued onto the authority's last segment.
                options.AddSecurityDefinition("oauth2", new OpenApiSecurityScheme
                {
                    Type = SecuritySchemeType.OAuth2,
                    Flows = new OpenApiOAuthFlows
                    {
                        AuthorizationCode = new OpenApiOAuthFlow
                        {
                            AuthorizationUrl = new Uri(authority + "connect/authorize"),
                            TokenUrl = new Uri(authority + "connect/token"),
                            // Note: Scopes MUST outside the API controller level attribute (!)
                            Scopes = new Dictionary<string, string>
                            {
                                { "DialogManagerApi", "Access Management System Dialog Manager API" }
                            }
                        }
                    }
                });

                // The requirement applies to every operation, so the UI asks for the
                // DialogManagerApi scope on all calls.
                options.AddSecurityRequirement(new OpenApiSecurityRequirement
                {
                    {
                        new OpenApiSecurityScheme
                        {
                            Type = SecuritySchemeType.OAuth2,
                            Reference = new OpenApiReference
                            {
                                Type = ReferenceType.SecurityScheme,
                                Id = "oauth2" // Note: Must match to the 'Define' name above
                            }
                        },
                        new[]
                        {
                            "DialogManagerApi"
                        }
                    }
                });

                // Swagger does not know how to handle header parameters set with ApiVersionAttribute
                options.OperationFilter<SwaggerDefaultValues>();

                // Swagger does not know how to handle response code ranges based on the class structure for error responses (ProblemDetails, ValidationProblemDetails).
                options.SchemaFilter<AutoRestSchemaFilter>();

                // Swagger does not show/generate reverse defined model AllOf properties in response content.
                options.SchemaFilter<AutoRestReverseAllOfPropertiesFilter>();

                // Swagger does not show/generate model array elements used as a request parameters.
                options.ParameterFilter<AutoRestParameterFilter>();

                // Swashbuckle annotation attributes are honoured, with both their inheritance and
                // polymorphism options switched off.
                options.EnableAnnotations(false, false);
            });

            return services;
        }

        public static IApplicationBuilder UseSwaggerForDialogManagerApi(this IApplicationBuilder app,
            IApiVersionDescriptionProvider apiVersionProvider)
        {
            app.UseSwagger(options =>
            {
                options.SerializeAsV2 = true; // Note: Required by OpenAPI document for AutoRest.
            });

            app.UseSwaggerUI(options =>
            {
                foreach (var description in apiVersionProvider.ApiVersionDescriptions)
                {
                    // The group name is uppercased for the title, so group "v1" is listed with
                    // "V1"; the path must match the document names registered in
                    // AddSwaggerForDialogManagerApi.
                    options.SwaggerEndpoint(
                        $"/swagger/{description.GroupName}/swagger.json",
                        $"Ixdalin DialogManager API {description.GroupName.ToUpperInvariant()}"
                    );
                }

                // The UI runs the authorization-code flow as this client, so the authority must
                // know a client with this id that may redirect back to the UI.
                options.OAuthClientId("DialogManagerApiSwaggerClient"); 
                options.OAuthClientSecret("Not required"); // Note: It may be null, but to avoid incorrect SPA configuration of the SwaggerUI
                options.OAuthRealm("Swagger");
            });

            return app;
        }

        private static OpenApiInfo CreateInfoForApiVersion(ApiVersionDescription description)
        {
            var info = new OpenApiInfo
            {
                Title = "DialogManagerClient",
                Version = description.ApiVersion.ToString(),
                Description = "Ixdalin DialogManager API provides set of services that allow external systems to interact with a Ixdalin Access Control System DialogManager Api."
            };

            // Deprecated versions keep the same description with a notice appended, so their
            // document is still generated.
            if (description.IsDeprecated)
                info.Description += " This API version has been deprecated.";

            return info;
        }
    }
}
