/*
 * Checks small core rules without any screen: the order in which FSM<T> calls a state's Enter,
 * Execute and Exit, the descending order of Poker, where Time32Conv and ServerTime put the day
 * boundary and hour of day, and how ServerTime turns wall times and ticks into numbers. Every test
 * builds its own objects except the last, which uses the shared ServerTime singleton.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class CoreRulesTests : GameTest
    {
        class Entity
        {
            public List<string> log = new List<string>();
        }

        /// <summary>
        /// Logs each callback with its own name, so a test can compare the exact order of calls
        /// through one list.
        /// </summary>
        class State : IFSMState<Entity>
        {
            readonly string name;

            public State(string name)
            {
                this.name = name;
            }

            public void Enter(Entity e) { e.log.Add("enter " + name); }
            public void Execute(Entity e) { e.log.Add("execute " + name); }
            public void Exit(Entity e) { e.log.Add("exit " + name); }
        }

        [Fact]
        public void FsmRunsExitBeforeEnterAndAQueuedStateUsesUpOneUpdate()
        {
            Entity e = new Entity();
            FSM<Entity> fsm = new FSM<Entity>(e);
            fsm.ChangeState(new State("a"));
            fsm.Update();
            // Expected trace: ChangeState(a) logs enter a and the first Update logs execute a. The
            // state queued here is taken on the next Update, which logs exit a and enter b but no
            // execute. The Update after that logs execute b. After ChangeState(null) the last
            // Update still logs execute b, and no exit b appears.
            fsm.AutoChangeState(new State("b"));
            fsm.Update();
            fsm.Update();
            fsm.ChangeState(null);
            fsm.Update();
            Assert.Equal(new[] { "enter a", "execute a", "exit a", "enter b", "execute b", "execute b" }, e.log);
        }

        [Fact]
        public void PokersSortByDescendingNumber()
        {
            List<Poker> cards = new List<Poker> { new Poker("h", 3), new Poker("s", 14), new Poker("d", 9) };
            // Sorting 3, 14, 9 yields 14, 9, 3, so the highest number comes first.
            cards.Sort();
            Assert.Equal(new[] { 14, 9, 3 }, cards.ConvertAll(p => p.getNum()));
            Assert.Equal(0, new Poker("h", 5).CompareTo(new Poker("h", 5)));
            // With equal numbers the suit decides: h against s gives -1.
            Assert.Equal(-1, new Poker("h", 5).CompareTo(new Poker("s", 5)));
        }

        [Fact]
        public void Time32DaysRollOverAtMidnightInPlusEight()
        {
            // 16:00 UTC is midnight in +8: one second before and at it are different days.
            Assert.False(Time32Conv.IsSameDay(16 * 3600 - 1, 16 * 3600));
            Assert.True(ServerTime.IsSameDay(16 * 3600 - 1, 16 * 3600));
            // Hour 0 of the count is 08 in +8 (0 + 8), and 23 * 3600 gives (23 + 8) mod 24 = 7.
            Assert.Equal(8, Time32Conv.GetHourInDay(0));
            Assert.Equal(7, Time32Conv.GetHourInDay(23 * 3600));
        }

        [Fact]
        public void ServerTimeConvertsWallTimeAndTicks()
        {
            ServerTime st = Singleton<ServerTime>.Instance;
            Assert.Equal(0, st.FromDateTime(new DateTime(1970, 1, 1, 8, 0, 0)));
            // The 15,000,000 ticks above the base value come back as 1500, so the result counts
            // milliseconds from that base.
            Assert.Equal(1500, st.GetNowTick(621355968000000000 + 15000000));
            st.SyncTime(1000, 8);
            // The range allows for one second passing between the sync and the read.
            Assert.InRange(st.CurServerTime, 1000, 1001);
        }
    }
}
