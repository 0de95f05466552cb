/*
 * Tracks each user's signup and last-login day, plus a count of users seen per signup day and
 * number of days elapsed since signup. A login or an import finds or creates the user record, then
 * finds or creates the matching cohort row and adds one to its count. Reporting filters those rows
 * by signup day and a maximum elapsed-day number. Cohort rows are created under one shared static
 * lock with a second lookup inside it, so callers within the process don't create the same row
 * twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.Common;
using Obravel.UserRetention.DAL.Repository.IRepositories;
using Obravel.UserRetention.DAL.Repository.Models;

namespace Obravel.UserRetention.Logic
{
    public class UserRetention
    {
        /// <summary>
        /// Shared by AddUserRetention and RetentionAdd, so row creation and counts are serialized
        /// across both paths.
        /// </summary>
        private static readonly object RetentionLockObj = new object();
        #region Functionalities

        public static bool AddUserRetention(IRepositoryLibrary repo, long userid)
        {
            var userRepository = repo.Get<IUserRepository>();
            var existedUser = userRepository.Find(userid);
            var todayInDay = CustomDate.Days;

            if (existedUser == null)
            {
                var now = CustomDate.Now;
                // A first login records today as both signup and last-login day, so the count
                // below goes to row (today, 0).
                existedUser = userRepository.Create(userid, now, todayInDay, now, todayInDay);
            }
            else if ((existedUser.LastLoginedAtDay == existedUser.CreatedAtDay && existedUser.CreatedAtDay == todayInDay)
                || existedUser.LastLoginedAtDay == todayInDay)
            {
                // Already counted today; returning false leaves every count unchanged, so repeat
                // logins on one day add nothing.
                return false;
            }

            var retentionDate = existedUser.CreatedAtDay;

            existedUser.LastLoginedAt = CustomDate.Now;
            existedUser.LastLoginedAtDay = todayInDay;

            // Example: signup day 100 and a login on day 103 give 3, so row (100, 3) gains one.
            var retentionNumber = todayInDay - retentionDate;

            var retentionRepository = repo.Get<IRetentionRepository>();

            var retention = retentionRepository.Query(date: retentionDate, retentionNumber: retentionNumber).FirstOrDefault();
            if (retention == null)
            {
                lock (RetentionLockObj)
                {
                    // Queried again inside the lock because another caller may have created the
                    // row after the first query missed.
                    retention = retentionRepository.Query(date: retentionDate, retentionNumber: retentionNumber).FirstOrDefault();
                    if (retention == null)
                    {
                        retention = retentionRepository.Create(retentionDate, retentionNumber);
                    }
                }
            }
            lock (RetentionLockObj)
            {
                retention.Count += 1;
            }

            return true;
        }

        #endregion

        #region Reporting

        public static List<Retention> GetRetentions(IRepositoryLibrary repo, int date, int period)
        {
            var retentionRepository = repo.Get<IRetentionRepository>();

            return retentionRepository.Query(date: date)
                .Where(x => x.Number <= period).ToList();
        }

        public static List<Retention> GetRetentions(IRepositoryLibrary repo, int minDate, int maxDate, int period)
        {
            var retentionRepository = repo.Get<IRetentionRepository>();

            // Both date bounds are exclusive: minDate 10 and maxDate 13 return only days 11 and
            // 12.
            return retentionRepository.Query()
                .Where(x => x.Date > minDate && x.Date < maxDate && x.Number <= period).ToList();
        }

        #endregion

        #region Import

        public static bool ImportUser(IRepositoryLibrary repo, long userId, int createdAt, int lastLoginAt)
        {
            var userRepository = repo.Get<IUserRepository>();
            var existedUser = userRepository.Find(userId);
            if (existedUser != null)
                return false;

            // Truncates to midnight and counts whole days since DateTime.MinValue.
            var createdAtDay = new TimeSpan(CustomDate.DateTimeFromSeconds(createdAt).Date.Ticks).Days;
            var lastLoginAtDay = new TimeSpan(CustomDate.DateTimeFromSeconds(lastLoginAt).Date.Ticks).Days;

            userRepository.Create(userId, createdAt, createdAtDay, lastLoginAt, lastLoginAtDay);

            var retentionRepository = repo.Get<IRetentionRepository>();
            // Every imported user counts toward elapsed day 0; a later last login also adds to its
            // own row, so signup day 100 with last login day 105 adds to (100, 0) and (100, 5).
            RetentionAdd(retentionRepository, createdAtDay,0);
            if (lastLoginAtDay > createdAtDay)
            {
                RetentionAdd(retentionRepository, createdAtDay, lastLoginAtDay - createdAtDay);
            }

            return true;
        }

        private static Retention RetentionAdd(IRetentionRepository retentionRepository, int createdAtDay, int retentionNumber)
        {
            var retention = retentionRepository.Query(date: createdAtDay, retentionNumber: retentionNumber).FirstOrDefault();
            if (retention == null)
            {
                lock (RetentionLockObj)
                {
                    retention = retentionRepository.Query(date: createdAtDay, retentionNumber: retentionNumber).FirstOrDefault();
                    if (retention == null)
                    {
                        retention = retentionRepository.Create(createdAtDay, retentionNumber);
                    }
                }
            }
            lock (RetentionLockObj)
            {
                retention.Count += 1;
            }

            return retention;
        }

        #endregion
    }
}
