/*
 * Maps the back office tables USER, ACCESS, MENU and LICENSE for Entities. A user's ACCESS rows,
 * keyed by USER_ID and MENU_ID together, record for each menu whether the user has access. The
 * USER and ACCESS columns get a 1 suffix because a C# member cannot share its class's name, and
 * the Column attribute maps each back to its column.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace EvviVio.Database
{
    [Table("USER")]
    public class USER
    {
        public USER()
        {
            ACCESSes = new HashSet<ACCESS>();
        }

        /// <summary>
        /// USER and LICENSE IDs are generated by the database on insert, while ACCESS and MENU keys
        /// must be set by the code before saving.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ID { get; set; }

        [Column("USER")]
        public string USER1 { get; set; }

        public string NAME { get; set; }

        public string PASSWORD { get; set; }

        public bool ADMIN { get; set; }

        public byte[] ROWVERSION { get; set; }

        [ForeignKey("USER_ID")]
        public virtual ICollection<ACCESS> ACCESSes { get; set; }
    }

    [Table("ACCESS")]
    public class ACCESS
    {
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long USER_ID { get; set; }

        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long MENU_ID { get; set; }

        [Column("ACCESS")]
        public bool ACCESS1 { get; set; }

        [ForeignKey("MENU_ID")]
        public virtual MENU MENU { get; set; }
    }

    [Table("MENU")]
    public class MENU
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long ID { get; set; }

        public long ORDER { get; set; }
    }

    [Table("LICENSE")]
    public class LICENSE
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long ID { get; set; }

        public string EMAIL { get; set; }

        public string FIRSTNAME { get; set; }

        public string LASTNAME { get; set; }
    }
}
