// Stand-in for the maker's library Ixdalin.Ace.Hosting: a schema filter of the API description.
using Microsoft.AspNetCore.Mvc;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Ixdalin.Ace.Hosting.Swagger
{
    /// <summary>
    /// Describes the error responses (ProblemDetails, ValidationProblemDetails) as they come: any member may be missing, and more may come.
    /// </summary>
    public class AutoRestSchemaFilter : ISchemaFilter
    {
        public void Apply(OpenApiSchema schema, SchemaFilterContext context)
        {
            if (!typeof(ProblemDetails).IsAssignableFrom(context.Type))
            {
                return;
            }

            schema.AdditionalPropertiesAllowed = true;
            foreach (var property in schema.Properties.Values)
            {
                property.Nullable = true;
            }
        }
    }
}
