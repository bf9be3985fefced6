using System;

namespace Ixdalin.DialogManager.Api.Models.OssSo
{
    /// <summary>
    /// An authorization granted to a credential holder.
    /// </summary>
    public class CredentialHolderAuthorization
    {
        public Guid Id { get; set; }

        public string CredentialHolderId { get; set; }

        public Guid AuthorizationId { get; set; }

        public DateTimeOffset? ValidFrom { get; set; }

        public DateTimeOffset? ValidUntil { get; set; }
    }
}
