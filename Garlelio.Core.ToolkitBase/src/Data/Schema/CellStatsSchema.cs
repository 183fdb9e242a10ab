/*
 * Holds one snapshot of per-cell statistics: lowest, highest and average cell voltage and
 * temperature, bypass current, PWM, session and temperature extremes with an ID stored beside each
 * extreme, counts of cells in several states, and two receive timestamps. Every property setter
 * hands its backing field to SetField inherited from SchemaNotify, so all writes, including those
 * made by Clear, take that one base-class path. Clear writes each property back to the value a new
 * instance starts with. The class does no locking of its own; thisLock is public for code that
 * shares an instance.
 */
namespace Garlelio.Core.ToolkitBase.Data.Schema;

using Interfaces;

public class CellStatsSchema : SchemaNotify, ICellStatsSchema
{
    /// <summary>
    /// Public and readonly, so it stays the same object for the life of the instance; no property
    /// or Clear locks it, so any synchronisation between writers and readers is up to the code
    /// holding the instance.
    /// </summary>
    public readonly object thisLock = new();

    #region Variable

    private decimal _minCellVolt;
    private decimal _maxCellVolt;
    /// <summary>
    /// Each _ID field sits beside its min or max value but is set separately, so nothing here keeps
    /// an ID matched to its value; they agree only if a writer sets both.
    /// </summary>
    private UInt16 _minCellVolt_ID;
    private UInt16 _maxCellVolt_ID;
    /// <summary>
    /// Temperatures are sbyte, whole numbers from -128 to 127; an unchecked cast of a wider runtime
    /// value wraps, so an int 200 becomes -56.
    /// </summary>
    private sbyte _minCellTemp;
    private sbyte _maxCellTemp;
    private UInt16 _minCellTemp_ID;
    private UInt16 _maxCellTemp_ID;
    private decimal _minBypassAmp;
    private decimal _maxBypassAmp;
    private byte _minBypassPWM;
    private byte _maxBypassPWM;
    private UInt16 _minBypassPWM_ID;
    private UInt16 _maxBypassPWM_ID;
    private decimal _minBypassSession;
    private decimal _maxBypassSession;
    private UInt16 _minBypassSession_ID;
    private UInt16 _maxBypassSession_ID;
    private sbyte _minBypassTemp;
    private sbyte _maxBypassTemp;
    private UInt16 _minBypassTemp_ID;
    private UInt16 _maxBypassTemp_ID;
    private decimal _avgCellVolt;
    private sbyte _avgCellTemp;
    /// <summary>
    /// The counts are bytes, 0 to 255; an unchecked cast from a larger int wraps, so 300 would be
    /// stored as 44.
    /// </summary>
    private byte _numOfCellsAboveInitalPWM;
    private byte _numOfCellsAboveFinalPWM;
    private byte _numOfCellsInBypass;
    private byte _numOfCellsOverdue;
    private byte _numOfCellsActive;
    private byte _numOfCells;
    /// <summary>
    /// Both timestamps start at DateTime.MinValue and Clear puts them back there, so MinValue means
    /// no time has been stored since construction or the last Clear.
    /// </summary>
    private DateTime _collectRxMisc = DateTime.MinValue;
    private DateTime _collectRxTime = DateTime.MinValue;

    #endregion Variable

    #region Properties

    public decimal MinCellVolt
    {
        // SetField receives the field by ref, so the store happens inside the base class rather
        // than here; the getter reads the field directly.
        set => SetField(ref _minCellVolt, value);
        get => _minCellVolt;
    }

    public decimal MaxCellVolt
    {
        set => SetField(ref _maxCellVolt, value);
        get => _maxCellVolt;
    }

    public UInt16 MinCellVolt_ID
    {
        set => SetField(ref _minCellVolt_ID, value);
        get => _minCellVolt_ID;
    }

    public UInt16 MaxCellVolt_ID
    {
        set => SetField(ref _maxCellVolt_ID, value);
        get => _maxCellVolt_ID;
    }

    public sbyte MinCellTemp
    {
        set => SetField(ref _minCellTemp, value);
        get => _minCellTemp;
    }

    public sbyte MaxCellTemp
    {
        set => SetField(ref _maxCellTemp, value);
        get => _maxCellTemp;
    }

    public UInt16 MinCellTemp_ID
    {
        set => SetField(ref _minCellTemp_ID, value);
        get => _minCellTemp_ID;
    }

    public UInt16 MaxCellTemp_ID
    {
        set => SetField(ref _maxCellTemp_ID, value);
        get => _maxCellTemp_ID;
    }

    public decimal MinBypassAmp
    {
        set => SetField(ref _minBypassAmp, value);
        get => _minBypassAmp;
    }

    public decimal MaxBypassAmp
    {
        set => SetField(ref _maxBypassAmp, value);
        get => _maxBypassAmp;
    }

    public byte MinBypassPWM
    {
        set => SetField(ref _minBypassPWM, value);
        get => _minBypassPWM;
    }

