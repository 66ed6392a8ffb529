// Stand-in for the product's jnbpcommon: how .NET reaches the Java side.
namespace com.renrador.jnbproxy
{
	public enum JavaScheme
	{
		BINARY,
		HTTP,
		SHAREDMEM,
	}
}
