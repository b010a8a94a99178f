namespace BrinoLin.Services.Application.DataAccess.DataAccessService
{
    /// <summary>
    /// How a data access server applies writes.
    /// </summary>
    public enum DataAccessMode
    {
        /// <summary>
        /// Each write takes effect at once.
        /// </summary>
        Direct,

        /// <summary>
        /// Writes are collected and take effect on commit (or are dropped on rollback).
        /// </summary>
        Block,

        /// <summary>
        /// Administrative access.
        /// </summary>
        Administration
    }
}
