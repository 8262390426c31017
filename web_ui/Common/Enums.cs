/*
 * Enumerations of size levels with fixed numeric values, of text case transformations and of value
 * transformations.
 */
namespace web_ui.Common
{
    public enum WSize
    {
        Tiny = 3,
        Small = 6,
        Medium = 9,
        Large = 18,
    }

    public enum TextTransformation
    {
        None,
        Uppercase,
        Lowercase,
        UcFirst,
        UcWords,
    }

    public enum ValueTransformation
    {
        None,
        DispatchFromTotal,
        Multiply,
    }
}
