/*
 * Contract for the integer key and the creation and nullable update stamps of stored data objects.
 */
using System;

namespace Garlelio.DataObjects.Interfaces;

public interface IDataObjectBase
{
    int Id { get; set; }
    DateTime Created { get; set; }
    DateTime? Updated { get; set; }
}
