/*
 * Checks FileLog against a file in a temporary folder of its own: which writes pass the priority
 * threshold and what priority the callback is told, when queued lines reach the file, rotation
 * past a size limit, and how failed writes are retried and finally turn the log off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quaretix.ValleTra.Misc.FileLog;
using Xunit;

namespace Core.Tests
{
	public class FileLogTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance per test, so each test has its own folder, which Dispose
		/// removes with all its contents.
		/// </summary>
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "FileLogTests_" + Guid.NewGuid().ToString("N"));
		private readonly string _file;

		public FileLogTests()
		{
			Directory.CreateDirectory(_dir);
			_file = Path.Combine(_dir, "test.log");
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		private string[] Lines()
		{
			return File.Exists(_file) ? File.ReadAllLines(_file) : new string[0];
		}

		[Fact]
		public void Write_HonoursThreshold_IncludingNone()
		{
			var published = new List<LoggingPriority>();
			using (var log = new FileLog(_file, 60000, LoggingPriority.NORMAL, 0, p => published.Add(p)))
			{
				log.Write("a", LoggingPriority.NORMAL);
				log.Write("b");
				log.MinPriority = LoggingPriority.NONE;
				log.Write("c", LoggingPriority.NORMAL);
				log.Write("d");
				Assert.False(log.PriorityEnabledTest(LoggingPriority.NORMAL));
				log.MinPriority = LoggingPriority.NORMAL;
				log.Enabled = false;
				log.Write("e");
				log.Flush();
			}

			string[] lines = Lines();
			// Trace: a and b pass the NORMAL threshold; c and d fall under NONE; e is dropped
			// while the log is disabled.
			Assert.Equal(2, lines.Length);
			Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d\.\d{3} - a$", lines[0]);
			Assert.EndsWith(" - b", lines[1]);
			// Told twice by the constructor, then on each change; disabled and disposed publish NONE.
			Assert.Equal(new[] { LoggingPriority.NORMAL, LoggingPriority.NORMAL, LoggingPriority.NONE,
				LoggingPriority.NORMAL, LoggingPriority.NONE, LoggingPriority.NONE }, published.ToArray());
		}

		[Fact]
		public void NoneThreshold_AppliesWithoutSubscriber()
		{
			using (var log = new FileLog(_file, 60000, LoggingPriority.NONE, 0))
			{
				log.Write("x", LoggingPriority.NORMAL);
				log.Write("y");
			}
			Assert.Empty(Lines());
		}

		[Fact]
		public void Flush_WritesQueuedLinesOnDemandOrOverLimit()
		{
			using (var log = new FileLog(_file, 60000, LoggingPriority.NORMAL, 0))
			{
				log.MaxCachedLines = 2;
				log.Write("1");
				log.Write("2");
				Assert.Empty(Lines());
				// With a limit of two, the third queued line goes over it and all three lines
				// reach the file at once.
				log.Write("3");
				Assert.Equal(3, Lines().Length);

				log.Write("4");
				log.Write("5");
				// Two lines are queued, more than the new limit of one, so setting the limit
				// writes them, giving five lines.
				log.MaxCachedLines = 1;
				Assert.Equal(5, Lines().Length);

				log.Write(new InvalidOperationException("boom", new Exception("inner")), LoggingPriority.NORMAL);
				string all = File.ReadAllText(_file);
				Assert.Contains(" - boom", all);
				Assert.Contains("InnerException=inner", all);
			}
		}

		[Fact]
		public void Flush_RotatesFileOverMaxSize()
		{
			// A limit of 10 bytes is shorter than any line, so each flush after the first moves
			// the file to .old, replacing the previous backup: .old ends up holding second and the
			// log holds third.
			using (var log = new FileLog(_file, 60000, LoggingPriority.NORMAL, 10))
			{
				log.Write("first");
				log.Flush();
				log.Write("second");
				log.Flush();
				log.Write("third");
				log.Flush();
			}

			Assert.EndsWith(" - third", Lines()[0]);
			Assert.Single(Lines());
			Assert.EndsWith(" - second", File.ReadAllLines(_file + ".old")[0]);
			Assert.False(File.Exists(_file + ".old.old"));
		}

		[Fact]
		public void Flush_ATimedWriteThatFailedIsTriedAgain()
		{
			// A folder in the log's place makes the first timed write fail.
			Directory.CreateDirectory(_file);
			using (var log = new FileLog(_file, 300, LoggingPriority.NORMAL, 0))
			{
				log.Write("x");
				// With 300 here against 60000 elsewhere, a timed write is expected during this
				// sleep and fails on the folder; the loop then waits up to two seconds for the
				// retry to land.
				System.Threading.Thread.Sleep(450);
				Directory.Delete(_file);
				for (int i = 0; i < 20 && Lines().Length == 0; i++)
					System.Threading.Thread.Sleep(100);
				Assert.EndsWith(" - x", Lines()[0]);
			}
		}

		[Fact]
		public void Flush_DisablesLogAfterSixFailures()
		{
			// The missing folder makes every flush fail.
			string bad = Path.Combine(_dir, "missing", "x.log");
			LoggingPriority last = LoggingPriority.NORMAL;
			using (var log = new FileLog(bad, 60000, LoggingPriority.NORMAL, 0, p => last = p))
			{
				log.Write("x");
				for (int i = 0; i < 5; i++)
					log.Flush();
				Assert.True(log.Enabled);
				// The sixth failure turns the log off and publishes NONE.
				log.Flush();
				Assert.False(log.Enabled);
				Assert.Equal(LoggingPriority.NONE, last);
			}
		}
	}
}
