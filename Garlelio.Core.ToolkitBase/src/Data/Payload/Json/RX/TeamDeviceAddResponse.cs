/*
 * Adds no fields; the type alone identifies a team device add reply.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class TeamDeviceAddResponse : ResponseBase
    {
    }
}
