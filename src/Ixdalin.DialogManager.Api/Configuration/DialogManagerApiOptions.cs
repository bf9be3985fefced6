/*
 * Declares an options type for this API that adds no members to ApiOptions.
 */
using System.Diagnostics.CodeAnalysis;
using Ixdalin.Ace.Hosting.Configuration;

namespace Ixdalin.DialogManager.Api.Configuration
{
    [ExcludeFromCodeCoverage]
    public class DialogManagerApiOptions : ApiOptions
    {
    }
}
