/*
 * A bindable model backs a voltage guide with twelve cell-voltage thresholds taken from the
 * critical, charge, discharge and cell-group setup sections of a data cache. Map copies the raw
 * values in a sequence that runs by source from the critical low setting to the critical high
 * setting. It then formats each value as per-cell text and as pack text scaled by the number of
 * cells in series. Every property raises a ReactiveUI change notification only when its value
 * changes, so a view bound to it refreshes when Map is called again.
 */
using Garlelio.Core.ToolkitBase.Data.Types.Enums;
using Garlelio.Core.ToolkitBase.Extensions;
using Garlelio.Core.ToolkitBase.Interfaces;
using ReactiveUI;

namespace Garlelio.Data.Models
{
    public class VoltGuideModel : ReactiveObject
    {
        /// <summary>
        /// Raw per-cell voltages, one field per threshold, in the same order as Map fills them.
        /// </summary>
        private decimal _cv1;
        private decimal _cv2;
        private decimal _cv3;
        private decimal _cv4;
        private decimal _cv5;
        private decimal _cv6;
        private decimal _cv7;
        private decimal _cv8;
        private decimal _cv9;
        private decimal _cv10;
        private decimal _cv11;
        private decimal _cv12;
        /// <summary>
        /// Per-cell display strings, each formatted from the matching Cv value.
        /// </summary>
        private string _cvText1;
        private string _cvText2;
        private string _cvText3;
        private string _cvText4;
        private string _cvText5;
        private string _cvText6;
        private string _cvText7;
        private string _cvText8;
        private string _cvText9;
        private string _cvText10;
        private string _cvText11;
        private string _cvText12;
        /// <summary>
        /// Pack-level display strings: the matching Cv value multiplied by the nominal number of
        /// cells in series.
        /// </summary>
        private string _cvTextP1;
        private string _cvTextP2;
        private string _cvTextP3;
        private string _cvTextP4;
        private string _cvTextP5;
        private string _cvTextP6;
        private string _cvTextP7;
        private string _cvTextP8;
        private string _cvTextP9;
        private string _cvTextP10;
        private string _cvTextP11;
        private string _cvTextP12;

        /// <summary>
        /// Each Cv property notifies listeners only when the stored decimal differs, so calling Map
        /// twice with the same data raises no notifications.
        /// </summary>
        public decimal Cv1
        {
            get { return _cv1; }
            set { this.RaiseAndSetIfChanged(ref _cv1, value); }
        }

        public decimal Cv2
        {
            get { return _cv2; }
            set { this.RaiseAndSetIfChanged(ref _cv2, value); }
        }

        public decimal Cv3
        {
            get { return _cv3; }
            set { this.RaiseAndSetIfChanged(ref _cv3, value); }
        }

        public decimal Cv4
        {
            get { return _cv4; }
            set { this.RaiseAndSetIfChanged(ref _cv4, value); }
        }

        public decimal Cv5
        {
            get { return _cv5; }
            set { this.RaiseAndSetIfChanged(ref _cv5, value); }
        }

        public decimal Cv6
        {
            get { return _cv6; }
            set { this.RaiseAndSetIfChanged(ref _cv6, value); }
        }

        public decimal Cv7
        {
            get { return _cv7; }
            set { this.RaiseAndSetIfChanged(ref _cv7, value); }
        }

        public decimal Cv8
        {
            get { return _cv8; }
            set { this.RaiseAndSetIfChanged(ref _cv8, value); }
        }

        public decimal Cv9
        {
            get { return _cv9; }
            set { this.RaiseAndSetIfChanged(ref _cv9, value); }
        }

        public decimal Cv10
        {
            get { return _cv10; }
            set { this.RaiseAndSetIfChanged(ref _cv10, value); }
        }

        public decimal Cv11
        {
            get { return _cv11; }
            set { this.RaiseAndSetIfChanged(ref _cv11, value); }
        }

        public decimal Cv12
        {
            get { return _cv12; }
            set { this.RaiseAndSetIfChanged(ref _cv12, value); }
        }

        /// <summary>
        /// The text properties are plain strings set by Map. They are not recalculated when a Cv
        /// property is changed directly.
        /// </summary>
        public string CvText1
        {
            get { return _cvText1; }
            set { this.RaiseAndSetIfChanged(ref _cvText1, value); }
        }

        public string CvText2
        {
            get { return _cvText2; }
            set { this.RaiseAndSetIfChanged(ref _cvText2, value); }
        }

        public string CvText3
        {
            get { return _cvText3; }
            set { this.RaiseAndSetIfChanged(ref _cvText3, value); }
        }

        public string CvText4
        {
            get { return _cvText4; }
            set { this.RaiseAndSetIfChanged(ref _cvText4, value); }
        }

        public string CvText5
        {
            get { return _cvText5; }
            set { this.RaiseAndSetIfChanged(ref _cvText5, value); }
        }

        public string CvText6
        {
            get { return _cvText6; }
            set { this.RaiseAndSetIfChanged(ref _cvText6, value); }
        }

