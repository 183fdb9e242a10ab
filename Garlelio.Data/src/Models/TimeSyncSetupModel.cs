/*
 * A ReactiveUI model for the time-sync screen holds the time-sync schema, the list of time zones
 * and the selected zone, plus two display strings for the received time and the local PC time.
 * Each setter raises a change notification only when the value really differs. Choosing a non-null
 * zone also copies its AreaID and LocationID into Setup, so Setup must already be assigned by
 * then.
 */
using Garlelio.Core.ToolkitBase.Data.Agent;
using Garlelio.Core.ToolkitBase.Data.Schema;
using ReactiveUI;
namespace Garlelio.Data.Models
{
    public class TimeSyncSetupModel : ReactiveObject
    {
        private TimeSyncSetupSchema _setup;

        private System.Collections.Generic.List<TimeZoneLocationGenericItem> _timeZoneItems;

        private TimeZoneLocationGenericItem _selectedTimeZone;

        private string _rxTime;

        private string _localPcTime;

        public TimeSyncSetupSchema Setup
        {
            get
            {
                return _setup;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _setup, value, "Setup");
            }
        }


        public System.Collections.Generic.List<TimeZoneLocationGenericItem> TimeZoneItems
        {
            get
            {
                return _timeZoneItems;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _timeZoneItems, value, "TimeZoneItems");
            }
        }

        public TimeZoneLocationGenericItem SelectedTimeZone
        {
            get
            {
                return _selectedTimeZone;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _selectedTimeZone, value, "SelectedTimeZone");
                // This copy runs after RaiseAndSetIfChanged even when the same zone is picked
                // again. A null selection leaves Setup's area and location untouched. If Setup is
                // null here, the assignment throws NullReferenceException.
                if (value != null)
                {
                    Setup.AreaID = value.AreaID;
                    Setup.LocationID = value.LocationID;
                }
            }
        }

        public string RxTime
        {
            get { return _rxTime; }
            set { this.RaiseAndSetIfChanged(ref _rxTime, value); }
        }

        public string LocalPcTime
        {
            get { return _localPcTime; }
            set { this.RaiseAndSetIfChanged(ref _localPcTime, value); }
        }
    }
}
