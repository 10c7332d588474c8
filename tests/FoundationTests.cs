using UnityEngine;
using Xunit;

namespace Tests
{
	public class FoundationTests : GameTest
	{
		class TestWindow : Window { }

		[Fact]
		public void OpeningAWindowClosesTheOpenOneOfTheSameType()
		{
			var first = new GameObject("first").AddComponent<TestWindow>();
			var second = new GameObject("second").AddComponent<TestWindow>();
			var overlay = new GameObject("overlay").AddComponent<TestWindow>();
			first.windowType = second.windowType = Window.Type.normal;
			Engine.Step();
			WindowManager manager = WindowManager.defaultManager;
			Assert.DoesNotContain(first, manager.windows);
			Assert.Contains(second, manager.windows);
			Assert.Contains(overlay, manager.windows);
			Engine.Step();
			Assert.True(first == null);
		}
	}
}
