/*
 * Wraps a DeviceEntity as an observable device row. The constructor copies the entity's values
 * into change-notifying properties once, so the view can bind to them. Nothing here reads the
 * entity again after construction.
 */
using Garlelio.Data.Models;
using Garlelio.Entities;
using Garlelio.Localization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BrilaRo.Models
{

    public partial class DeviceListItemModel : ObservableObject
    {
        /// <summary>
        /// The source entity is kept so code in the same assembly can reach fields the row does not
        /// copy.
        /// </summary>
        internal readonly DeviceEntity Entity;
        

        [ObservableProperty]
        private int _id;

        [ObservableProperty]
        private string _name;
        
        [ObservableProperty]
        private int _serialNumber;

        [ObservableProperty]
        private string _code;


        [ObservableProperty]
        private int _alert;

        [ObservableProperty]
        private bool _hasAlert;
        
        [ObservableProperty]
        private bool _online;

        [ObservableProperty]
        private int _minCellVoltId;

        [ObservableProperty]
        private int _maxCellVoltId;

        /// <summary>
        /// The display holders are created by field initializers, which run before the constructor
        /// body. So the constructor only sets their Value and never replaces the holder itself.
        /// </summary>
        [ObservableProperty]
        private DisplayValueModel<decimal> _minCellVolt = new ("F2", AppResources.Lbl_UnitVoltage);

        [ObservableProperty]
        private DisplayValueModel<decimal> _maxCellVolt = new ("F2", AppResources.Lbl_UnitVoltage);

        [ObservableProperty]
        private DisplayValueModel<decimal> _soc = new("F1", "%");
        
        public DeviceListItemModel(DeviceEntity item)
        {
            Entity = item;
            Id = item.Id;
            Name = item.Name;
            SerialNumber = item.SerialNumber;
            Alert = item.Alrt;
            Code = item.Code;
            // HasAlert is worked out once from Alert: 3 gives true, while 0 or a negative value
            // gives false. Setting Alert later does not recompute HasAlert.
            HasAlert = Alert > 0;
            MinCellVoltId = item.MinCellVoltId;
            MaxCellVoltId = item.MaxCellVoltId;
            MinCellVolt.Value = item.MinCellVolt;
            MaxCellVolt.Value = item.MaxCellVolt;
            Soc.Value = item.Soc;
            // Online is true only when Conn is exactly 1. A Conn of 0 or 2 gives false.
            Online = item.Conn == 1;
        }
    }
    
}
