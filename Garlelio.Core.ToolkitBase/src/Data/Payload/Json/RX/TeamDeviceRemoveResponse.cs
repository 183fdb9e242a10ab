/*
 * Adds no fields; the type alone identifies a team device removal reply.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class TeamDeviceRemoveResponse : ResponseBase
    {
    }
}
