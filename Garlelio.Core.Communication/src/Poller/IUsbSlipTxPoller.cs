/*
 * Marker interface for a USB poller, adding no members to ITxPoller.
 */
using Garlelio.Core.ToolkitBase.Interfaces;

namespace Garlelio.Core.Communication.Poller
{
    public interface IUsbSlipTxPoller : ITxPoller
    {
    }
}
