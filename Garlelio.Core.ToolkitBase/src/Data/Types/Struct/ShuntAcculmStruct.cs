/*
 * Overlays one 64-bit value with two 32-bit halves at byte offsets 0 and 4. Writing value and
 * reading part1 and part2 splits it without shifts, and writing the halves joins them.
 */
using System.Runtime.InteropServices;

namespace Garlelio.Core.ToolkitBase.Data.Types.Struct;

[StructLayout(LayoutKind.Explicit)]
public struct ShuntAcculmStruct {
    [FieldOffset(0)]
    public long value;
    /// <summary>
    /// Which half part1 holds depends on byte order. On little-endian hardware it holds the low 32
    /// bits, so value 0x0000000200000003 gives part1 3 and part2 2. Both halves are signed, so a
    /// low half of 0xFFFFFFFF reads as -1.
    /// </summary>
    [FieldOffset(0)]
    public int part1;
    [FieldOffset(4)]
    public int part2;
}
