using AutoMapper;
using Ixdalin.DialogManager.Api.Models.OssSo;
using Payloads = Ixdalin.MessageBroker.Contracts.Payloads;

namespace Ixdalin.DialogManager.Api.Infrastructure
{
    /// <summary>
    /// Maps the OssSo models to and from the payloads of the bus.
    /// </summary>
    public class OssSoMappingProfile : Profile
    {
        public OssSoMappingProfile()
        {
            CreateMap<CredentialHolderAuthorization, Payloads.CredentialHolderAuthorization>().ReverseMap();
            CreateMap<Payloads.AuthorizationInfo, AuthorizationInfo>();
            CreateMap<Payloads.DoorsAndDoorGroupsForAuthorizationsInfo, DoorsAndDoorGroupsForAuthorizationsInfo>();
            CreateMap<Payloads.SiteInfo, SiteInfo>();
        }
    }
}
