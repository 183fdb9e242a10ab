/*
 * Adds no fields; the type identifies a team removal reply.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class TeamRemoveResponse : ResponseBase
    {
    }
}
