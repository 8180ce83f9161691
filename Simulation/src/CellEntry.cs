/*
 * Plain value holding a cell's column, row, raw 32-bit flags and kind, all set by one constructor
 * call.
 */
using System;

internal struct CellEntry
{
    public int Column;
    public int Row;
    public UInt32 Flags;
    public CellKind Kind;
    public CellEntry(int column, int row, UInt32 flags, CellKind kind)
    {
        this.Column = column;
        this.Row = row;
        this.Flags = flags;
        this.Kind = kind;
    }
}
