using Xunit;

namespace Bravetor.Tests
{
	/// <summary>The engine stand-in is one static world: tests that drive it run one at a time.</summary>
	[CollectionDefinition("engine", DisableParallelization = true)]
	public class EngineCollection
	{
	}
}
