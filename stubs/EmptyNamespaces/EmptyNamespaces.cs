// Stand-in for the namespaces named only in using lines: one internal placeholder each, as an empty namespace is not emitted.
namespace Soomla
{
	internal class NamespacePlaceholder
	{
	}
}

namespace EasingEquations
{
	internal class NamespacePlaceholder
	{
	}
}

namespace Stores
{
	internal class NamespacePlaceholder
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	internal class NamespacePlaceholder
	{
	}
}

namespace RenleDex.Levels
{
	internal class NamespacePlaceholder
	{
	}
}

namespace RenleDex.Utilities
{
	internal class NamespacePlaceholder
	{
	}
}
