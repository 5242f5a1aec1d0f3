/*
 * Maps a DBNameEnum value to a backup implementation, keeps it in a public field and passes every
 * backup argument to it unchanged, returning its result.
 */
using System;
using BRILALIN.Facilitate;

namespace DAL
{
    /// <summary>
    /// 按数据库种类选择备份的实现
    /// </summary>
    public class DBFunction
    {
        /// <summary>
        /// 最近一次备份所用的实现
        /// </summary>
        public IDBFunction _idbFunction;

        /// <summary>
        /// 备份数据库，成功时返回true；不支持的种类抛出NotSupportedException
        /// </summary>
        public bool BackUpDB(DBNameEnum dbName, string toolPath, string connectionString, string dataBase, string backUpPath, bool isAuto)
        {
            switch (dbName)
            {
                case DBNameEnum.PostgreSQL:
                    _idbFunction = new PostgreSQLFunction();
                    break;
                default:
                    // This throws before the field is assigned, so _idbFunction still holds
                    // whatever an earlier call set.
                    throw new NotSupportedException(dbName.ToString());
            }
            return _idbFunction.BackUpDB(toolPath, connectionString, dataBase, backUpPath, isAuto);
        }
    }
}
