/*
 * Supplies preset setups. Each method except HasAmbientSensor and PresetCanbusModes returns a
 * concrete schema class for one hardware or control area. Several control presets take earlier
 * results as interface arguments, so building a full set means getting the cell group and shunt
 * setups first, then the critical and charge presets, before asking for the discharge and remote
 * presets.
 */
using Garlelio.Core.ToolkitBase.Data.Schema;
using Garlelio.Core.ToolkitBase.Data.Types.Enums;

namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IPresetSetupAgent
    {
        CellGroupSetupSchema HardwareCellGroup();
        /// <summary>
        /// The overload takes battery type, cell monitor type, last node ID and nominal count
        /// explicitly. The parameterless form takes no inputs at all.
        /// </summary>
        CellGroupSetupSchema HardwareCellGroup(BattTypes battType, CellMonTypes cellMonType, ushort lastNodeID, ushort nomCount);

        bool HasAmbientSensor();

        SystemSetupSchema HardwareSystem(ushort systemId);

        ShuntSetupSchema HardwareShunt(ShuntTypes shuntType, decimal nomCapacity_mAh);

        ExpansionSetupSchema HardwareExpansion();

        CommsChSetupSchema HardwareCommsCh(CanbusModes canbusMode, bool showMqtt);

        ControlCriticalSetupSchema ControlCritical(ICellGroupSetupSchema cellGroup, IShuntSetupSchema shunt);

        ControlChargeSetupSchema ControlCharge(ICellGroupSetupSchema cellGroup, IShuntSetupSchema shunt);

        ControlDischargeSetupSchema ControlDischarge(ICellGroupSetupSchema cellGroup, IShuntSetupSchema shunt,
            IControlChargeSetupSchema charge, CanbusModes canbusMode);

        ControlThermalSetupSchema ControlThermal();

        ControlRemoteSetupSchema ControlRemote(CanbusModes canbusMode, IControlCriticalSetupSchema critical,
            IControlChargeSetupSchema charge, IControlDischargeSetupSchema dischg,
            ICellGroupSetupSchema cellGroup);

        ControlSocLimitSetupSchema ControlSocLimit();

        ControlSchedulerSetupSchema ControlScheduler();

        void PresetCanbusModes(ICommsChSetupSchema setup);

        TimeSyncSetupSchema TimeSync();

        /// <summary>
        /// IsPaid defaults to false, so a call to MqttTiming() with no argument asks for the IsPaid
        /// = false preset.
        /// </summary>
        MqttTimingSetupSchema MqttTiming(bool IsPaid = false);
    }
}