        public string CvText7
        {
            get { return _cvText7; }
            set { this.RaiseAndSetIfChanged(ref _cvText7, value); }
        }

        public string CvText8
        {
            get { return _cvText8; }
            set { this.RaiseAndSetIfChanged(ref _cvText8, value); }
        }

        public string CvText9
        {
            get { return _cvText9; }
            set { this.RaiseAndSetIfChanged(ref _cvText9, value); }
        }

        public string CvText10
        {
            get { return _cvText10; }
            set { this.RaiseAndSetIfChanged(ref _cvText10, value); }
        }

        public string CvText11
        {
            get { return _cvText11; }
            set { this.RaiseAndSetIfChanged(ref _cvText11, value); }
        }

        public string CvText12
        {
            get { return _cvText12; }
            set { this.RaiseAndSetIfChanged(ref _cvText12, value); }
        }

        /// <summary>
        /// The P strings are derived from the cell count that is current when Map runs. Later
        /// changes to the count appear only after Map is called again.
        /// </summary>
        public string CvTextP1
        {
            get { return _cvTextP1; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP1, value); }
        }

        public string CvTextP2
        {
            get { return _cvTextP2; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP2, value); }
        }

        public string CvTextP3
        {
            get { return _cvTextP3; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP3, value); }
        }

        public string CvTextP4
        {
            get { return _cvTextP4; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP4, value); }
        }

        public string CvTextP5
        {
            get { return _cvTextP5; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP5, value); }
        }

        public string CvTextP6
        {
            get { return _cvTextP6; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP6, value); }
        }

        public string CvTextP7
        {
            get { return _cvTextP7; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP7, value); }
        }

        public string CvTextP8
        {
            get { return _cvTextP8; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP8, value); }
        }

        public string CvTextP9
        {
            get { return _cvTextP9; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP9, value); }
        }

        public string CvTextP10
        {
            get { return _cvTextP10; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP10, value); }
        }

        public string CvTextP11
        {
            get { return _cvTextP11; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP11, value); }
        }

        public string CvTextP12
        {
            get { return _cvTextP12; }
            set { this.RaiseAndSetIfChanged(ref _cvTextP12, value); }
        }


        /// <summary>
        /// Copies thresholds from the cache, formats them, then scales them for the pack. Every
        /// section of data is dereferenced directly, so data and its four setup sections must be
        /// non-null or a NullReferenceException is thrown.
        /// </summary>
        public void Map(IDataCache data)
        {
            // The critical section supplies both ends of the sequence, its low limit here and its
            // high limit in Cv12.
            Cv1 = data.ControlCriticalSetup.CellVoltLo;
            Cv2 = data.CellGroupSetup.LoCellVolt;

            Cv3 = data.ControlDischargeSetup.CellVoltLo;
            Cv4 = data.ControlDischargeSetup.CellVoltResume;
            Cv5 = data.ControlChargeSetup.CellVoltLimPower;
            Cv6 = data.ControlDischargeSetup.CellVoltLimPower;
            Cv7 = data.CellGroupSetup.NomCellVolt;
            Cv8 = data.ControlChargeSetup.CellVoltResume;
            Cv9 = data.CellGroupSetup.BypassVoltLevel;
            Cv10 = data.ControlChargeSetup.CellVoltHi;
            Cv11 = data.CellGroupSetup.HiCellVolt;
            Cv12 = data.ControlCriticalSetup.CellVoltHi;

            // The text is built from the properties just assigned, so the values are already set
            // before formatting. F2 gives two decimals in the current culture, e.g. 3.2 shows as
            // "3.20".
            CvText1 = $"{Cv1:F2}";
            CvText2 = $"{Cv2:F2}";
            CvText3 = $"{Cv3:F2}";
            CvText4 = $"{Cv4:F2}";
            CvText5 = $"{Cv5:F2}";
            CvText6 = $"{Cv6:F2}";
            CvText7 = $"{Cv7:F2}";
            CvText8 = $"{Cv8:F2}";
            CvText9 = $"{Cv9:F2}";
            CvText10 = $"{Cv10:F2}";
            CvText11 = $"{Cv11:F2}";
            CvText12 = $"{Cv12:F2}";

            // The count comes from the same cell-group section that supplied Cv2, Cv7, Cv9 and
            // Cv11.
            ushort count = data.CellGroupSetup.NomCellsInSeries;

            // The decimal result is rounded only for display, e.g. Cv1 = 2.80 with count 16 gives
            // "44.80". A count of 0 makes every pack string "0.00".
            CvTextP1 = $"{Cv1 * count:F2}";
            CvTextP3 = $"{Cv3 * count:F2}";
            CvTextP4 = $"{Cv4 * count:F2}";
            CvTextP5 = $"{Cv5 * count:F2}";
            CvTextP6 = $"{Cv6 * count:F2}";
            CvTextP7 = $"{Cv7 * count:F2}";
            CvTextP8 = $"{Cv8 * count:F2}";
            CvTextP9 = $"{Cv9 * count:F2}";
            CvTextP10 = $"{Cv10 * count:F2}";
            CvTextP12 = $"{Cv12 * count:F2}";
        }
    }
}
