/*
 * Two log kinds with implicit values: Information 0, Exception 1.
 */
namespace KDS_Android
{
    public enum EnumTypLog
    {
        Information,
        Exception
    }
}
