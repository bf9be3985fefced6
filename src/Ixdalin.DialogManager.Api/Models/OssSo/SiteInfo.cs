using System;

namespace Ixdalin.DialogManager.Api.Models.OssSo
{
    /// <summary>
    /// A site of the access management system.
    /// </summary>
    public class SiteInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
