// Stand-in for the maker's library Ixdalin.Ace.Hosting: an operation filter of the API description.
using System.Linq;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Ixdalin.Ace.Hosting.Swagger
{
    /// <summary>
    /// Gives each parameter, the API version among them, the description, default value and requirement that the API explorer knows.
    /// </summary>
    public class SwaggerDefaultValues : IOperationFilter
    {
        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            foreach (var parameter in operation.Parameters)
            {
                var description = context.ApiDescription.ParameterDescriptions.FirstOrDefault(p => p.Name == parameter.Name);
                if (description == null)
                {
                    continue;
                }

                parameter.Description ??= description.ModelMetadata?.Description;
                if (parameter.Schema.Default == null && description.DefaultValue != null)
                {
                    parameter.Schema.Default = new OpenApiString(description.DefaultValue.ToString());
                }

                parameter.Required |= description.IsRequired;
            }
        }
    }
}
