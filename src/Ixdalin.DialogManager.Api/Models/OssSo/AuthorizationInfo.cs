using System;

namespace Ixdalin.DialogManager.Api.Models.OssSo
{
    /// <summary>
    /// The name of an authorization.
    /// </summary>
    public class AuthorizationInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
