/// <summary>
/// 资源的缺省解析：原样使用载入的对象
/// </summary>
public class DefaultParser
{
}
