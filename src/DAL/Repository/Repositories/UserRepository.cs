/*
 * Keeps users in memory and hands out the stored objects, so a caller's changes to them stay.
 */
using System.Collections.Concurrent;
using Obravel.UserRetention.DAL.Repository.IRepositories;
using Obravel.UserRetention.DAL.Repository.Models;

namespace Obravel.UserRetention.DAL.Repository.Repositories
{
    public class UserRepository : IUserRepository
    {
        /// <summary>
        /// Keyed by user id; the concurrent dictionary lets several threads call Find and Create
        /// without a lock.
        /// </summary>
        private readonly ConcurrentDictionary<long, User> users = new ConcurrentDictionary<long, User>();

        public User Find(long userId)
        {
            // A missing id leaves user at its default, so Find returns null instead of throwing.
            users.TryGetValue(userId, out var user);
            return user;
        }

        public User Create(long userId, int createdAt, int createdAtDay, int lastLoginedAt, int lastLoginedAtDay)
        {
            var user = new User
            {
                UserId = userId,
                CreatedAt = createdAt,
                CreatedAtDay = createdAtDay,
                LastLoginedAt = lastLoginedAt,
                LastLoginedAtDay = lastLoginedAtDay
            };
            // The indexer replaces any user already stored under this id, so a second Create with
            // one id keeps only the newer user.
            users[userId] = user;
            return user;
        }
    }
}
