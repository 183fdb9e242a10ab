/*
 * Shared row base for every table here: an auto-incremented integer key, a required Created time
 * and a nullable Updated time.
 */
using System;
using Garlelio.DataObjects.Interfaces;
using SQLite;

namespace Garlelio.DataObjects.Base
{
    public class DataObjectBase : IDataObjectBase
    {
        [PrimaryKey, AutoIncrement]
        public virtual int Id { set; get; }

        public DateTime Created { get; set; }

        public DateTime? Updated { get; set; }
    }
}
