/*
 * Declares an empty abstract base type with no members of its own.
 */
namespace com.spacepuppy.Collections
{
    public abstract class DrawableDictionary
    {
    }
}
