// Stand-in placeholders for namespaces the scripts import but take no type from: SimpleJSON (the
// SimpleJSON library) and EasyFramework.Components. Each needs one type to exist.
namespace SimpleJSON
{
	internal class Placeholder
	{
	}
}

namespace EasyFramework.Components
{
	internal class Placeholder
	{
	}
}
