/*
 * Shows the signed-in user's teams as a list sorted by team name and filtered by a search text. On
 * arrival it fills a private list from the team manager's cache. When the "LoadedTeams" parameter
 * is true, it also requests up to 1000 teams; that reply arrives through TeamListMessageReceived
 * and replaces the list. Teams is never stored: each read rebuilds it from _teams, the sort
 * direction and SearchQuery. So sort, search and the reply handler raise a change notification for
 * it instead of editing it. Selecting a team makes it current and opens its device list, and
 * logout asks for confirmation first.
 */
using Garlelio.Common.Constants;
using Garlelio.Entities;
using Garlelio.Entities.Request;
using Garlelio.Entities.Response;
using Garlelio.Managers.Interfaces;
using BrilaRo.Base;
using BrilaRo.Presenters;
using BrilaRo.Extensions;
using BrilaRo.Models;
using BrilaRo.Services;
using BrilaRo.Services.Interfaces;
using Garlelio.Localization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garlelio.Common.Extensions;

namespace BrilaRo.ViewModels
{
    public partial class TeamListPageViewModel : ViewModelBase
    {
        private readonly ITeamManager _teamManager;
        private readonly IAppDialogService _appDialogService;

        [ObservableProperty]
        private string _searchQuery;

        /// <summary>
        /// Flipped by Sort; true orders team names ascending, false descending.
        /// </summary>
        private bool _ascending = true;

        [ObservableProperty]
        private UserContextEntity _user;

        /// <summary>
        /// The unsorted, unfiltered source for Teams. It is replaced as a whole by OnNavigatedTo
        /// and by the reply handler, never edited in place.
        /// </summary>
        private List<TeamListItemModel> _teams = new List<TeamListItemModel>();

        public TeamListPageViewModel(BaseServices baseServices, ITeamManager teamManager, IAppDialogService appDialogService) : base(baseServices)
        {
            _teamManager = teamManager;
            _appDialogService = appDialogService;
            _teamManager.TeamListMessageReceived += OnTeamListMessageReceived;
            
            SupportLink = SupportLinks.TeamList;
        }

        /// <summary>
        /// Computed on every read, so a binding gets a freshly sorted and filtered list after each
        /// OnPropertyChanged(nameof(Teams)).
        /// </summary>
        public List<TeamListItemModel> Teams => GetTeams();

        protected override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            PageTitle = AppResources.Title_TeamList;
        }

        protected override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // When SelectedConnectionChanged returns true, the method returns before loading teams
            // or clearing the current team and device.
            if (SelectedConnectionChanged(parameters))
            {
                return;
            }

            // The cached teams are shown before any server request below is made.
            List<TeamEntity> teams = await _teamManager.GetCachedTeamsAsync(AppContextManager.LoggedInUserId);
            _teams = teams.Select(e => new TeamListItemModel(e)).ToList();
            
            OnPropertyChanged(nameof(Teams));

            User = AppContextManager.CurrentUser; 
            // The request runs only when LoadedTeams is present and true; otherwise the cached
            // list stays. Its result is applied by OnTeamListMessageReceived, not here.
            if (parameters.TryGetValue("LoadedTeams", out bool b) && b)
            {
                await _teamManager.GetTeamsAsync(new TeamListRequestEntity()
                {
                    UserId = AppContextManager.LoggedInUserId,
                    MaxItems = 1000,
                    Search = "",
                    SortBy = "nameA"
                });
            }

            // Returning to this page means no team is selected any more, nor a device of it, so the
            // device's ping stops with the team it needs (as the menu's team list does).
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                AppContextManager.SetCurrentDevice(null);
                AppContextManager.SetCurrentTeam(null);
            }
        }

        [RelayCommand]
        void Sort()
        {
            InvokeOnMainThread(() =>
            {
                // Runs on the main thread because the change notification that follows makes bound
                // views re-read Teams.
                _ascending = !_ascending;
                OnPropertyChanged(nameof(Teams));
            });
        }

        [RelayCommand]
        void NavigateBack()
        {
            TapConnectionModeCommand.Execute(null);
        }

        protected override async void OnNavigatedFrom(INavigationParameters parameters)
        {
            await _teamManager.UnsubscribeHubTopicsAsync();
        }

        [RelayCommand]
        void Search()
        {
            OnPropertyChanged(nameof(Teams));
        }

        [RelayCommand]
        async Task SelectTeam(TeamListItemModel model)
        {
            // The team is made current before navigating, and SetCurrentPage records the same path
            // that NavigateAsync uses. A later Back navigation to this page clears the team again
            // in OnNavigatedTo.
            AppContextManager.SetCurrentTeam(model.Entity);

            NavigationParameters navigationParameters = new NavigationParameters()
            {
                { "LoadedDevices", true }
            };

            AppContextManager.SetCurrentPage("../TeamListPage/TeamDeviceListPage");

            await NavigationService.NavigateAsync("../TeamListPage/TeamDeviceListPage", navigationParameters);
        }

        [RelayCommand]
        async Task Logout()
        {
            // Only when the callback receives true is the user logged out and sent to the welcome
            // view; false leaves the page unchanged.
            await _appDialogService.DisplayAlertAsync(PageDialogService, AppResources.Title_Logout, AppResources.Lbl_LogoutMessage,
                AppResources.Btn_Yes, AppResources.Btn_No, async isOk =>
                {
                    if (isOk)
                    {
                        AppContextManager.LogoutUser();
                        await NavigationService.NavigateAsync($"../{ViewNames.Welcome}");
                    }
                });
        }

        private void OnTeamListMessageReceived(object sender, TeamListResponseEntity e)
        {
            // Failed replies are ignored and the current list stays. A successful reply with null
            // Teams clears the list to empty.
            if (e.IsSuccess)
            {
                _teams = e.Teams != null ? e.Teams.Select(a => new TeamListItemModel(a)).ToList() : new List<TeamListItemModel>();
                OnPropertyChanged(nameof(Teams));
            }
        }

        private List<TeamListItemModel> GetTeams()
        {
            // Sorting happens before filtering, and both directions order by TeamName alone.
            IOrderedEnumerable<TeamListItemModel> sorted = _ascending ? _teams.OrderBy(x => x.TeamName) : _teams.OrderByDescending(x => x.TeamName);
            // A null or empty query returns every team in sorted order.
            if (string.IsNullOrEmpty(SearchQuery))
            {
                return sorted.ToList();
            }

            // A team matches when the query appears, ignoring case, in TeamName, Access or Desc,
            // and null Access or Desc values are skipped. For example, the query "ops" matches a
            // team whose Desc is "Ops crew".
            return sorted.Where(x => x.TeamName.Contains(SearchQuery, StringComparison.OrdinalIgnoreCase) ||
                                     (x.Access != null && x.Access.Contains(SearchQuery, StringComparison.OrdinalIgnoreCase)) || 
                                     (x.Desc != null && x.Desc.Contains(SearchQuery, StringComparison.OrdinalIgnoreCase))).ToList();
        }
    }
}
