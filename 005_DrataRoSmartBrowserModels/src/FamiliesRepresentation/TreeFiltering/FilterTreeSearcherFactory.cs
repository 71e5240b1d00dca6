using System;
using System.Collections.Generic;
using System.Linq;
using DrataRo.Utilities.Comparers;

namespace DrataRo.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering
{
    /// <summary>
    /// Builds the searcher that groups items into a tree by the given levels, outermost first;
    /// each level gives an item's group name.
    /// </summary>
    public class FilterTreeSearcherFactory<T>
    {
        public FilterTreeSearcher<T> Construct(IList<Func<T, string>> levels)
        {
            return new FilterTreeSearcher<T>(levels);
        }
    }

    /// <summary>
    /// Groups items into a tree: one node per group name at each level, in natural order; the
    /// items sit in the nodes of the last level, or in the root when there is no level.
    /// </summary>
    public class FilterTreeSearcher<T>
    {
        private readonly IList<Func<T, string>> _levels;

        public FilterTreeSearcher(IList<Func<T, string>> levels)
        {
            _levels = levels ?? new List<Func<T, string>>();
        }

        /// <summary>
        /// The root node (without a name) of the items' tree.
        /// </summary>
        public FilterTreeNode<T> Search(IEnumerable<T> items)
        {
            return Group(null, items.ToList(), 0);
        }

        private FilterTreeNode<T> Group(string name, List<T> items, int level)
        {
            var node = new FilterTreeNode<T> { Name = name, Count = items.Count };
            if (level >= _levels.Count)
            {
                node.Items.AddRange(items);
                return node;
            }

            // Items without a value at this level gather under an empty name.
            foreach (var group in items.GroupBy(i => _levels[level](i) ?? string.Empty)
                                       .OrderBy(g => g.Key, new AlphanumComparatorFast<string>(false)))
            {
                node.Nodes.Add(Group(group.Key, group.ToList(), level + 1));
            }
            return node;
        }
    }

    /// <summary>
    /// A group of the tree with its sub-groups and, at the last level, its items.
    /// </summary>
    public class FilterTreeNode<T>
    {
        public string Name { get; set; }

        /// <summary>
        /// The number of items in the group, sub-groups included.
        /// </summary>
        public int Count { get; set; }

        public List<FilterTreeNode<T>> Nodes { get; } = new List<FilterTreeNode<T>>();

        public List<T> Items { get; } = new List<T>();
    }
}
