using Garlelio.Managers.Interfaces;

namespace Garlelio.Managers
{
    /// <summary>
    /// Base of the managers that map hub replies and send requests under the session id.
    /// </summary>
    public abstract class ManagerBase
    {
        protected IManagerToolkit ManagerToolkit { get; }

        protected ManagerBase(IManagerToolkit managerToolkit)
        {
            ManagerToolkit = managerToolkit;
        }
    }
}
