/*
 * Holds one AccessHelper in a static property so code throughout the program shares it; it stays
 * null until something assigns DB.
 */
namespace DatabaseLayer
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public class DBM
    {
        #region 1.数据访问对象

        private static AccessHelper db;

        /// <summary>
        /// 1.获取数据访问对象
        /// </summary>
        public static AccessHelper DB
        {
            get
            {
                return db;
            }
            set
            {
                db = value;
            }
        }

        #endregion
    }
}
