using System.Collections.Generic;

namespace Ixdalin.DialogManager.Api.Models.OssSo
{
    /// <summary>
    /// Credential holder authorizations with the infos of the authorizations that they grant.
    /// </summary>
    public class CredentialHolderAuthorizationWithInfos
    {
        public List<CredentialHolderAuthorization> CredentialHolderAuthorizations { get; set; }

        public List<AuthorizationInfo> AuthorizationInfos { get; set; }
    }
}
