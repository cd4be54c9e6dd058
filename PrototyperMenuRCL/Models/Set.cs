namespace PrototyperMenuRCL.Models
{
    /// <summary>
    /// A menu set: the rows of picture buttons that Menu shows under one name.
    /// </summary>
    public class Set
    {
        public int ID { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        public string Name { get; set; } = "";
        public int ButtonsPerRow { get; set; }
        public int Sequence { get; set; }
    }
}
