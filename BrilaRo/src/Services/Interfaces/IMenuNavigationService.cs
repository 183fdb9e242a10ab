/*
 * Declares logout and menu-item navigation; ViewModelBase wires Logout and SelectMenuItem into
 * menu commands.
 */
using System.Threading.Tasks;
using Garlelio.Common.Enums;

namespace BrilaRo.Services.Interfaces;

public interface IMenuNavigationService
{
    void Logout();
    void LogoutUser();

    /// <summary>
    /// Menu item selector
    /// </summary>
    Task SelectMenuItem(MenuSubItemType subItem);
}
