namespace BrinoLin.Services.Application.DataAccess.DataAccessService
{
    /// <summary>
    /// How a data access server applies writes.
    /// </summary>
    public enum DataAccessMode
    {
        /// <summary>
        /// Administrative access: neither mode's rules. The zero value, so a data access server has it
        /// until a client sets Direct or Block (069's DataAccessServer says so).
        /// </summary>
        Administration,

        /// <summary>
        /// Each write takes effect at once.
        /// </summary>
        Direct,

        /// <summary>
        /// Writes are collected and take effect on commit (or are dropped on rollback).
        /// </summary>
        Block
    }
}
