/*
 * Declares an empty helper class with no members or behavior.
 */
namespace ElraTor.Helper
{
    public class Class1
    {
    }
}
