/*
 * Holds the records the status settings editor works on. A top-level status carries its order, an
 * Auto flag, category ids and its sub-statuses. A sub-status carries only id, name and order. Both
 * share IStatusRecord, so the form can hold either one in a single field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models
{
    public class StatusRecord : IStatusRecord
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public bool Auto { get; set; }
        public List<Guid> Categories { get; set; }
        public List<SubStatusRecord> SubStatuses { get; set; }
        public bool IsSub { get; set; }

        /// <summary>
        /// Makes one text-only TreeNode per sub-status, in list order. An empty list gives an empty
        /// array, and a null SubStatuses throws.
        /// </summary>
        public TreeNode[] GetChildren()
        {
            if (SubStatuses.Count() < 1)
            {
                return new TreeNode[] { };
            }
            List<TreeNode> @out = new List<TreeNode>();
            foreach (var sub in SubStatuses)
            {
                @out.Add(new TreeNode(sub.Name));
            }
            return @out.ToArray();
        }
    }
    public class SubStatusRecord : IStatusRecord
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public bool IsSub { get; set; }
    }
    public interface IStatusRecord
    {
        Guid Id { get; set; }
        string Name { get; set; }
        int Order { get; set; }
        bool IsSub { get; set; }
    }
}
