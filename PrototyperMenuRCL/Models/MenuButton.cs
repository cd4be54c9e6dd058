/*
 * Holds one record of the Buttons table, whose picture can be stored as bytes or given as a path.
 */
using System.ComponentModel.DataAnnotations;

namespace PrototyperMenuRCL.Models
{
    /// <summary>
    /// A picture button within a row; ActionToTakeID names the ActionToTake that a click performs.
    /// </summary>
    public class MenuButton
    {
        public int ID { get; set; }
        public int RowID { get; set; }
        public Row Row { get; set; } = null!;
        public int Position { get; set; }
        [Required]
        public string Name { get; set; } = "";
        public string ToolTip { get; set; } = "";
        /// <summary>
        /// Uploaded picture bytes; MimeType is kept beside them so Menu can build a data URL from
        /// the two.
        /// </summary>
        public byte[]? Image { get; set; }
        public string MimeType { get; set; } = "";
        public string? ImagePath { get; set; }
        /// <summary>
        /// Holds the text ID of an ActionToTake, such as "Menu", with no navigation property
        /// linking the two.
        /// </summary>
        public string ActionToTakeID { get; set; } = "";
        public string ActionDetail { get; set; } = "";
        public string ActionPath { get; set; } = "";
        public string Parameter { get; set; } = "";
        public bool IsHidden { get; set; }
    }
}
