/*
 * Status and optional Message shared by every response type that derives from this class.
 */
namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class ResponseBase
    {
        public int Status { get; set; }
        public string? Message { get; set; }
    }
}
