/*
 * Maps a tournament row to the Tournament table through Dapper.Contrib and adds two read-only
 * values built from the stored fields.
 */
using DP900Library;
using Dapper.Contrib.Extensions;
using System;

namespace DP900Library
{
    [Table("Tournament")]
    public class TournamentModel
    {
        /// <summary>
        /// [Key] marks ID as a database-generated key, so Dapper.Contrib's Insert leaves it out and
        /// returns the new value.
        /// </summary>
        [Key]
        public int ID { get; set; }
        public string Name { get; set; }
        public string TreeType { get; set; }
        public DateTime Time { get; set; }
        public string ClassId { get; set; }
        public string TournamentType { get; set; }
        public string IndexTime { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// [Computed] keeps this derived value out of inserts and updates.
        /// </summary>
        [Computed]
        public string FormattedTime 
        { 
            get 
            {
                return Time.ToString("yyMMdd-HHmm");
            } 
        }

        [Computed]
        public string TimeName
        {
            get
            {
                // An ID of 7 and a Name of Finals give 7-Finals.
                return ID + "-" + Name;
            }
        }
    }
}
