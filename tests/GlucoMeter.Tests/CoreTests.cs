/*
 * Tests two Core helpers by their visible effects. The single-instance manager is tested by
 * setting its named event as a later launch would and counting runs of the action. The
 * batch-adding collection is tested by recording the change events it raises.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Threading;
using Core;
using Xunit;

namespace GlucoMeter.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// A named mutex is kept for the whole process, so this is the process's only CheckForExist.
        /// </summary>
        [Fact]
        public void FirstInstanceRunsTheActionOnceForEachLaterLaunch()
        {
            var manager = new ApplicationInstanceManager();
            var signalled = new SemaphoreSlim(0);
            manager.CheckForExist(() => signalled.Release());

            // The event name is private, so reflection gets it to open the same named event that a
            // later launch would set.
            var eventName = (string)typeof(ApplicationInstanceManager)
                .GetField("uniqueEventName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var laterLaunch = EventWaitHandle.OpenExisting(eventName);
            laterLaunch.Set();
            // Each Set must give exactly one run; the short third wait shows that no extra run
            // followed.
            Assert.True(signalled.Wait(5000));
            laterLaunch.Set();
            Assert.True(signalled.Wait(5000));
            Assert.False(signalled.Wait(300));

            // Taken before unblocking so the test can check that this thread really ends.
            var listener = (Thread)typeof(ApplicationInstanceManager)
                .GetField("backgroundThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            manager.UnblockSecondInstance();
            Assert.True(listener.Join(5000));
            laterLaunch.Set();
            // Once unblocked, a later launch no longer runs the action.
            Assert.False(signalled.Wait(300));
        }

        [Fact]
        public void AddRangeRaisesOneResetForManyItemsAndNoneForNone()
        {
            var collection = new RangeObservableCollection<int>();
            var actions = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (sender, e) => actions.Add(e.Action);

            collection.AddRange(new[] { 1, 2, 3 });
            // An empty batch must raise nothing, so Single proves the three items raised just one
            // Reset.
            collection.AddRange(new int[0]);

            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(actions));
            Assert.Equal(new[] { 1, 2, 3 }, collection);
            Assert.Throws<ArgumentNullException>(() => collection.AddRange(null));
        }
    }
}
