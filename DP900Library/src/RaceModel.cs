/*
 * Dapper.Contrib maps this class to the Race table, with id as the database-generated key.
 */
using System.Windows.Forms;

namespace DP900Library

{
    using Dapper.Contrib.Extensions;

    [Table("Race")]
    public class RaceModel
    {
        [Key]
        public long id { get; set; }
        public long RaceNum { get; set; }
        public long Runid { get; set; }

    }
}
