/*
 * Mutable user data; UserRepository returns the stored instance, so setting a property changes the
 * stored user.
 */
namespace Obravel.UserRetention.DAL.Repository.Models
{
    public class User
    {
        public long UserId { get; set; }
        public int CreatedAt { get; set; }
        public int CreatedAtDay { get; set; }
        public int LastLoginedAt { get; set; }
        public int LastLoginedAtDay { get; set; }
    }
}
