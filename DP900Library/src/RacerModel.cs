/*
 * Dapper.Contrib maps this class to the Racer table, keyed by a database-generated id.
 */
using System.Windows.Forms;

namespace DP900Library
{
    using Dapper.Contrib.Extensions;

    [Table("Racer")]
    public class RacerModel
    {
        [Key]
        public long id { get; set; }
        public string Bib { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public bool IsBracket { get; set; }

        /// <summary>
        /// Dapper.Contrib leaves [Computed] CarsInBracket out of inserts and updates.
        /// </summary>
        [Computed]
        public int CarsInBracket { get; set; }
    }
}
