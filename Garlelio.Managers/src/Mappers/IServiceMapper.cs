using Mapster;

namespace Garlelio.Managers.Mappers
{
    /// <summary>
    /// The managers' Mapster configuration: hub JSON to entities, entities to hub requests and
    /// entities to and from the stored objects.
    /// </summary>
    public interface IServiceMapper : IRegister
    {
    }
}
