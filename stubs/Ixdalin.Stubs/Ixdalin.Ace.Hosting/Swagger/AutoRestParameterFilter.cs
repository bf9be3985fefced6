// Stand-in for the maker's library Ixdalin.Ace.Hosting: a parameter filter of the API description.
using System.Collections.Generic;
using System.Linq;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace Ixdalin.Ace.Hosting.Swagger
{
    /// <summary>
    /// Gives an array parameter without an element schema the schema of its elements.
    /// </summary>
    public class AutoRestParameterFilter : IParameterFilter
    {
        public void Apply(OpenApiParameter parameter, ParameterFilterContext context)
        {
            var type = context.ApiParameterDescription.Type;
            if (parameter.Schema?.Type != "array" || parameter.Schema.Items != null || type == null)
            {
                return;
            }

            var elementType = type.IsArray
                ? type.GetElementType()
                : type.GetInterfaces().Append(type).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
            if (elementType != null)
            {
                parameter.Schema.Items = context.SchemaGenerator.GenerateSchema(elementType, context.SchemaRepository);
            }
        }
    }
}
