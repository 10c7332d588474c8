/*
 * Checks basic game pieces, each test running on GameTest's reset engine and restored statics. The
 * window manager keeps one open window of the normal type, so opening a second closes the first.
 * JSONWrapper reads typed values with defaults, fills nested objects and fixed-length arrays, and
 * refuses a malformed document. MongoDate.Now gives epoch seconds that match UTC whatever the
 * local zone is.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenroRa;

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
			// overlay keeps its own window type, and the asserts expect it to stay open beside
			// second while first is taken out of the manager's list.
			first.windowType = second.windowType = Window.Type.normal;
			Engine.Step();
			WindowManager manager = WindowManager.defaultManager;
			Assert.DoesNotContain(first, manager.windows);
			Assert.Contains(second, manager.windows);
			Assert.Contains(overlay, manager.windows);
			Engine.Step();
			// A destroyed Unity object compares equal to null only once the frame has ended, so a
			// second Step comes before this check.
			Assert.True(first == null);
		}

		[Fact]
		public void JSONWrapperReadsNumbersStringsListsAndNestedObjectsAndRefusesAMalformedDocument()
		{
			JSONWrapper json = "{\"maxFuel\":12,\"scale\":1.5,\"name\":\"jump\",\"ids\":[3,4],\"ghost\":{\"id\":7,\"rating\":900},\"data\":{\"t\":\"1\"}}";
			Assert.Equal(12, json.GetInt("maxFuel", 0));
			Assert.Equal(1.5f, json.GetFloat("scale", 0f));
			// A missing key gives back the default that was passed in.
			Assert.Equal(7, json.GetInt("missing", 7));
			List<int> ids = null;
			Assert.True(json.Get("ids", ref ids));
			Assert.Equal(new List<int> { 3, 4 }, ids);

			GhostData ghost = new GhostData();
			ghost.PopulateFromJSON(json);
			Assert.Equal(7, ghost.ghost.id);
			Assert.Equal(900, ghost.ghost.rating);
			Assert.Equal("1", ghost.data.GetString("t", null));
			string name = null;
			Assert.True(json.Get<string>("name", ref name));
			Assert.Equal("jump", name);
			int notANumber = 5;
			// A string value does not convert to int, so Get reports false; the value notANumber
			// holds afterwards is not checked.
			Assert.False(json.Get<int>("name", ref notANumber));

			JSONWrapper malformed = "{\"maxFuel\":";
			Assert.False(malformed.IsValid());
			// Reads from an invalid document fall back to the default given.
			Assert.Equal(10, malformed.GetInt("maxFuel", 10));
		}

		[Fact]
		public void JSONWrapperFillsAnArrayOfEntitiesOnlyWhenItsLengthMatchesTheList()
		{
			JSONWrapper json = "{\"dates\":[{\"sec\":5},{\"sec\":6}]}";
			MongoDate[] dates = new MongoDate[2];
			Assert.True(json.Get("dates", ref dates));
			Assert.Equal(new[] { 5, 6 }, new[] { dates[0].sec, dates[1].sec });
			MongoDate[] one = { new MongoDate() };
			// The array is filled only when its length matches the list: a length of 1 against two
			// items is refused.
			Assert.False(json.Get("dates", ref one));
		}

		[Fact]
		public void MongoDateNowCountsSecondsSinceTheEpochInAnyTimeZone()
		{
			string zone = System.Environment.GetEnvironmentVariable("TZ");
			try
			{
				// TZ takes effect only after the cached zone data is cleared; the range of ±2 s
				// allows for the clock moving between the two reads.
				System.Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo"); // a device nine hours ahead of UTC
				System.TimeZoneInfo.ClearCachedData();
				Assert.InRange(MongoDate.Now.sec - System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
			}
			finally
			{
				// Puts back the caller's zone, null included, and clears the cache again so later
				// tests see the machine's own zone.
				System.Environment.SetEnvironmentVariable("TZ", zone);
				System.TimeZoneInfo.ClearCachedData();
			}
		}
	}
}
