/*
 * Dapper.Contrib maps this class to the CarClass table, keyed by a database-generated id.
 */
using System.Windows.Forms;

namespace DP900Library
{
    using Dapper.Contrib.Extensions;

    [Table("CarClass")]
    public class ClassModel
    {
        [Key]
        public long id { get; set; }
        public string Name { get; set; }
    }
}
