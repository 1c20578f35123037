/*
 * Runs the licensing helpers and the job scheduler once from start to end. It prints the machine
 * code, registers the trial if none is stored yet, checks the registration, and stores an
 * encrypted login in a DirectoriesPair and reads it back. It then schedules PrintJob and waits for
 * it before deleting the job and shutting the scheduler down. The static fired event connects the
 * two threads: Execute runs on a scheduler thread and sets it, while Main blocks on it for at most
 * 70 seconds.
 */
using backup.util;
using com.gul.util.batch;
using Quartz;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace example
{
    /// <summary>
    /// 调用示例：机器码、试用版注册、加密保存的登录名、定时任务
    /// </summary>
    public class Program
    {
        private static ManualResetEvent fired = new ManualResetEvent(false);

        /// <summary>
        /// 示例任务：打印任务数据中的目录
        /// </summary>
        public class PrintJob : IJob
        {
            public Task Execute(IJobExecutionContext context)
            {
                Console.WriteLine("job fired, dir: " + context.MergedJobDataMap["dir"]);
                fired.Set();
                return Task.CompletedTask;
            }
        }

        public static void Main(string[] args)
        {
            Console.WriteLine("machine code: " + VerifyUtil.readMachineInfo());

            if (VerifyUtil.RegisterTrail(out DateTime end))
            {
                Console.WriteLine("trial registered, ends " + end.ToString("yyyy-MM-dd"));
            }
            else
            {
                Console.WriteLine("trial already registered");
            }
            bool valid = VerifyUtil.verifyRegisterInfo(out DateTime till, out DateTime now);
            Console.WriteLine("registration valid: " + valid + ", till " + till.ToString("yyyy-MM-dd"));

            DirectoriesPair pair = new DirectoriesPair("/data", "/backup", true);
            pair.SetTargetDirLoginName("admin");
            Console.WriteLine("login stored as " + pair.TargetDirLoginName + ", read back: " + pair.GetTargetDirLoginName());

            QuartzUtils quartz = new QuartzUtils();
            quartz.CreateScheduler();
            // Type 1 with value 1 fires every minute at the second of the given time, so the first
            // run comes within about a minute, inside the 70-second wait.
            string cronExp = QuartzUtils.GenScheduleStr(1, DateTime.Now.AddSeconds(2), 1);
            quartz.AddJob<PrintJob>("print", "example", cronExp, new Dictionary<string, object> { { "dir", pair.SourceDirectory } }).Wait();
            Console.WriteLine("job scheduled: " + cronExp);
            fired.WaitOne(TimeSpan.FromSeconds(70));
            quartz.DeleteJob("print");
            quartz.ShutdownQuartz().Wait();
            Console.WriteLine("job deleted, scheduler shut down");
        }
    }
}
