/*
 * Declares two enumerations: key type codes, and default and starting integer values.
 */
namespace Email2SMS
{
    public enum WepKeyType
    {
        Byte64 = 5,
        Byte128 = 13,
        Byte152 = 16,
        Byte256 = 29
    }

    public enum InitialValue
    {
        DefaultIntegerValue = -1,
        DefaultIntegerStartValue = 0
    }
}
