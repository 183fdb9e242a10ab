/*
 * Each underscored field becomes a generated observable property named without the underscore.
 * Setting SerialNumber, IPAddress or Code also raises a change for its display string, so labels
 * bound to that string refresh.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Garlelio.Localization;

namespace BrilaRo.Models
{
    /// <summary>
    /// A device found by Wi-Fi discovery, as listed on the Wi-Fi device selection page.
    /// </summary>
    public partial class WifiDeviceListItemModel : ObservableObject
    {
        [ObservableProperty]
        private int _systemId;

        [ObservableProperty]
        private string _name;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(SerialNumberDisplay))]
        private int _serialNumber;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IPAddressDisplay))]
        private string _iPAddress;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CodeDisplay))]
        private string _code;

        [ObservableProperty]
        private bool _isActive;

        /// <summary>
        /// When discovery listed the device.
        /// </summary>
        public DateTime LastActive { get; } = DateTime.Now;

        /// <summary>
        /// The label text is read from the localized resources each time this property is read.
        /// </summary>
        public string CodeDisplay => $"{AppResources.Lbl_SystemCode}: {Code}";

        public string IPAddressDisplay => IPAddress;

        public string SerialNumberDisplay => $"{AppResources.Lbl_SerialNumber}: {SerialNumber}";

        /// <summary>
        /// Formatted with the current culture's short date and short time pattern, and it never
        /// changes, since LastActive is set once at construction.
        /// </summary>
        public string LastActiveDisplay => LastActive.ToString("g");
    }
}
