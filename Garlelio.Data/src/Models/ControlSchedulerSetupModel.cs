/*
 * Reactive view-model state for a weekly control scheduler. It holds a copy of the scheduler setup
 * schema, seven weekday sets of 48 half-hour tiles, 24 hour tiles, device time text and the
 * ChgrPrimary, ChgrAlt, DischgrPrimary and DischgrAlt flags. Every setter goes through
 * ReactiveUI's RaiseAndSetIfChanged, so bound views are notified only when a value actually
 * changes. The constructor must run first to build the Setup instance and the day sets, because
 * Map writes into those existing objects instead of replacing them. Map(IDataCache) feeds the
 * cached setup through Map(schema), which copies fields into Setup and then passes its TimeSlots
 * and the selected scheduler option to each weekday's LoadData.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Interfaces;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Garlelio.Data.Extensions;

namespace Garlelio.Data.Models
{
    /// <summary>
    /// Map refreshes an instance in place: Setup and the seven day sets keep their identity, so a
    /// mapping never swaps the objects that views are bound to.
    /// </summary>
    public class ControlSchedulerSetupModel : ReactiveObject
    {
        #region Private Properties
        private DateTime _statusRxTime;
        private DateTime _setupRxTime;


        private ControlSchedulerSetupSchema _setup;
        private Dictionary<SchedulerOptionTypes, string> _schedulerOptions;
        private ObservableCollection<HourTile> _hours;
        private SchedulerOptionTypes _selectedSchedulerOption;

        private ObservableCollection<string> _schedulerOptionsList;

        private ControlSchedulerTileSetModel Sunday_;
        private ControlSchedulerTileSetModel _monday;

        private ControlSchedulerTileSetModel _tuesday;

        private ControlSchedulerTileSetModel _wednesday;

        private ControlSchedulerTileSetModel _thursday;

        private ControlSchedulerTileSetModel _friday;

        private ControlSchedulerTileSetModel _saturday;

        public const long SECS_PER_MIN = 60;
        public const long SECS_PER_HOUR = SECS_PER_MIN * 60;
        /// <summary>
        /// Worked values: SECS_PER_HOUR = 60 * 60 = 3600 and SECS_PER_DAY = 3600 * 24 = 86400.
        /// Referring to HOURS_PER_DAY before its declaration is legal because const values are
        /// resolved at compile time regardless of order.
        /// </summary>
        public const long SECS_PER_DAY = SECS_PER_HOUR * HOURS_PER_DAY;
        /// <summary>
        /// Also bounds the constructor loop that creates the Hours collection.
        /// </summary>
        public const long HOURS_PER_DAY = 24;
        public const long DAYS_PER_WEEK = 7;

        #endregion Private Properties
        /// <summary>
        /// An empty setup (Map writes into it), the seven weekday tile sets and the 24 hours.
        /// </summary>
        public ControlSchedulerSetupModel()
        {
            // Setup must exist before Map runs, since Map assigns into its fields and would throw
            // a NullReferenceException on a null Setup.
            Setup = new ControlSchedulerSetupSchema();
            Sunday = new ControlSchedulerTileSetModel(DayOfWeek.Sunday);
            Monday = new ControlSchedulerTileSetModel(DayOfWeek.Monday);
            Tuesday = new ControlSchedulerTileSetModel(DayOfWeek.Tuesday);
            Wednesday = new ControlSchedulerTileSetModel(DayOfWeek.Wednesday);
            Thursday = new ControlSchedulerTileSetModel(DayOfWeek.Thursday);
            Friday = new ControlSchedulerTileSetModel(DayOfWeek.Friday);
            Saturday = new ControlSchedulerTileSetModel(DayOfWeek.Saturday);
            Hours = new ObservableCollection<HourTile>();
            // Builds 24 hour tiles with HourIndex 0 to 23; for example, h = 7 gives Name "H07".
            for (var h = 0; h < HOURS_PER_DAY; h++)
                Hours.Add(new HourTile { Name = $"H{h:00}", HourIndex = h });
        }

        #region Public Properties
        public DateTime StatusRxTime
        {
            get => _statusRxTime;
            set => this.RaiseAndSetIfChanged(ref _statusRxTime, value);
        }
        public DateTime SetupRxTime
        {
            get => _setupRxTime;
            set => this.RaiseAndSetIfChanged(ref _setupRxTime, value);
        }


        /// <summary>
        /// A notification is raised only when the reference changes. Map mutates fields of the same
        /// instance, so Map itself raises no Setup change here.
        /// </summary>
        public ControlSchedulerSetupSchema Setup
        {
            get => _setup;
            set => this.RaiseAndSetIfChanged(ref _setup, value);
        }
        public Dictionary<SchedulerOptionTypes, string> SchedulerOptions
        {
            get => _schedulerOptions;
        }
        public ObservableCollection<HourTile> Hours
        {
            get => _hours;
            set => this.RaiseAndSetIfChanged(ref _hours, value);
        }
        /// <summary>
        /// Read by Map and passed to every day's LoadData. Nothing in this class reloads the days
        /// when the value changes, so a new value takes effect only at the next Map.
        /// </summary>
        public SchedulerOptionTypes SelectedSchedulerOption
        {
            get => _selectedSchedulerOption;
            set => this.RaiseAndSetIfChanged(ref _selectedSchedulerOption, value);
        }
        public ObservableCollection<string> SchedulerOptionsList
        {
            get => _schedulerOptionsList;
            set => this.RaiseAndSetIfChanged(ref _schedulerOptionsList, value); 
        }
        
        public ControlSchedulerTileSetModel Sunday
        {
            get => Sunday_;
            set => this.RaiseAndSetIfChanged(ref Sunday_, value);
        }
        public ControlSchedulerTileSetModel Monday
        {
            get => _monday;
            set => this.RaiseAndSetIfChanged(ref _monday, value);
        }
        public ControlSchedulerTileSetModel Tuesday
        {
            get => _tuesday;
            set => this.RaiseAndSetIfChanged(ref _tuesday, value);
        }
        public ControlSchedulerTileSetModel Wednesday
        {
            get => _wednesday;
            set => this.RaiseAndSetIfChanged(ref _wednesday, value);
        }
        public ControlSchedulerTileSetModel Thursday
        {
            get => _thursday;
            set => this.RaiseAndSetIfChanged(ref _thursday, value);
        }
        public ControlSchedulerTileSetModel Friday
        {
            get => _friday;
            set => this.RaiseAndSetIfChanged(ref _friday, value);
        }
        public ControlSchedulerTileSetModel Saturday
        {
            get => _saturday;
            set => this.RaiseAndSetIfChanged(ref _saturday, value);
        }

        private string _rtcTime;
        private string _localPcTime;
        private bool _activeStatus;
        private bool _chgrPrimary;
        private bool _chgrAlt;
        private bool _dischgrPrimary;
        private bool _dischgrAlt;

        /// <summary>
        /// Filled by Map(IDataCache) as preformatted text rather than as a DateTime.
        /// </summary>
        public string RtcTime
        {
            get => _rtcTime;
            set => this.RaiseAndSetIfChanged(ref _rtcTime, value);
        }
        public string LocalPcTime
        {
            get => _localPcTime;
            set => this.RaiseAndSetIfChanged(ref _localPcTime, value);
        }
        public bool ActiveStatus
        {
            get => _activeStatus;
            set => this.RaiseAndSetIfChanged(ref _activeStatus, value);
        }
        public bool ChgrPrimary
        {
            get => _chgrPrimary;
            set => this.RaiseAndSetIfChanged(ref _chgrPrimary, value);
        }
        public bool ChgrAlt
        {
            get => _chgrAlt;
            set => this.RaiseAndSetIfChanged(ref _chgrAlt, value);
        }
        public bool DischgrPrimary
        {
            get => _dischgrPrimary;
            set => this.RaiseAndSetIfChanged(ref _dischgrPrimary, value);
        }
        public bool DischgrAlt
        {
            get => _dischgrAlt;
            set => this.RaiseAndSetIfChanged(ref _dischgrAlt, value);
        }


        #endregion Public Properties
        #region Public Methods
        /// <summary>
        /// A null setup returns early and leaves Setup and all day tiles untouched. Otherwise five
        /// fields are copied onto the existing Setup before any day is loaded, so every LoadData
        /// call sees the new TimeSlots.
        /// </summary>
        public void Map(ControlSchedulerSetupSchema? setup)
        {
            if (setup is null) return;

            Setup.TimeSlots = setup.TimeSlots;
            Setup.SetupVers = setup.SetupVers;
            Setup.CollectRxTime = setup.CollectRxTime;
            Setup.CollectRxTime2 = setup.CollectRxTime2;
            Setup.MasterEnable = setup.MasterEnable;


            // All seven days receive the same TimeSlots and option. This order only fixes the
            // sequence of LoadData calls, and Sunday is loaded last even though the constructor
            // creates it first.
            Monday.LoadData(Setup.TimeSlots, SelectedSchedulerOption);
            Tuesday.LoadData(Setup.TimeSlots, SelectedSchedulerOption);
            Wednesday.LoadData(Setup.TimeSlots, SelectedSchedulerOption);
            Thursday.LoadData(Setup.TimeSlots, SelectedSchedulerOption);
            Friday.LoadData(Setup.TimeSlots, SelectedSchedulerOption);
            Saturday.LoadData(Setup.TimeSlots, SelectedSchedulerOption);
            Sunday.LoadData(Setup.TimeSlots, SelectedSchedulerOption);
        }
        /// <summary>
        /// Setup mapping runs first, and RtcTime is then set from the device time using the "G"
        /// pattern, which is the current culture's short date plus long time. A null
        /// ControlSchedulerSetup leaves the setup unchanged but still updates RtcTime.
        /// </summary>
        public void Map(IDataCache? data)
        {
            Map(data.ControlSchedulerSetup);
            this.RtcTime = $"{data.SystemStatus.DeviceTime:G}";
        }
        #endregion Public Methods
    }
    /// <summary>
    /// One weekday's 48 half-hour tiles, fully built with names, indexes and tooltips in the
    /// constructor. IsEnabled starts false.
    /// </summary>
    public class ControlSchedulerTileSetModel : ReactiveObject
    {
        public ControlSchedulerTileSetModel(DayOfWeek dayOfWeek)
        {
           
            this.WeekDay = dayOfWeek;
            this.ControlSchedulerTiles = new();
            // A fixed midnight anchor used only to turn minute offsets into clock times; its date
            // part never reaches the tooltip text.
            var dt = new DateTime(1900, 1, 1, 0, 0, 0);
            int i = 0;
            // Two tiles are created per hour: the H tile at TileIndex 2j for the first half-hour
            // and the M tile at 2j + 1 for the second. Both carry HourIndex j, so for j = 13 H13
            // gets index 26 and M13 gets index 27.
            for (int j = 0; j < 24; j++)
            {
                // TileIndex and ToolTip both read i before the increment that follows the Add, so
                // each tile's tooltip offset is its own index times 30 minutes.
                this.ControlSchedulerTiles.Add(new()
                {
                    TileName = string.Format("H{0:00}", j),
                    TileIndex = i,
                    UseCustomBackColor = false,
                    HourIndex = j,
                    ToolTip = Get(i * 30)
                });
                i++;
                this.ControlSchedulerTiles.Add(new()
                {
                    TileName = string.Format("M{0:00}", j),
                    TileIndex = i,
                    UseCustomBackColor = false,
                    HourIndex = j,
                    ToolTip = Get(i * 30)
                });
                i++;
            }

            // Formats the half-hour that starts val minutes after midnight. For example, val = 780
            // (tile 26) spans 13:00 to 13:30, which renders as "Tuesday 01:00 PM (01:00 PM - 01:30
            // PM)" under an en-US culture. For the last tile, val = 1410, the end time rolls into
            // the next day and prints as 12:00 AM.
            string Get(int val)
            {
                var ts1 = TimeSpan.FromMinutes(val);
                var ts2 = TimeSpan.FromMinutes(val + 30);
                var t1 =dt.Add(ts1);
                var t2 = dt.Add(ts2);
                // hh is the 12-hour clock and tt is the current culture's AM/PM designator. The
                // start time appears twice, once before the parentheses and once as the start of
                // the range.
                return $"{dayOfWeek} {t1.ToString("hh:mm tt")} ({t1.ToString("hh:mm tt")} - {t2.ToString("hh:mm tt")})";
            }
        }

        private DayOfWeek _weekDay;
        private bool _isEnabled;
        public DayOfWeek WeekDay
        {
            get => _weekDay;
            set => this.RaiseAndSetIfChanged(ref _weekDay, value);
        }
        public bool IsEnabled
        {
            get => _isEnabled;
            set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
        }
        public ObservableCollection<ControlSchedulerTileModel> _controlSchedulerTiles;
        public ObservableCollection<ControlSchedulerTileModel> ControlSchedulerTiles
        {
            get => _controlSchedulerTiles;
            set => this.RaiseAndSetIfChanged(ref _controlSchedulerTiles, value);
        } 
    }
    /// <summary>
    /// One half-hour cell of a day set. TileIndex (0-47 as built by the set) orders the cells,
    /// while HourIndex groups the two cells that share an hour.
    /// </summary>
    public class ControlSchedulerTileModel : ReactiveObject
    {
        private string _tileName = "";
        public string TileName
        {
            get => _tileName;
            set => this.RaiseAndSetIfChanged(ref _tileName, value);
        }
        private bool _useCustomBackColor = false;
        public bool UseCustomBackColor
        {
            get => _useCustomBackColor;
            set => this.RaiseAndSetIfChanged(ref _useCustomBackColor, value);
        }
        private int _tileIndex = 0;
        public int TileIndex
        {
            get => _tileIndex;
            set => this.RaiseAndSetIfChanged(ref _tileIndex, value);
        }
        private string _toolTip = "";
        public string ToolTip
        {
            get => _toolTip;
            set => this.RaiseAndSetIfChanged(ref _toolTip, value);
        }
        private int _hourIndex = 0;
        public int HourIndex
        {
            get => _hourIndex;
            set => this.RaiseAndSetIfChanged(ref _hourIndex, value);
        }
      
    }
    /// <summary>
    /// One of the 24 hour headers built by ControlSchedulerSetupModel. IsEnabled starts false and
    /// this model never sets it.
    /// </summary>
    public class HourTile : ReactiveObject
    {
        private string _name = "";
        public string Name
        {
            get => _name;
            set => this.RaiseAndSetIfChanged(ref _name, value);
        }
        /// <summary>
        /// The hours of the day (0-23)
        /// </summary>
        private int _hourIndex = 0;
        public int HourIndex
        {
            get => _hourIndex;
            set => this.RaiseAndSetIfChanged(ref _hourIndex, value);
        }
        private bool _isEnabled;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => this.RaiseAndSetIfChanged(ref _isEnabled, value);
        }
    }
}
