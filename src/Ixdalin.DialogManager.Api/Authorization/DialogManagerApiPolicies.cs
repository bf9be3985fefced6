using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.DialogManager.Api.Authorization
{
    /// <summary>
    /// Each policy name equals its member name through nameof, so renaming a member changes the
    /// policy string.
    /// </summary>
    internal static class DialogManagerApiPolicies
    {
        /// <summary>
        /// Permission to use the event viewer to list and filter events.
        /// </summary>
        public const string CanUseEventViewer = nameof(CanUseEventViewer);

        /// <summary>
        /// Permission to use the rps api config editor.
        /// </summary>
        public const string CanUseRpsApiConfigEditor = nameof(CanUseRpsApiConfigEditor);
    }
}
