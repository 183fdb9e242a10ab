/*
 * Abstract base for SQLite rows: an auto-incremented integer key, plus Created and Updated stamps
 * set to UTC now at construction.
 */
using Garlelio.DataObjects.Interfaces;
using SQLite;
using System;

namespace Garlelio.DataObjects.Base;

public abstract class DataObjectBase : IDataObjectBase
{
    [PrimaryKey, AutoIncrement]
    public virtual int Id { get; set; } = 0;

    public virtual DateTime Created { get; set; } = DateTime.UtcNow;

    public virtual DateTime? Updated { get; set; } = DateTime.UtcNow;
}
