// Stand-in for the maker's library Ixdalin.Ace.Hosting: a schema filter of the API description.
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Ixdalin.Ace.Hosting.Swagger
{
    /// <summary>
    /// Copies the properties of a model's AllOf parts into the model itself, so that they show in the response content.
    /// </summary>
    public class AutoRestReverseAllOfPropertiesFilter : ISchemaFilter
    {
        public void Apply(OpenApiSchema schema, SchemaFilterContext context)
        {
            foreach (var part in schema.AllOf)
            {
                var source = part.Reference != null && context.SchemaRepository.Schemas.TryGetValue(part.Reference.Id, out var referenced) ? referenced : part;
                foreach (var property in source.Properties)
                {
                    if (!schema.Properties.ContainsKey(property.Key))
                    {
                        schema.Properties.Add(property);
                    }
                }
            }
        }
    }
}
