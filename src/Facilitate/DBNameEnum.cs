namespace BRILALIN.Facilitate
{
    /// <summary>
    /// 数据库种类，即参数第一个字段的数字
    /// </summary>
    public enum DBNameEnum
    {
        PostgreSQL
    }
}
