using System.ComponentModel.DataAnnotations;

namespace PrototyperMenuRCL.Models
{
    /// <summary>
    /// What a menu button does when clicked; its ID ("Page", "Comp", "Menu", ...) is the key.
    /// </summary>
    public class ActionToTake
    {
        [Required]
        public string ID { get; set; } = "";
        [Required]
        public string Name { get; set; } = "";
        public int Sequence { get; set; }
    }
}
