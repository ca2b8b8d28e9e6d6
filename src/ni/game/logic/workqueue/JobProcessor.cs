using System;
using System.Collections.Generic;

namespace ni.game.logic.workqueue
{
	/// <summary>
	/// A job waiting for its time.
	/// </summary>
	public class JobHandle
	{
		public readonly string myName;
		public readonly Action myJob;
		public readonly float myDueTime;

		public JobHandle(string name, Action job, float dueTime)
		{
			myName = name;
			myJob = job;
			myDueTime = dueTime;
		}
	}

	/// <summary>
	/// Runs jobs once the time they wait for has passed, counted in the milliseconds that update
	/// is given; due jobs run in the order of their time, then of their queueing.
	/// </summary>
	public class JobProcessor
	{
		private readonly List<JobHandle> myJobs = new List<JobHandle>();
		private float myTime;

		public JobHandle processAfterTimeout(int timeoutMs, Action job, string jobName)
		{
			JobHandle handle = new JobHandle(jobName, job, myTime + timeoutMs);
			myJobs.Add(handle);
			return handle;
		}

		public void invoke(int timeoutMs, Action job, string jobName, bool flag, int arg5)
		{
			processAfterTimeout(timeoutMs, job, jobName);
		}

		public void removeJob(JobHandle job)
		{
			myJobs.Remove(job);
		}

		public List<JobHandle> getJobs()
		{
			return myJobs;
		}

		/// <summary>
		/// Jobs queued while it runs wait for the next update, even with no timeout.
		/// </summary>
		public void update(float ms)
		{
			myTime += ms;
			List<JobHandle> due = myJobs.FindAll(job => job.myDueTime <= myTime);
			due.Sort((a, b) => a.myDueTime.CompareTo(b.myDueTime));
			foreach (JobHandle job in due)
			{
				if (myJobs.Remove(job))
				{
					job.myJob();
				}
			}
		}
	}
}
