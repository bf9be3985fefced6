// Stand-in for the maker's library Ixdalin.MessageBroker.Integration: turns what fails on a controller's bus request into an HTTP error answer.
using System;
using MassTransit;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Ixdalin.MessageBroker.Integration.Attributes
{
    /// <summary>
    /// Answers a request time-out with 504, a refused argument with 400 and any other failure, a fault or an error response of the bus, with 500, each carrying its message.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class MessageBrokerExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(ExceptionContext context)
        {
            var status = context.Exception switch
            {
                RequestTimeoutException => StatusCodes.Status504GatewayTimeout,
                ArgumentException => StatusCodes.Status400BadRequest,
                _ => StatusCodes.Status500InternalServerError
            };
            context.Result = new ObjectResult(new ProblemDetails { Status = status, Detail = context.Exception.Message }) { StatusCode = status };
            context.ExceptionHandled = true;
        }
    }
}
