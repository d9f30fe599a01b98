/// <summary>
/// QC平台用到的文本键，与L同一张字符串表
/// </summary>
public enum LanguageKey
{
    unsupport_register,
    conn_reg_failed,
}
