using Garlelio.Core.ToolkitBase.Data.Payload.Json.TX;
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.DataObjects.Interfaces;
using Garlelio.Entities.Request;
using Mapster;

namespace Garlelio.Managers.Mappers
{
    /// <summary>
    /// Applies the managers' mappings to the registered configuration (the one the mapper uses).
    /// Members with the same name on both sides map by convention; only the pairs whose names
    /// differ are set here.
    /// </summary>
    public class ServiceMapper : IServiceMapper
    {
        public ServiceMapper(TypeAdapterConfig config)
        {
            Register(config);
        }

        public void Register(TypeAdapterConfig config)
        {
            config.NewConfig<UserRegistrationRequestEntity, UserRegistrationRequest>()
                .Map(dest => dest.Country, src => src.CountryCode);

            // The schema names this one in lower case.
            config.NewConfig<ShuntStatusSchema, IDeviceShuntStatusDto>()
                .Map(dest => dest.StatusVolt, src => src.statusVolt);
        }
    }
}
