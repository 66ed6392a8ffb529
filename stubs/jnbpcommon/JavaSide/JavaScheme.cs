// Stand-in for the product's jnbpcommon: how .NET reaches the Java side.
namespace com.renrador.jnbproxy
{
	public enum JavaScheme
	{
		TCP,
		BINARY = TCP,
		binary = TCP,
		HTTP,
		http = HTTP,
		SOAP = HTTP,
		SharedMemory,
		SHAREDMEM = SharedMemory,
		shared = SharedMemory,
		IKVM = SharedMemory,
	}
}
