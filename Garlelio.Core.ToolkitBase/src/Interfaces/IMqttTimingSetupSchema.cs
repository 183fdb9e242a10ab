/*
 * Versioned MQTT timing limits with a license reference, setup bounds and a DeviceFlags byte.
 * These are followed by two parallel blocks, Active_ and Bkgnd_, each with a byte FlagA and the
 * same seven short timing values.
 */
namespace Garlelio.Core.ToolkitBase.Interfaces
{
    public interface IMqttTimingSetupSchema
    {
        ushort SetupVers { get; set; }
        ushort LicenseRef { get; set; }

        short SetupMin { get; set; }
        short SetupMax { get; set; }

        byte DeviceFlags { get; set; }

        /// <summary>
        /// The Active_ and Bkgnd_ blocks match one to one. A timing value added to one block
        /// without the other breaks that pairing.
        /// </summary>
        byte Active_FlagA { get; set; }
        short Active_StatusMin { get; set; }
        short Active_StatusMax { get; set; }
        short Active_SlowMax { get; set; }
        short Active_CellNodeMin { get; set; }
        short Active_CellNodeMax { get; set; }
        short Active_CellNodeBypMax { get; set; }
        short Active_SessionNom { get; set; }

        byte Bkgnd_FlagA { get; set; }
        short Bkgnd_StatusMin { get; set; }
        short Bkgnd_StatusMax { get; set; }
        short Bkgnd_SlowMax { get; set; }
        short Bkgnd_CellNodeMin { get; set; }
        short Bkgnd_CellNodeMax { get; set; }
        short Bkgnd_CellNodeBypMax { get; set; }
        short Bkgnd_SessionNom { get; set; }

    }
}
