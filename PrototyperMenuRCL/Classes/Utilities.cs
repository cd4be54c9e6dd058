/*
 * Looks up a menu set, row or button by its identifying fields and inserts it only when no match
 * exists, so callers can repeat the same calls without adding duplicates. Each method saves at
 * once and returns the record's ID. A set's ID becomes the parent argument of the row call, and a
 * row's ID becomes the parent argument of the button call.
 */
using PrototyperMenuRCL.Data;
using PrototyperMenuRCL.Models;

namespace PrototyperMenuRCL.Classes
{
    /// <summary>
    /// Finds or creates menu records on its own context; each method returns the record's ID.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// One context serves every call on this instance and keeps tracking each record it finds
        /// or adds.
        /// </summary>
        private readonly MenuDbContext _context = new MenuDbContext();

        public int GetOrCreateSet(string name, int buttonsPerRow, int sequence)
        {
            // Sets are matched by name alone; buttonsPerRow and sequence are used only when
            // creating, so an existing set keeps its stored values.
            Set? found = _context.Sets.FirstOrDefault(s => s.Name == name);
            if (found == null)
            {
                found = new Set { Name = name, ButtonsPerRow = buttonsPerRow, Sequence = sequence };
                _context.Sets.Add(found);
                // Saving here fills in the autoincrement ID before it is returned.
                _context.SaveChanges();
            }
            return found.ID;
        }

        public int GetOrCreateRow(int setID, int rowPosition, string name)
        {
            // A row is matched by name within its set, so the same name under a different set
            // creates a separate row.
            Row? found = _context.Rows.FirstOrDefault(r => r.SetID == setID && r.Name == name);
            if (found == null)
            {
                found = new Row { SetID = setID, RowPosition = rowPosition, Name = name, UseNameAsHeading = true };
                _context.Rows.Add(found);
                _context.SaveChanges();
            }
            return found.ID;
        }

        public int GetOrCreateButton(int rowID, int position, string name, string actionToTakeID, string actionDetail,
            string actionPath, string toolTip, string imagePath)
        {
            // RowID and Name identify a button; the other arguments apply only to a new one, and
            // Image, MimeType, Parameter and IsHidden keep their defaults.
            MenuButton? found = _context.Buttons.FirstOrDefault(b => b.RowID == rowID && b.Name == name);
            if (found == null)
            {
                found = new MenuButton
                {
                    RowID = rowID, Position = position, Name = name, ActionToTakeID = actionToTakeID,
                    ActionDetail = actionDetail, ActionPath = actionPath, ToolTip = toolTip, ImagePath = imagePath
                };
                _context.Buttons.Add(found);
                _context.SaveChanges();
            }
            return found.ID;
        }
    }
}
