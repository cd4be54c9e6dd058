namespace PrototyperMenuRCL.Models
{
    /// <summary>
    /// A row of buttons within a menu set.
    /// </summary>
    public class Row
    {
        public int ID { get; set; }
        public int SetID { get; set; }
        public Set Set { get; set; } = null!;
        [System.ComponentModel.DataAnnotations.Required]
        public string Name { get; set; } = "";
        public int RowPosition { get; set; }
        public bool UseNameAsHeading { get; set; }
    }
}
