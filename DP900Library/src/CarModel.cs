/*
 * Dapper.Contrib maps this class to the Car table; [Key] marks id as database-generated, so
 * inserts omit it.
 */
using System.Windows.Forms;

namespace DP900Library
{
    using Dapper.Contrib.Extensions;

    [Table("Car")]
    public class CarModel
    {
        [Key]
        public long id { get; set; }
        public long Racerid { get; set; }
        public string Num { get; set; }
        public string Name { get; set; }
        public decimal Dialin { get; set; }
        public bool IsBracket { get; set; }
    }
}
