// Example of the Platform SDK: connects to each stand-in server (stubs/ServerStandIn) on
// 127.0.0.1 through the SDK's own client protocols, runs one job of each and prints what comes
// back. Usage: Torravan.Platform.Example [basePort] (default: BasePort in App.config).
// The exit code is the number of jobs that failed.
using System;
using System.Configuration;
using System.Linq;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            int basePort = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["BasePort"]);
            int failed = 0;
            var jobs = typeof(Job).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Job))).Select(t => (Job)Activator.CreateInstance(t));
            foreach (Job job in jobs.OrderBy(j => j.Offset))
            {
                try
                {
                    job.Run(new Endpoint("example", "127.0.0.1", basePort + job.Offset));
                }
                catch (Exception error)
                {
                    failed++;
                    job.Print("failed: " + error.Message);
                }
            }
            Console.WriteLine("{0} jobs, {1} failed", jobs.Count(), failed);
            // A failed job may leave its channel open, and an open channel keeps the process alive.
            Environment.Exit(failed);
        }
    }

    /// <summary>One job against one stand-in server, at the base port plus its offset.</summary>
    abstract class Job
    {
        protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        protected Job(int offset)
        {
            Offset = offset;
        }

        public int Offset { get; private set; }

        public abstract void Run(Endpoint server);

        /// <summary>The reply as the type the job expects, or an error that tells what came instead.</summary>
        protected static T Expect<T>(object reply) where T : class
        {
            if (reply is T)
                return (T)reply;
            throw new InvalidOperationException("expected " + typeof(T).Name + ", got "
                + (reply is IMessage ? ((IMessage)reply).Name : reply == null ? "nothing" : reply.GetType().Name));
        }

        public void Print(string format, params object[] args)
        {
            Console.WriteLine("[" + GetType().Name.Replace("Job", "") + "] " + format, args);
        }
    }
}
