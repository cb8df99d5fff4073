/*
 * Dapper.Contrib maps one lane's run to the Run table, where [Computed] members are derived on
 * read and skipped on insert and update. The class also holds a static truncation helper and
 * ShallowCopy, which clones a run.
 */
using System;
using System.Windows.Forms;

namespace DP900Library
{
    using Dapper.Contrib.Extensions;

    [Table("Run")]
    public class RunModel
    {
        public static decimal notValid = -999999M;
        public static decimal RoundDown(decimal value, int decimalPlaces)
        {
            // Truncates toward negative infinity instead of rounding: RoundDown(1.2349, 3) floors
            // 1234.9 to 1234 and divides by 1000, giving 1.234, while RoundDown(-1.2341, 3) gives
            // -1.235.
            var power = Convert.ToDecimal(Math.Pow(10, decimalPlaces));
            return Math.Floor(value * power) / power;
        }
        [Key]
        public long id { get; set; }
        public long RacerId { get; set; }
        public int LaneNum { get; set; }
        public long CarId { get; set; }
        public decimal Dialin { get; set; }
        public decimal RT { get; set; }
        public decimal IT1 { get; set; }
        public decimal IT2 { get; set; }
        public decimal IT3 { get; set; }
        public decimal IT4 { get; set; }
        [Computed]
        public decimal IT1_rt { get { return IT1 - RT; } }
        [Computed]
        public decimal IT2_rt { get { return IT2 - RT; } }
        [Computed]
        public decimal IT3_rt { get { return IT3 - RT; } }
        [Computed]
        public decimal IT4_rt { get { return IT4 - RT; } }
        public DateTime Time { get; set; }
        public decimal ITspeed { get; set; }
        public decimal Speed2 { get; set; }
        public decimal Speed { get; set; }
        public decimal ET { get; set; }
        public decimal ET_DI { get; set; }
        public decimal TT { get; set; }
        public decimal WM { get; set; }
        public int Position { get; set; }
        public bool Bye { get; set; }
        public string WinNotes { get; set; }

        [Computed]
        public bool Breakout
        {
            get
            {
                // Breakout is true when ET is below the dial-in, so ET 9.95 against Dialin 10.00
                // breaks out.
                if (this.ET < this.Dialin) return true;
                else return false;
            }
        }

        [Computed]
        public bool RedLight
        {
            get
            {
                // Any negative reaction time counts as a red light, and zero does not.
                if (this.RT < 0) return true;
                else return false;
            }
        }
        public bool DNF
        {
            get
            {
                // DNF follows TT alone, so TT 1000 gives true and TT 999.9 gives false. The setter
                // throws away any value it is given. DNF has no [Computed] attribute, so
                // Dapper.Contrib still writes it on insert and update.
                if (this.TT > 999.9M) return true;
                else return false;
            }
            set { }
        }

        public RunModel ShallowCopy()
        {
            // MemberwiseClone copies every field, and all of them are value types, DateTime or
            // strings, so the copy shares no mutable state with the original.
            return (RunModel)this.MemberwiseClone();
        }
    }
}
