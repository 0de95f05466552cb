/*
 * Holds one user and one retention repository per instance; Get returns the first of the requested
 * type, throwing when none matches.
 */
using System.Linq;
using Obravel.UserRetention.DAL.Repository.IRepositories;

namespace Obravel.UserRetention.DAL.Repository.Repositories
{
    public class RepositoryLibrary : IRepositoryLibrary
    {
        private readonly object[] repositories = { new UserRepository(), new RetentionRepository() };

        public T Get<T>()
        {
            return repositories.OfType<T>().First();
        }
    }
}
