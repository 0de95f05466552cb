/*
 * Checks Logic.UserRetention through the retention rows of one signup day, with a fresh
 * RepositoryLibrary per test because xUnit builds a new class instance for each. ImportUser takes
 * seconds since the Unix epoch, so n * Day falls on day EpochDay + n in the scale of
 * CustomDate.Days.
 */
using System;
using System.Linq;
using Obravel.Common;
using Obravel.UserRetention.DAL.Repository.IRepositories;
using Obravel.UserRetention.DAL.Repository.Repositories;
using Xunit;

namespace Obravel.UserRetention.Tests
{
    public class UserRetentionTests
    {
        private const int Day = 24 * 60 * 60;
        private static readonly int EpochDay = new TimeSpan(DateTime.UnixEpoch.Ticks).Days;
        private readonly RepositoryLibrary repo = new RepositoryLibrary();

        /// <summary>
        /// Lists one signup day's rows as Number:Count sorted by Number, e.g. "0:2 5:1".
        /// </summary>
        private string Rows(int date)
        {
            return string.Join(" ", repo.Get<IRetentionRepository>().Query(date: date)
                .OrderBy(x => x.Number).Select(x => $"{x.Number}:{x.Count}"));
        }

        [Fact]
        public void FirstLoginCountsOnceADay()
        {
            Assert.True(Logic.UserRetention.AddUserRetention(repo, 1));
            Assert.False(Logic.UserRetention.AddUserRetention(repo, 1));
            Assert.Equal("0:1", Rows(CustomDate.Days));
        }

        [Fact]
        public void ConcurrentLoginsAndImportsLoseNoCount()
        {
            // Import ids -1 - i never collide with login ids i, so each iteration adds two users
            // who sign up today: 2,000,000 at number 0 if no increment is lost.
            System.Threading.Tasks.Parallel.For(0, 1000000, i =>
            {
                Logic.UserRetention.AddUserRetention(repo, i);
                Logic.UserRetention.ImportUser(repo, -1 - i, CustomDate.Now, CustomDate.Now);
            });
            Assert.Equal("0:2000000", Rows(CustomDate.Days));
        }

        [Fact]
        public void LoginAfterEarlierDayCountsElapsedDays()
        {
            var now = CustomDate.Now;
            Logic.UserRetention.ImportUser(repo, 1, now - 3 * Day, now - 3 * Day);

            Assert.True(Logic.UserRetention.AddUserRetention(repo, 1));
            Assert.False(Logic.UserRetention.AddUserRetention(repo, 1));
            Assert.Equal("0:1 3:1", Rows(CustomDate.Days - 3));
        }

        [Fact]
        public void ImportCountsSignupAndLastLoginOnceAUser()
        {
            // User 1 signs up on day 10 and last logs in on day 15, giving 0:1 and 5:1; user 2
            // logs in on its signup day and adds only to number 0.
            Assert.True(Logic.UserRetention.ImportUser(repo, 1, 10 * Day, 15 * Day + 100));
            Assert.True(Logic.UserRetention.ImportUser(repo, 2, 10 * Day + 100, 10 * Day + 200));
            // Importing user 1 again counts nothing, so its day-12 login never appears as 2:1.
            Assert.False(Logic.UserRetention.ImportUser(repo, 1, 10 * Day, 12 * Day));

            Assert.Equal("0:2 5:1", Rows(EpochDay + 10));
        }

        [Fact]
        public void ReportOfOneDayKeepsNumbersUpToPeriod()
        {
            Logic.UserRetention.ImportUser(repo, 1, 10 * Day, 12 * Day);
            Logic.UserRetention.ImportUser(repo, 2, 10 * Day, 15 * Day);
            Logic.UserRetention.ImportUser(repo, 3, 11 * Day, 11 * Day);

            // Period 2 keeps numbers 0 to 2 of day 10, so user 2's number 5 and user 3's day 11
            // drop out.
            var rows = Logic.UserRetention.GetRetentions(repo, EpochDay + 10, 2);

            Assert.Equal("0:2 2:1", string.Join(" ", rows.Select(x => $"{x.Number}:{x.Count}")));
        }

        [Fact]
        public void ReportOfDaysExcludesBothBoundsAndLaterNumbers()
        {
            for (var day = 10; day <= 13; day++)
            {
                Logic.UserRetention.ImportUser(repo, day, day * Day, (day + 1) * Day);
            }

            // Days 10 to 13 each hold 0:1 and 1:1; excluding both bounds and keeping only number 0
            // leaves one row each for days 11 and 12.
            var rows = Logic.UserRetention.GetRetentions(repo, EpochDay + 10, EpochDay + 13, 0);

            Assert.Equal(new[] { EpochDay + 11, EpochDay + 12 }, rows.Select(x => x.Date));
        }
    }
}
