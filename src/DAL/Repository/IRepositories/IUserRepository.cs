/*
 * Finds a stored user by id, and creates one from an id plus four time values.
 */
using Obravel.UserRetention.DAL.Repository.Models;

namespace Obravel.UserRetention.DAL.Repository.IRepositories
{
    public interface IUserRepository
    {
        User Find(long userId);

        User Create(long userId, int createdAt, int createdAtDay, int lastLoginedAt, int lastLoginedAtDay);
    }
}
