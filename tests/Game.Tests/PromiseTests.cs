using System;
using System.Collections.Generic;
using RSG;
using Xunit;

namespace Game.Tests
{
    /// <summary>The promise library's rules, through the call shapes the game's files use.</summary>
    public class PromiseTests
    {
        private static readonly List<object> logged = new List<object>();
        private static void LogError(object message) { logged.Add(message); } // as Debug.LogError

        [Fact]
        public void ThenRunsInOrderWaitsForReturnedPromisesAndPassesValues()
        {
            var log = new List<string>();
            var start = new Promise();
            var fade = new Promise();
            start.Then(() => log.Add("leave"))
                .Then(() => { log.Add("fade"); return fade; })
                .Then(() => log.Add("enter"));
            Assert.Empty(log);
            start.Resolve();
            Assert.Equal(new[] { "leave", "fade" }, log);
            fade.Resolve();
            Assert.Equal(new[] { "leave", "fade", "enter" }, log);
            Assert.Throws<InvalidOperationException>(() => fade.Resolve());

            string token = null;
            Promise<string>.Resolved("abc").Then(t => token = t, ex => token = "failed").Done();
            Assert.Equal("abc", token);
        }

        [Fact]
        public void RejectionSkipsThensReachesCatchAndUnhandledOnesReachDone()
        {
            var boom = new Exception("boom");
            var ran = new List<string>();
            Promise.Rejected(boom).Then(() => ran.Add("then")).Then(() => Promise.Resolved())
                .Catch(LogError).Then(() => ran.Add("after catch"));
            Assert.Equal(new object[] { boom }, logged);
            Assert.Equal(new[] { "after catch" }, ran);

            Exception caught = null;
            Promise.Resolved().Then(() => { throw boom; }).Catch(ex => caught = ex);
            Assert.Same(boom, caught);

            var unhandled = new List<Exception>();
            Action<Exception> handler = unhandled.Add;
            Promise.UnhandledException += handler;
            try
            {
                var failed = new Exception("failed");
                Promise.Rejected(failed).Finally(() => ran.Add("finally")).Done();
                Promise.Resolved().Finally(() => ran.Add("finally")).Done();
                Assert.Contains(failed, unhandled);
                Assert.Equal(new[] { "after catch", "finally", "finally" }, ran);

                var ad = new Promise<string>();
                ad.Then(t => ran.Add(t), ex => caught = ex).Done();
                ad.Reject(failed);
                Assert.Same(failed, caught);
                Assert.Single(unhandled, failed);
            }
            finally { Promise.UnhandledException -= handler; }
        }

        [Fact]
        public void AllRaceAndSequenceSettleByTheirRules()
        {
            Promise a = new Promise(), b = new Promise();
            var allDone = false;
            Promise.All(a, b).Then(() => allDone = true);
            a.Resolve();
            Assert.False(allDone);
            b.Resolve();
            Assert.True(allDone);

            Exception caught = null;
            var pending = new Promise();
            Promise.All(pending, Promise.Rejected(new Exception("x"))).Catch(ex => caught = ex);
            Assert.Equal("x", caught.Message);

            var raced = false;
            Promise shot = new Promise(), timeout = new Promise();
            Promise.Race(shot, timeout).Then(() => raced = true);
            timeout.Resolve();
            Assert.True(raced);
            shot.Resolve();

            var log = new List<int>();
            var second = new Promise();
            caught = null;
            Promise.Sequence(new List<Func<IPromise>> {
                () => { log.Add(1); return Promise.Resolved(); },
                () => { log.Add(2); return second; },
                () => { log.Add(3); return Promise.Rejected(new Exception("stop")); },
                () => { log.Add(4); return Promise.Resolved(); },
            }).Catch(ex => caught = ex);
            Assert.Equal(new[] { 1, 2 }, log);
            second.Resolve();
            Assert.Equal(new[] { 1, 2, 3 }, log);
            Assert.Equal("stop", caught.Message);
        }

        [Fact]
        public void TimerResolvesAfterEnoughUpdateTimeAndCancelRejects()
        {
            IPromiseTimer timer = new PromiseTimer();
            var waited = false;
            timer.WaitFor(1f).Then(() => waited = true);
            timer.Update(0.5f);
            Assert.False(waited);
            timer.Update(0.5f);
            Assert.True(waited);

            var checks = new List<float>();
            timer.WaitUntil(t => { checks.Add(t.elapsedTime); return t.elapsedTime >= 0.5f; });
            Exception timedOut = null;
            timer.WaitUntil(t => { if (t.elapsedTime >= 0.5f) throw new Exception("timed out"); return false; })
                .Catch(ex => timedOut = ex);
            timer.Update(0.25f);
            timer.Update(0.25f);
            timer.Update(0.25f);
            Assert.Equal(new[] { 0.25f, 0.5f }, checks);
            Assert.Equal("timed out", timedOut.Message);

            Exception cancelled = null;
            var wait = timer.WaitFor(1f);
            var chained = wait.Then(() => waited = false);
            chained.Catch(ex => cancelled = ex);
            timer.Cancel(chained); // not a wait of this timer: ignored
            Assert.Null(cancelled);
            timer.Cancel(wait);
            Assert.IsType<PromiseCancelledException>(cancelled);
            timer.Update(5f);
            Assert.True(waited);
        }
    }
}
