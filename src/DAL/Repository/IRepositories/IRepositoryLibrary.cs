/*
 * Hands out a repository by the type it implements.
 */
namespace Obravel.UserRetention.DAL.Repository.IRepositories
{
    public interface IRepositoryLibrary
    {
        T Get<T>();
    }
}
