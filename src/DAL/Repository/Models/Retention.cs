namespace Obravel.UserRetention.DAL.Repository.Models
{
    public class Retention
    {
        /// <summary>
        /// Signup day.
        /// </summary>
        public int Date { get; set; }

        /// <summary>
        /// Days elapsed since signup.
        /// </summary>
        public int Number { get; set; }

        public int Count { get; set; }
    }
}
