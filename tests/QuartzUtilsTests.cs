/*
 * Runs QuartzUtils against a real scheduler and checks GenScheduleStr by feeding its cron strings
 * to Quartz's CronExpression in UTC. CountJob reports through static fields, which the test thread
 * reads while the scheduler runs the job. The schedule tests use a base time of 10:20:30 and
 * measure the gap between two consecutive fires. Type 1 steps by val minutes, 2 by val hours, 3 by
 * val days and 5 by val months on the base day, while 4 takes a weekday bit mask.
 */
using com.gul.util.batch;
using Quartz;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace backup.util.Tests
{
    public class QuartzUtilsTests
    {
        public class CountJob : IJob
        {
            public static int Runs;
            public static object Seen;

            public Task Execute(IJobExecutionContext context)
            {
                Seen = context.MergedJobDataMap["dir"];
                // Interlocked keeps the increment atomic across scheduler threads.
                Interlocked.Increment(ref Runs);
                return Task.CompletedTask;
            }
        }

        [Fact]
        public async Task JobRunsWithItsDataUntilDeleted()
        {
            QuartzUtils q = new QuartzUtils();
            q.CreateScheduler();
            try
            {
                await q.AddJob<CountJob>("tick", "backup", "* * * * * ?", new Dictionary<string, object> { { "dir", "/data" } });
                for (int i = 0; i < 50 && CountJob.Runs == 0; i++)
                {
                    await Task.Delay(100);
                }
                Assert.True(CountJob.Runs > 0);
                Assert.Equal("/data", CountJob.Seen);

                q.DeleteJob("tick");
                q.DeleteJob("unknown");
                // The 200 ms pause lets a run already under way finish; the next 2.2 s would hold
                // two every-second fires, so an unchanged count shows the job is gone.
                await Task.Delay(200);
                int runs = CountJob.Runs;
                await Task.Delay(2200);
                Assert.Equal(runs, CountJob.Runs);
            }
            finally
            {
                await q.ShutdownQuartz();
            }
        }

        [Fact]
        public async Task FailedAddJobLeavesNoCacheEntry()
        {
            QuartzUtils q = new QuartzUtils();
            q.CreateScheduler();
            await q.ShutdownQuartz();
            // AddJob on a shut-down scheduler must throw; after CreateScheduler the same name must
            // then be accepted, so the failed call may not leave it registered in QuartzUtils.
            await Assert.ThrowsAnyAsync<SchedulerException>(() => q.AddJob<CountJob>("nightly", "backup", "0 0 2 * * ?", null));

            q.CreateScheduler();
            await q.AddJob<CountJob>("nightly", "backup", "0 0 2 * * ?", null);
            await q.ShutdownQuartz();
        }

        [Theory]
        [InlineData(1, 1, 1)]
        [InlineData(1, 5, 5)]
        [InlineData(2, 1, 60)]
        [InlineData(2, 3, 180)]
        [InlineData(3, 1, 1440)]
        [InlineData(3, 2, 2880)]
        public void ScheduleStepsByMinutesHoursOrDays(int type, int val, int minutes)
        {
            DateTime baseTime = new DateTime(2026, 3, 5, 10, 20, 30);
            DateTimeOffset first = nextFire(QuartzUtils.GenScheduleStr(type, baseTime, val), new DateTimeOffset(2026, 3, 1, 0, 0, 0, TimeSpan.Zero));
            DateTimeOffset second = nextFire(QuartzUtils.GenScheduleStr(type, baseTime, val), first);
            Assert.Equal(TimeSpan.FromMinutes(minutes), second - first);
            Assert.Equal(30, first.Second);
        }

        [Fact]
        public void ScheduleStepsByMonthsOnBaseDay()
        {
            DateTime baseTime = new DateTime(2026, 3, 5, 10, 20, 30);
            DateTimeOffset start = new DateTimeOffset(2026, 3, 1, 0, 0, 0, TimeSpan.Zero);
            // Searching from 11 March, past the base day, the monthly schedule next fires on 5
            // April at the base time.
            Assert.Equal(new DateTimeOffset(2026, 4, 5, 10, 20, 30, TimeSpan.Zero), nextFire(QuartzUtils.GenScheduleStr(5, baseTime, 1), start.AddDays(10)));
            string every2 = QuartzUtils.GenScheduleStr(5, baseTime, 2);
            DateTimeOffset first = nextFire(every2, start);
            Assert.Equal(new DateTimeOffset(2026, 3, 5, 10, 20, 30, TimeSpan.Zero), first);
            Assert.Equal(new DateTimeOffset(2026, 5, 5, 10, 20, 30, TimeSpan.Zero), nextFire(every2, first));
        }

        [Fact]
        public void ScheduleWeekdayMaskMapsBitsToDays()
        {
            DateTime baseTime = new DateTime(2026, 3, 5, 10, 20, 30);
            // Bit 0 becomes 1 and bit 6 becomes 7 in the day-of-week field, where Quartz counts 1
            // as Sunday, so 0x40 means Saturday.
            Assert.Equal("30 20 10 ? * 1,2", QuartzUtils.GenScheduleStr(4, baseTime, 0x03));
            Assert.Equal("30 20 10 ? * 7", QuartzUtils.GenScheduleStr(4, baseTime, 0x40));
            // 2026-03-05是星期四，下一个星期六是3月7日
            Assert.Equal(new DateTimeOffset(2026, 3, 7, 10, 20, 30, TimeSpan.Zero), nextFire(QuartzUtils.GenScheduleStr(4, baseTime, 0x40), new DateTimeOffset(baseTime, TimeSpan.Zero)));
        }

        private static DateTimeOffset nextFire(string cronExp, DateTimeOffset after)
        {
            CronExpression cron = new CronExpression(cronExp);
            // UTC makes the fire times independent of the machine's zone and matches the zero
            // offsets in the expectations.
            cron.TimeZone = TimeZoneInfo.Utc;
            return cron.GetNextValidTimeAfter(after).Value;
        }
    }
}
