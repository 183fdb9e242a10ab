// Project-level usings the app's files rely on (the original project declared them as global usings;
// files such as MenuViewViewModel, ToolsPageViewModel and UserPreferencesPageViewModel carry none of their own).
// System.Threading stays out (Using Remove in BrilaRo.csproj): its ITimer clashes with Garlelio.Core.ToolkitBase.Interfaces.ITimer.
global using CommunityToolkit.Mvvm.ComponentModel;
global using CommunityToolkit.Mvvm.Input;
global using Prism;
global using Prism.Ioc;
global using Prism.Navigation;
global using Prism.Services;
global using Garlelio.Common.Constants;
global using Garlelio.Common.Enums;
global using Garlelio.Core.ToolkitBase.Data.Payload.Json.RX;
global using Garlelio.Core.ToolkitBase.Data.Types.Enums;
global using Garlelio.Data.Models;
global using Garlelio.Entities;
global using Garlelio.Localization;
global using Garlelio.Managers.Interfaces;
global using BrilaRo.Base;
global using BrilaRo.Controls;
global using BrilaRo.Models;
global using BrilaRo.Services;
global using BrilaRo.Services.Interfaces;
global using BrilaRo.ViewModels;
// Prism's NavigationMode, not MAUI's (Microsoft.Maui.ApplicationModel, an implicit using) of the same name.
global using NavigationMode = Prism.Navigation.NavigationMode;
