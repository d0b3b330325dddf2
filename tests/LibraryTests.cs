// Library pieces: GMConsole layout scopes and log format, array walking, reference equality, singletons.
using System;
using System.Collections.Generic;
using System.ArrayExtensions;
using RenbeVik.GMConsole;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LibraryTests : WorldTest
    {
        [Fact]
        public void LayoutScopesEndEachBeginOnce()
        {
            GUILayout.Calls.Clear();
            Vector2 scroll = Vector2.zero;
            // Calls collects the names of the layout calls made. The Horizontal scope is built
            // before the using chain, so its BeginHorizontal is recorded first, even though it is
            // entered innermost but one.
            var horizontal = new Layout.Horizontal(new GUIStyle());
            using (new Layout.Area(new Rect(0, 0, 100, 100)))
            using (new Layout.Vertical())
            using (Layout.Scroll.ScrollView(ref scroll, true, false))
            using (horizontal)
            using (new Layout.AlignToCenter()) { }
            // Disposing the same scope a second time records nothing more: the expected list holds
            // a single EndHorizontal.
            horizontal.Dispose();
            // AlignToCenter adds one FlexibleSpace on entry and one on exit. The End calls then
            // come in reverse order of nesting.
            Assert.Equal(new[] { "BeginHorizontal", "BeginArea", "BeginVertical", "BeginScrollView", "FlexibleSpace", "FlexibleSpace",
                "EndHorizontal", "EndScrollView", "EndVertical", "EndArea" }, GUILayout.Calls);

            // SetColor and GUIEnabled apply their value when built, and put back what they found
            // on the first Dispose.
            var color = new Layout.SetColor(Color.red);
            var enabled = new Layout.GUIEnabled(false);
            Assert.Equal(Color.red, GUI.color);
            Assert.False(GUI.enabled);
            enabled.Dispose(); color.Dispose();
            Assert.Equal(Color.white, GUI.color);
            Assert.True(GUI.enabled);
            GUI.color = Color.green; GUI.enabled = false;
            // Disposing again after the globals were changed leaves green and false in place, so
            // each scope restores only once.
            enabled.Dispose(); color.Dispose();
            Assert.Equal(Color.green, GUI.color);
            Assert.False(GUI.enabled);
            // GUI.color and GUI.enabled are static and shared, so they are put back for the tests
            // that follow.
            GUI.color = Color.white; GUI.enabled = true;
        }

        [Fact]
        public void LogFormatConfigMapsFlagsAndCompares()
        {
            var config = new LogFormatConfig();
            // A new config has only Sender set. Each bool field maps onto a flag of format:
            // setting datetime and type gives Sender | DateTime | Type.
            Assert.Equal(LogFormat.Sender, config.format);
            config.datetime = config.type = true;
            Assert.Equal(LogFormat.Sender | LogFormat.DateTime | LogFormat.Type, config.format);
            config.sender = false;
            Assert.Equal(LogFormat.DateTime | LogFormat.Type, config.format);
            // The copy equals its source. Equals also compares dateTimeFormat, so changing only
            // that string makes the two differ.
            var copy = new LogFormatConfig(config);
            Assert.True(copy.Equals(config));
            copy.dateTimeFormat = "HH:mm";
            Assert.False(copy.Equals(config));
        }

        [Fact]
        public void ForEachVisitsEveryIndexOfAnyRank()
        {
            var cube = new int[2, 3, 2];
            var seen = new List<string>();
            // Each call gets the array and the index vector. Writing seen.Count stores 1 to 12 in
            // visit order.
            cube.ForEach((a, i) => { seen.Add(string.Join(",", i)); a.SetValue(seen.Count, i); });
            Assert.Equal(12, seen.Count);
            // The first dimension moves fastest: 0,0,0, then 1,0,0, then 0,1,0.
            Assert.Equal(new[] { "0,0,0", "1,0,0", "0,1,0" }, seen.GetRange(0, 3));
            Assert.Equal(12, new HashSet<string>(seen).Count);
            // [1,2,1] is the last index in that order, so it holds the count of all 2 × 3 × 2 = 12
            // visits.
            Assert.Equal(12, cube[1, 2, 1]);
            int calls = 0;
            // A zero-length dimension gives no calls. The rank-one string array gives one call per
            // element: 0 + 4 = 4.
            new int[3, 0].ForEach((a, i) => calls++);
            new string[4].ForEach((a, i) => calls++);
            Assert.Equal(4, calls);
        }

        [Fact]
        public void ReferenceEqualityComparerComparesReferences()
        {
            // Named through the game's assembly: the runtime has a class of the same name.
            var comparer = (EqualityComparer<object>)Activator.CreateInstance(typeof(moverOBJ).Assembly.GetType("System.ReferenceEqualityComparer"));
            // These are two distinct string instances with equal contents: equal by value, but not
            // by reference.
            string a = new string('x', 3), b = new string('x', 3);
            Assert.True(comparer.Equals(a, a));
            Assert.False(comparer.Equals(a, b));
            // The comparer hashes with the object's own GetHashCode, so b hashes like a even
            // though they compare unequal. Null hashes to 0.
            Assert.Equal(a.GetHashCode(), comparer.GetHashCode(b));
            Assert.Equal(0, comparer.GetHashCode(null));
            // a is counted once and b separately, giving 2.
            Assert.Equal(2, new HashSet<object>(new object[] { a, b, a }, comparer).Count);
        }

        class Plain : Evvezo.Utils.Singleton<Plain> { }
        class GmPlain : RenbeVik.GMConsole.Singleton<GmPlain> { }
        class Mono : Evvezo.Utils.SingletonMono<Mono> { }
        class GmMono : RenbeVik.GMConsole.SingletonMono<GmMono> { }

        [Fact]
        public void SingletonsKeepOneInstance()
        {
            // For both singleton bases, Instance and instance return the same object.
            Assert.Same(Plain.Instance, Plain.instance);
            Assert.Same(GmPlain.instance, GmPlain.Instance);

            var holder = new GameObject("Holder");
            Mono placed = holder.AddComponent<Mono>();
            GmMono gmPlaced = holder.AddComponent<GmMono>();
            // A component added to a GameObject becomes the instance; no second one is made.
            Assert.Same(placed, Mono.Instance);
            Assert.Same(gmPlaced, GmMono.instance);

            // After World.Reset the placed instance is no longer valid. The next access builds a
            // new GameObject named "[@" + type name + "]", and only one Mono exists afterwards.
            World.Reset();
            Assert.False(Mono.IsInstanceValid());
            Mono made = Mono.instance;
            GmMono gmMade = GmMono.Instance;
            Assert.Same(made, Mono.Instance);
            Assert.Same(gmMade, GmMono.instance);
            Assert.Equal("[@Mono]", made.name);
            Assert.Equal("[@GmMono]", gmMade.name);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Mono>());
        }
    }
}
