namespace SMHelper
{
    using std;

    /// <summary>
    /// Holds no members, so it adds no behavior to the namespace.
    /// </summary>
    internal class ArrayMarshaler
    {}
}
