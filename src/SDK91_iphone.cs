/// <summary>
/// Empty class: it declares no fields, methods or behaviour.
/// </summary>
public class SDK91_iphone
{
}
