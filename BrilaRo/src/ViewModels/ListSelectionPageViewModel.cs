/*
 * Shows strings passed under "ListSelection", filters them by a search query and returns the
 * chosen string to the previous page. Items are added in batches of 30 with a 200 ms pause between
 * batches so the list fills gradually. Each new load cancels the one before it, and Close and
 * Select cancel the load in progress.
 */
using BrilaRo.Base;
using BrilaRo.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData;
using Prism.Navigation;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace BrilaRo.ViewModels
{
    public partial class ListSelectionPageViewModel : ViewModelBase
    {
        [ObservableProperty]
        private string _searchQuery;

        [ObservableProperty]
        private ObservableCollection<string> _listSelection;
        /// <summary>
        /// The unfiltered list, kept so every search filters the full set.
        /// </summary>
        private List<string> _originalSelection;
        /// <summary>
        /// The token source of the current load; Close and Select cancel it to stop batches still
        /// pending.
        /// </summary>
        private CancellationTokenSource cancelLoading = new CancellationTokenSource();

        public ListSelectionPageViewModel(BaseServices baseServices) : base(baseServices)
        {
        }

        [RelayCommand]
        public async Task Close()
        {
            cancelLoading.Cancel();
            await NavigationService.GoBackAsync();
        }

        [RelayCommand]
        public async void Select(string selected)
        {
            cancelLoading.Cancel();
            NavigationParameters np = new()
            {
            { "SelectedFromList", selected }
            };

            // The pick is returned under "SelectedFromList" to the page that opened this one.
            await NavigationService.GoBackAsync(np);
        }

        [RelayCommand]
        public async Task Search()
        {
            try
            {
                // A lower-cased substring match; an empty query matches every item. If nothing was
                // received, the full list variable is used.
                var selections = _originalSelection?.Where(x => x.ToLower().Contains(SearchQuery?.ToLower()))?.ToList();
                await LazyLoad(selections ?? _originalSelection);
            }
            catch
            {
            }
        }

        protected async override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.TryGetValue<string[]>("ListSelection", out string[] array))
            {
                _originalSelection = array.ToList();
                // A copy is passed, so the stored list stays unchanged.
                await LazyLoad(_originalSelection.ToList());
            }
            base.OnNavigatedTo(parameters);
        }

        private async Task LazyLoad(List<string> selections)
        {
            var total = selections.Count;

            int div = 30;
            // Batch count is total divided by 30, rounded up. For example, 65 items gives 2 + 1 =
            // 3 batches.
            int jump = (total / div) + (total % div > 0 ? 1 : 0);

            // A new collection drops the results of any earlier load, whose batches are cancelled.
            cancelLoading.Cancel();
            cancelLoading = new CancellationTokenSource();
            ListSelection = new();
            CancellationToken token = cancelLoading.Token;

            for (int i = 0; i < jump; i++)
            {
                // Checked at the start of each batch, after the previous pause, so a cancelled
                // load adds nothing more.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Counts items not yet shown. In the third batch of 65 that is 65 − 60 = 5, so
                // GetRange takes 5 items from index 60.
                int remaining = selections.Count - ListSelection.Count;

                ListSelection.AddRange(selections
                    .ToList()
                    .GetRange(i * div, remaining > div ? div : remaining));

                await Task.Delay(200);
            }
        }
    }
}
