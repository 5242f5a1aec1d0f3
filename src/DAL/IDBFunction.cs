namespace DAL
{
    /// <summary>
    /// 一种数据库的备份
    /// </summary>
    public interface IDBFunction
    {
        /// <summary>
        /// 备份文件，带双引号，与工具命令行上的写法相同
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// 备份数据库，成功时返回true
        /// </summary>
        /// <param name="toolPath">备份工具所在的文件夹，为空时从PATH查找</param>
        /// <param name="connectionString">不含数据库名的连接字符串</param>
        /// <param name="dataBase">数据库名</param>
        /// <param name="backUpPath">自动备份时为文件夹，否则为备份文件</param>
        /// <param name="isAuto">是否自动备份</param>
        bool BackUpDB(string toolPath, string connectionString, string dataBase, string backUpPath, bool isAuto);
    }
}
