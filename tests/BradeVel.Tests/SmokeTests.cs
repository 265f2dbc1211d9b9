using Xunit;

namespace BradeVel.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void IOTreeNodeTypeLoads()
		{
			Assert.NotNull(typeof(BradeVel.IODriver.Library.IOTreeNode));
		}
	}
}
