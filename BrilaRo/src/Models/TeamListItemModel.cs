/*
 * Wraps a TeamEntity as an observable, selectable team row. The constructor copies the entity's
 * names, access, description, min/max values and notification count once.
 */
using Garlelio.Data.Models;
using Garlelio.Entities;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.Models
{
    public partial class TeamListItemModel : ObservableObject
    {
        [ObservableProperty]
        private string _teamName;

        [ObservableProperty]
        private int _teamId;

        [ObservableProperty]
        private string _access;

        [ObservableProperty]
        private string _desc;

        [ObservableProperty]
        private DisplayValueModel<decimal> _minSoC = new ("F1", "%");

        [ObservableProperty]
        private DisplayValueModel<decimal> _maxSoC = new ("F1", "%");

        /// <summary>
        /// Setting AlertCtr also raises a change for IsBadgeVisible, so bound badge visibility
        /// follows the count.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsBadgeVisible))]
        private int _alertCtr;

        [ObservableProperty]
        private bool _isSelected;

        public bool IsBadgeVisible => AlertCtr > 0;
        public TeamEntity Entity { get; init; }

        public TeamListItemModel(TeamEntity entity)
        {
            Entity = entity;
            TeamName = entity.TeamName;
            TeamId = entity.TeamId;
            Access = entity.Access;
            Desc = entity.Desc;
            // A null Min or Max falls back to zero, so a missing bound shows as 0.
            MinSoC.Value = entity.Min?.Value ?? decimal.Zero;
            MaxSoC.Value = entity.Max?.Value ?? decimal.Zero;
            // Null Notifications gives 0, which hides the badge. Two notifications give 2 and show
            // it.
            AlertCtr = entity.Notifications?.Count ?? 0;
        }

        /// <summary>
        /// Leaves Entity and the string properties null. The MinSoC and MaxSoC holders still come
        /// from the field initializers.
        /// </summary>
        public TeamListItemModel()
        {
        }
    }
}
