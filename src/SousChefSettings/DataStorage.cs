/*
 * Holds the in-memory list of top-level status records, each with its own sub-statuses and
 * category ids. It offers lookups, additions, removals, duplicate checks, JSON serialization and
 * display in a TreeView. Lookups match by name or Id and return the first match. Name-based
 * sub-status operations first find the parent by its name. Statuses is the very list the caller
 * passed in, so any change made here is visible to whoever else holds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.Models;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings
{
    public class DataStorage
    {
        public List<StatusRecord> Statuses { get; }

        /// <summary>
        /// A null argument yields a new empty list; otherwise the given list is kept as it is, not
        /// copied.
        /// </summary>
        public DataStorage(List<StatusRecord> statuses)
        {
            if (statuses == null)
            {
                Statuses = new List<StatusRecord>();
            }
            else
            {
                Statuses = statuses;
            }
        }

        public int Count => Statuses.Count;

        public StatusRecord GetStatus(string name)
        {
            return Statuses.FirstOrDefault(node => node.Name == name);
        }
        
        public StatusRecord GetStatus(Guid id)
        {
            return Statuses.FirstOrDefault(node => node.Id == id);
        }

        /// <returns>maxOrderNumber + 1</returns>
        public int GetOrderNumber()
        {
            // Starting at 0 means an empty list gives 0, and orders 2 and 5 give 6; negative
            // orders never push the result below 0.
            var max = 0;
            foreach (var status in Statuses)
            {
                if (status.Order + 1 > max)
                {
                    max = status.Order + 1;
                }
            }

            return max;
        }

        /// <summary>
        /// The record is expected to be in the list already, since a name or order it shares with
        /// one other entry counts as two matches. Top-level names and orders are checked across the
        /// whole list, then names and orders among the relevant parent's sub-statuses.
        /// </summary>
        public bool HasDuplicates(IStatusRecord status)
        {
            if (Statuses.Where(i => !i.IsSub && i.Name == status.Name).Count() > 1)
            {
                return true;
            }

            if (Statuses.Where(i => !i.IsSub && i.Order == status.Order).Count() > 1)
            {
                return true;
            }

            // Only top-level records carry sub-statuses, so a sub-status is checked among those
            // of its parent.
            var parent = status.IsSub ? Statuses.FirstOrDefault(p => p.SubStatuses.Contains(status as SubStatusRecord)) : (StatusRecord) status;
            // A sub-status that no top-level record contains skips the sub-level check entirely.
            if (parent != null)
            {
                foreach (var sub in parent.SubStatuses)
                {
                    // Each sub-status is counted in its own list too, so more than one match is a
                    // duplicate.
                    if (parent.SubStatuses.Where(i => i.Name == sub.Name).Count() > 1)
                    {
                        return true;
                    }
                    if (parent.SubStatuses.Where(i => i.Order == sub.Order).Count() > 1)
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// The whole Statuses list is passed to the caller's serializer in one call.
        /// </summary>
        public string Serialize(JavaScriptSerializer serializer)
        {
            return serializer.Serialize(Statuses);
        }

        public SubStatusRecord GetSubStatus(string parentName, string subName)
        {
            return Statuses.FirstOrDefault(par => par.Name == parentName).SubStatuses
                .FirstOrDefault(node => node.Name == subName);
        }
        
        /// <summary>
        /// Every parent's sub-statuses are searched in list order, and the first Id match is
        /// returned, or null.
        /// </summary>
        public SubStatusRecord GetSubStatus(Guid id)
        {
            foreach (var status in Statuses)
            {
                var node = status.SubStatuses.FirstOrDefault(stat => stat.Id == id);
                if (node != null)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// New records get a fresh Guid and empty sub-status and category lists. No duplicate check
        /// happens here, so callers can run HasDuplicates afterwards.
        /// </summary>
        public void AddStatus(string name, int order)
        {
            Statuses.Add(new StatusRecord
            {
                Id = Guid.NewGuid(),
                Name = name, 
                Order = order,
                IsSub = false,
                SubStatuses = new List<SubStatusRecord>(),
                Categories = new List<Guid>()
            });
        }

        /// <summary>
        /// The parent is found by name via GetStatus, so when two top-level statuses share a name,
        /// the first one receives the sub-status.
        /// </summary>
        public void AddSubStatus(string parentName, string name, int order)
        {
            GetStatus(parentName).SubStatuses.Add(new SubStatusRecord
            {
                Id = Guid.NewGuid(),
                Name = name,
                Order = order,
                IsSub = true,
            });
        }

        /// <summary>
        /// This replaces, rather than merges, the category list of the status with this Id, and the
        /// list is stored as given.
        /// </summary>
        public void AddCategories(Guid id, List<Guid> categories)
        {
            Statuses.FirstOrDefault(node => node.Id == id).Categories = categories;
        }

        /// <summary>
        /// Only the first status with this name is removed, and its sub-statuses go with it.
        /// </summary>
        public void RemoveStatus(string name)
        {
            Statuses.Remove(Statuses.FirstOrDefault(i => i.Name == name));
        }

        public void RemoveSubStatus(string parentName, string name)
        {
            var subStatuses = Statuses.FirstOrDefault(par => par.Name == parentName).SubStatuses;
            subStatuses.Remove(subStatuses.FirstOrDefault(i => i.Name == name));
        }

        /// <summary>
        /// The tree is rebuilt from scratch with one root node per status, whose children come from
        /// the record's GetChildren.
        /// </summary>
        public void FillTreeView(TreeView tree)
        {
            tree.Nodes.Clear();
            foreach (var status in Statuses)
            {
                tree.Nodes.Add(new TreeNode(status.Name, status.GetChildren()));
            }
        }
    }
}
