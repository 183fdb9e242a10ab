/*
 * Base for the repositories, holding the database handle each one sends its queries through.
 */
using Garlelio.Repositories.Interfaces;

namespace Garlelio.Repositories.Base
{
    public class RepositoryBase
    {
        protected IMobileDatabase DB;

        public RepositoryBase(IMobileDatabase db)
        {
            DB = db;
        }
    }
}
