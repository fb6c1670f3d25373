/*
 * Declares an empty class whose only member is a constructor that does nothing.
 */
namespace SMESrvrProviders
{
	class GuidMarshaler
	{
		public GuidMarshaler()
		{
		}
	}
}
