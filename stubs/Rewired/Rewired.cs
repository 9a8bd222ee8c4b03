// Stand-in for the Rewired input library: only its namespace, which the scripts import without
// calling anything from it.
namespace Rewired
{
	internal static class NamespaceOnly
	{
	}
}
