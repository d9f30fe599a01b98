// Stand-in for the QQ platform SDK (not its code): only the app id the scripts read.
public static class SDKQQ
{
    public const string APP_ID = "0";
}
