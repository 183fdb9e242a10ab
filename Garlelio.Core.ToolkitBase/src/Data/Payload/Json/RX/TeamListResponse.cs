/*
 * Team list reply, carrying a nullable list of Team entries alongside Status and Message.
 */
using System.Collections.Generic;

namespace Garlelio.Core.ToolkitBase.Data.Payload.Json.RX
{
    public class TeamListResponse : ResponseBase
    {
        public List<Team>? Teams { get; set; }
    }
}