    public byte MaxBypassPWM
    {
        set => SetField(ref _maxBypassPWM, value);
        get => _maxBypassPWM;
    }

    public UInt16 MinBypassPWM_ID
    {
        set => SetField(ref _minBypassPWM_ID, value);
        get => _minBypassPWM_ID;
    }

    public UInt16 MaxBypassPWM_ID
    {
        set => SetField(ref _maxBypassPWM_ID, value);
        get => _maxBypassPWM_ID;
    }

    public decimal MinBypassSession
    {
        set => SetField(ref _minBypassSession, value);
        get => _minBypassSession;
    }

    public decimal MaxBypassSession
    {
        set => SetField(ref _maxBypassSession, value);
        get => _maxBypassSession;
    }

    public UInt16 MinBypassSession_ID
    {
        set => SetField(ref _minBypassSession_ID, value);
        get => _minBypassSession_ID;
    }

    public UInt16 MaxBypassSession_ID
    {
        set => SetField(ref _maxBypassSession_ID, value);
        get => _maxBypassSession_ID;
    }

    public sbyte MinBypassTemp
    {
        set => SetField(ref _minBypassTemp, value);
        get => _minBypassTemp;
    }

    public sbyte MaxBypassTemp
    {
        set => SetField(ref _maxBypassTemp, value);
        get => _maxBypassTemp;
    }

    public UInt16 MinBypassTemp_ID
    {
        set => SetField(ref _minBypassTemp_ID, value);
        get => _minBypassTemp_ID;
    }

    public UInt16 MaxBypassTemp_ID
    {
        set => SetField(ref _maxBypassTemp_ID, value);
        get => _maxBypassTemp_ID;
    }

    public decimal AvgCellVolt
    {
        set => SetField(ref _avgCellVolt, value);
        get => _avgCellVolt;
    }

    public sbyte AvgCellTemp
    {
        set => SetField(ref _avgCellTemp, value);
        get => _avgCellTemp;
    }

    public byte NumOfCellsAboveInitalPWM
    {
        set => SetField(ref _numOfCellsAboveInitalPWM, value);
        get => _numOfCellsAboveInitalPWM;
    }

    public byte NumOfCellsAboveFinalPWM
    {
        set => SetField(ref _numOfCellsAboveFinalPWM, value);
        get => _numOfCellsAboveFinalPWM;
    }

    public byte NumOfCellsInBypass
    {
        set => SetField(ref _numOfCellsInBypass, value);
        get => _numOfCellsInBypass;
    }

    public byte NumOfCellsOverdue
    {
        set => SetField(ref _numOfCellsOverdue, value);
        get => _numOfCellsOverdue;
    }

    public byte NumOfCellsActive
    {
        set => SetField(ref _numOfCellsActive, value);
        get => _numOfCellsActive;
    }

    public byte NumOfCells
    {
        set => SetField(ref _numOfCells, value);
        get => _numOfCells;
    }

    public DateTime CollectRxMisc
    {
        set => SetField(ref _collectRxMisc, value);
        get => _collectRxMisc;
    }

    public DateTime CollectRxTime
    {
        set => SetField(ref _collectRxTime, value);
        get => _collectRxTime;
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Resets all 32 backing fields through their properties, so each reset goes through SetField
    /// like any other write. The assignments run one at a time without taking thisLock, so a reader
    /// between them can see some values zeroed and others still old. A cleared instance cannot be
    /// told apart from one that truly read zero, e.g. MinCellTemp 0 with MinCellTemp_ID 0.
    /// </summary>
    public void Clear()
    {
        AvgCellTemp = 0;
        AvgCellVolt = 0;
        MaxBypassAmp = 0;
        MaxBypassPWM = 0;
        MaxBypassPWM_ID = 0;
        MaxBypassTemp = 0;
        MaxBypassTemp_ID = 0;
        MaxCellTemp = 0;
        MaxCellTemp_ID = 0;
        MaxCellVolt = 0;
        MaxCellVolt_ID = 0;
        MinBypassAmp = 0;
        MinBypassPWM = 0;
        MinBypassPWM_ID = 0;
        MinBypassSession = 0;
        MaxBypassSession = 0;
        MinBypassSession_ID = 0;
        MaxBypassSession_ID = 0;
        MinBypassTemp = 0;
        MinBypassTemp_ID = 0;
        MinCellTemp = 0;
        MinCellTemp_ID = 0;
        MinCellVolt = 0;
        MinCellVolt_ID = 0;
        NumOfCells = 0;
        NumOfCellsAboveFinalPWM = 0;
        NumOfCellsAboveInitalPWM = 0;
        NumOfCellsActive = 0;
        NumOfCellsInBypass = 0;
        NumOfCellsOverdue = 0;
        // Timestamps return to DateTime.MinValue, matching their field initialisers.
        CollectRxTime = DateTime.MinValue;
        CollectRxMisc = DateTime.MinValue;
    }
    #endregion Methods
}
