/*
 * Declares a public class in the agent namespace that has no fields, methods or properties.
 */
using Garlelio.Core.ToolkitBase.Data.Types;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.ToolkitBase.Data.Agent {
    public class CellMonBypassTesterAgent {
    }
}
