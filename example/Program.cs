/*
 * Imports two users who signed up a few days ago, logs one of them and a new user in, and prints
 * both reports.
 */
using System;
using System.Collections.Generic;
using Obravel.Common;
using Obravel.UserRetention.DAL.Repository.Models;
using Obravel.UserRetention.DAL.Repository.Repositories;

namespace Obravel.UserRetention.Example
{
    /// <summary>
    /// Seconds in one day; now is in seconds, so now - 5 * Day falls exactly five UTC days earlier.
    /// </summary>
    public class Program
    {
        private const int Day = 24 * 60 * 60;

        public static void Main()
        {
            var repo = new RepositoryLibrary();
            var now = CustomDate.Now;
            // Unlike now, this counts days, the scale of Retention.Date and of the report bounds
            // below.
            var today = CustomDate.Days;

            // User 1 signed up five days ago and last logged in two days ago; user 2 signed up and
            // last logged in on the same day.
            Logic.UserRetention.ImportUser(repo, 1, now - 5 * Day, now - 2 * Day);
            Logic.UserRetention.ImportUser(repo, 2, now - 5 * Day, now - 5 * Day);
            Logic.UserRetention.AddUserRetention(repo, 2);
            Logic.UserRetention.AddUserRetention(repo, 3);

            Print($"Signup day {today - 5}, up to 7 days:", Logic.UserRetention.GetRetentions(repo, today - 5, 7));
            // Both bounds are excluded, so this covers today - 5 through today.
            Print($"Signup days {today - 6} to {today + 1} (exclusive), up to 7 days:",
                Logic.UserRetention.GetRetentions(repo, today - 6, today + 1, 7));
        }

        private static void Print(string title, List<Retention> retentions)
        {
            Console.WriteLine(title);
            foreach (var retention in retentions)
            {
                Console.WriteLine($"  Date {retention.Date}, Number {retention.Number}, Count {retention.Count}");
            }
        }
    }
}
