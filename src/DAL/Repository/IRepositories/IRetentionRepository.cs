/*
 * Stores retention rows by signup day and elapsed days; Create adds a row and Query filters on
 * either field or both.
 */
using System.Collections.Generic;
using Obravel.UserRetention.DAL.Repository.Models;

namespace Obravel.UserRetention.DAL.Repository.IRepositories
{
    public interface IRetentionRepository
    {
        /// <summary>
        /// A null argument filters nothing.
        /// </summary>
        IEnumerable<Retention> Query(int? date = null, int? retentionNumber = null);

        Retention Create(int date, int number);
    }
}
