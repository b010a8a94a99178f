/*
 * Read-only pair of an item and its key, stored alongside each clsCollection entry so that keys
 * can be scanned by position.
 */
namespace IxmeLix5
{
    internal class clsCollectionItem : clsBase
    {
        #region Constructors
        public clsCollectionItem(object data, string key) : base(false)
        {
            m_Key = key;
            m_Data = data;
        }

        #endregion

        #region Private Felder
        private string m_Key;
        private object m_Data;
        #endregion

        #region Protected Methods
        /// <summary>
        /// Adds no cleanup of its own and passes disposal on to clsBase.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            return base.Dispose(disposing);
        }
        #endregion

        #region Internal Properties
        internal object Data
        {
            get { return (m_Data); }
        }

        internal string Key
        {
            get { return (m_Key); }
        }
        #endregion
    }
}
