/*
 * IAsyncTxSetup closed over SystemSetupSchema under its own name, with no members added.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;

namespace Garlelio.Core.Communication.Broker.AsyncTx.Interface
{
    public interface ISystemSetupTx : IAsyncTxSetup<SystemSetupSchema>
    {
    }
}
