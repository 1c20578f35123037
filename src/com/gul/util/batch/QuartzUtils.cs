/*
 * Wraps one Quartz scheduler. CreateScheduler builds and starts it, AddJob schedules a job type on
 * a cron trigger and remembers its key by name, DeleteJob removes a job by that name, and
 * ShutdownQuartz stops the scheduler. sched is null until CreateScheduler has finished its awaits,
 * so AddJob, DeleteJob and ShutdownQuartz need it to have completed first. GenScheduleStr is a
 * static helper that turns an interval type, a base time and a count into a six-field cron
 * expression.
 */
using NLog;
using Quartz;
using Quartz.Impl;
using Quartz.Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace com.gul.util.batch
{
    public class QuartzUtils
    {
        private Logger log = LogManager.GetCurrentClassLogger();

        private IScheduler sched;
        /// <summary>
        /// Maps job name to JobKey. The name alone is the key, so the same name cannot be used in
        /// two groups.
        /// </summary>
        private Dictionary<string, JobKey> jobCache = new Dictionary<string, JobKey>();
        //cronTab定时执行
        //Seconds Minutes Hours DayofMonth Month DayofWeek Year(Optional)
        //字段 允许值 允许的特殊字符
        //秒 0-59 , - * / 
        //分 0-59 , - * / 
        //小时 0-23 , - * / 
        //日期 1-31 , - * ? / L W C 
        //月份 1-12 或者 JAN-DEC , - * / 
        //星期 1-7 或者 SUN-SAT , - * ? / L C #
        //年（可选） 留空, 1970-2099 , - * / 

        //匹配符说明
        //星号（*） 可用在所有字段中，表示对应时间域的每一个时刻，例如，*在分钟字段时，表示“每分钟”；
        //问号（?） 该字符只在日期和星期字段中使用，它通常指定为“无意义的值”，相当于点位符；
        //减号（-）  表达一个范围，如在小时字段中使用“10-12”，则表示从10到12点，即10,11,12；
        //逗号（,）  表达一个列表值，如在星期字段中使用“MON,WED,FRI”，则表示星期一，星期三和星期五；
        //斜杠（/）  x/y表达一个等步长序列，x为起始值，y为增量步长值。如在分钟字段中使用0/15，则表示为0,15,30和45分，而5/15在分钟字段中表示5,20,35,50，你也可以使用*/y，它等同于0/y；

        //常用cron表达式
        //每天晚上8、9、10点钟运行0 0 20-22 * * ?
        //每天早上8点钟运行0 0 8 * * ?
        //每天早上9点、下午3点整和晚上11点整运行0 0 9,15,23 * * ?
        //每月16号下午21点25分执行0 25 21 16 * ?
        public async Task ShutdownQuartz()
        {
            // Requires sched to have been set by CreateScheduler.
            await sched.Shutdown();
        }

        /// <summary>
        /// The Quartz calls here return tasks and are awaited. Being async void, the method cannot
        /// be awaited by the caller, and any exception it throws does not reach the caller.
        /// </summary>
        public async void CreateScheduler()
        {
            // The parameterless factory uses Quartz's default configuration.
            ISchedulerFactory sf = new StdSchedulerFactory();
            sched = await sf.GetScheduler();
            await sched.Start();
            log.Info("已成功启动自动任务调度器");
        }

        /// <summary>
        /// 添加调度任务，cron表达式可由QuartzUtils.GenScheduleStr()生成
        /// </summary>
        /// <param name="jobName">调度任务名称，创建后无法修改</param>
        /// <param name="jobGroup">调度项目名称，创建后无法修改</param>
        /// <param name="cronExp">执行间隔cron exp表达式</param>
        /// <returns></returns>
        public async Task AddJob<TJob>(string jobName, string jobGroup, string cronExp, Dictionary<string, object> jobData) where TJob : IJob
        {
            //2.创建执行实例
            JobBuilder builder = JobBuilder.Create<TJob>()
                .WithIdentity(jobName, jobGroup);//设置调度任务的名称和分组
            // Job data is attached only when there are entries. Each pair is added to a JobDataMap
            // that the job can read when it runs.
            if (jobData != null && jobData.Count > 0)
            {
                JobDataMap map = new JobDataMap();
                foreach (var data in jobData)
                {
                    map.Add(data.Key, data.Value);
                }
                builder.UsingJobData(map);
            }
            //3.创建调度
            IJobDetail job = builder.Build();

            //4.创建触发器,按cron表达式执行任务
            ITrigger trigger = TriggerBuilder.Create().WithIdentity("TriggerOf" + jobName, "TriggerGroup")
                .WithCronSchedule(cronExp)
                .Build();

            //5.开启一个调度
            await sched.ScheduleJob(job, trigger);
            // Dictionary.Add throws if the name is already cached. The trigger is named
            // "TriggerOf" plus the job name in one shared group, so job names must also stay
            // unique for triggers.
            jobCache.Add(jobName, job.Key);

            log.Debug($"已成功添加调度任务{jobName}，执行调度计划{cronExp}，现有调度任务{jobCache.Count}个");
        }

        public void DeleteJob(string jobName)
        {
            // An unknown name is ignored apart from the log line.
            if (jobCache.TryGetValue(jobName, out JobKey key))
            {
                // The task returned by DeleteJob is not awaited, so the cache entry is removed
                // without waiting for the scheduler.
                sched.DeleteJob(key);
                jobCache.Remove(jobName);
            }
            log.Debug($"已成功删除调度任务{jobName}，现有调度任务{jobCache.Count}个");
        }

        /// <summary>
        /// 生成cron express
        /// </summary>
        /// <param name="type">1：每n分钟运行一次；2：每n小时运行一次；3：每n天运行一次；4，按星期位掩码指定的星期几运行；5，每n个月在指定日运行</param>
        /// <param name="baseTime">起始时间</param>
        /// <param name="val">第N个时间</param>
        /// <returns></returns>
        public static string GenScheduleStr(int type, DateTime baseTime, int val)
        {
            // An unrecognised type returns this empty string.
            string cronExp = "";
            // The fields are seconds, minutes, hours, day of month, month and day of week. The
            // base time supplies the fixed lower fields, and val the step of the field that
            // repeats.
            int _ss = baseTime.Second;
            int _mm = baseTime.Minute;
            int _hh = baseTime.Hour;
            int _dd = baseTime.Day;
            // Example: second 30 and val 15 give "30 0/15 * * * ?", firing at minutes 0, 15, 30
            // and 45 of every hour at second 30. val 1 gives every minute.
            if (type == 1)
            {
                cronExp += _ss.ToString() + " ";
                if (val == 1)
                {
                    cronExp += "* * * * ?";
                }
                else
                {
                    cronExp += "0/" + val.ToString() + " * * * ?";
                }
            }
            else if (type == 2)
            {
                // Example: a base time of 10:20:05 and val 6 give "5 20 0/6 * * ?", firing at
                // 00:20:05, 06:20:05, 12:20:05 and 18:20:05.
                cronExp += _ss.ToString() + " " + _mm.ToString() + " ";
                if (val == 1)
                {
                    cronExp += "* * * ?";
                }
                else
                {
                    cronExp += "0/" + val.ToString() + " * * ?";
                }
            }
            else if (type == 3)
            {
                cronExp += _ss.ToString() + " " + _mm.ToString() + " " + _hh.ToString() + " ";
                if (val == 1)
                {
                    cronExp += "* * ?";
                }
                else
                {
                    // Day steps start from day 1 of each month: val 2 gives days 1, 3, 5 and so
                    // on, so the count restarts each month rather than running from baseTime.
                    cronExp += "1/" + val.ToString() + " * ?";
                }
            }
            else if (type == 4)
            {
                // Day of month is '?' because day of week is set. Bit 0x01 maps to Quartz day 1
                // (Sunday) through 0x40 for day 7 (Saturday); for example, val 0x05 ends the
                // expression with "1,3", which is Sunday and Tuesday.
                cronExp += _ss.ToString() + " " + _mm.ToString() + " " + _hh.ToString() + " ? * ";
                if ((val & 0x01) == 0x01)
                {
                    cronExp += "1,";
                }
                if ((val & 0x02) == 0x02)
                {
                    cronExp += "2,";
                }
                if ((val & 0x04) == 0x04)
                {
                    cronExp += "3,";
                }

                if ((val & 0x08) == 0x08)
                {
                    cronExp += "4,";
                }
                if ((val & 0x10) == 0x10)
                {
                    cronExp += "5,";
                }
                if ((val & 0x20) == 0x20)
                {
                    cronExp += "6,";
                }

                if ((val & 0x40) == 0x40)
                {
                    cronExp += "7,";
                }
                // Drops the comma after the last selected day.
                if (cronExp.EndsWith(","))
                {
                    cronExp = cronExp.Substring(0, cronExp.Length - 1);
                }
            }
            else if (type == 5)
            {
                // Fires on baseTime's day of month. val 3 gives "1/3", which is months 1, 4, 7 and
                // 10.
                cronExp += _ss.ToString() + " " + _mm.ToString() + " " + _hh.ToString() + " " + _dd.ToString() + " ";
                if (val == 1)
                {
                    cronExp += "* ?";
                }
                else
                {
                    cronExp += "1/" + val.ToString() + " ?";
                }
            }
            return cronExp;
        }
    }
}
