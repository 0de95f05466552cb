/*
 * Keeps retention rows in memory and hands out the stored objects, so a caller's changes to them
 * stay.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Obravel.UserRetention.DAL.Repository.IRepositories;
using Obravel.UserRetention.DAL.Repository.Models;

namespace Obravel.UserRetention.DAL.Repository.Repositories
{
    public class RetentionRepository : IRetentionRepository
    {
        /// <summary>
        /// A concurrent queue lets parallel Create calls add rows without a lock; no code removes
        /// rows.
        /// </summary>
        private readonly ConcurrentQueue<Retention> retentions = new ConcurrentQueue<Retention>();

        public IEnumerable<Retention> Query(int? date = null, int? retentionNumber = null)
        {
            // Runs lazily when enumerated, over a snapshot of the queue, and yields the stored
            // rows themselves.
            return retentions.Where(x => (date == null || x.Date == date)
                && (retentionNumber == null || x.Number == retentionNumber));
        }

        /// <summary>
        /// Appends a new row with Count 0, even when one with the same date and number is already
        /// stored.
        /// </summary>
        public Retention Create(int date, int number)
        {
            var retention = new Retention { Date = date, Number = number };
            retentions.Enqueue(retention);
            return retention;
        }
    }
}
