/*
 * Common setup block shape: receive time, refresh switch and version number.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface ISetupSchema
    {
        DateTime CollectRxTime { get; set; }

        bool DisableRefresh { get; set; }

        ushort SetupVers { get; set; }
    }
}
