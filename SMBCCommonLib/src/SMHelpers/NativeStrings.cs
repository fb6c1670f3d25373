// Stands in for the native string wrappers (std::string / std::wstring) of the native runtime glue
// that the managed helpers were compiled against: a pointer to the first character, null-terminated.
namespace std
{
    public unsafe struct NativeAnsiString
    {
        public sbyte* _Ptr;
    }

    public unsafe struct NativeWideString
    {
        public char* _Ptr;
    }
}

namespace SMHelpers
{
    using std;

    public partial class StringMarshaler
    {
        static unsafe bool IsNull(NativeAnsiString* strNative)
        {
            return strNative == null || strNative->_Ptr == null;
        }

        static unsafe bool IsNull(NativeWideString* strNative)
        {
            return strNative == null || strNative->_Ptr == null;
        }

        static unsafe sbyte* Value(NativeAnsiString* strNative)
        {
            return strNative->_Ptr;
        }

        static unsafe char* Value(NativeWideString* strNative)
        {
            return strNative->_Ptr;
        }
    }
}
