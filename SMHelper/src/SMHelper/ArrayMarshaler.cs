/*
 * Declares an empty internal marshaling class with no members.
 */
namespace SMHelper
{

    internal class ArrayMarshaler
    {}
}
