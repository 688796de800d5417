using System.Windows.Controls;
using System.Collections;
using System.ComponentModel;

namespace LorvoFen
{
    /// <summary>
    /// Holds a list view with its current sort column and direction, used to toggle sorting from
    /// column headers.
    /// </summary>
    internal class SortInformation
    {
        #region PROPERTIES

        internal ListView ListView { get; private set; }
        internal ListSortDirection Direction { get; set; }
        internal string SortSelection { get; set; }
        /// <summary>
        /// The ListView must be set first; with the default constructor this getter and ItemsSource
        /// throw.
        /// </summary>
        internal object SelectedItem { get { return ListView.SelectedItem; } }
        internal IEnumerable ItemsSource { 
            get { return ListView.ItemsSource; }
            set { ListView.ItemsSource = value; }
        }

        #endregion
        #region METHODS
        
        /// <summary>
        /// Default constructor
        /// </summary>
        internal SortInformation()
        {
            // A null list view leaves Add and Refresh unusable; only Clear and Reset check for it.
            ListView = null;
            SortSelection = string.Empty;
            Direction = ListSortDirection.Ascending;
        }
        /// <summary>
        /// Constructor which takes the ListView to sort in parameter
        /// </summary>
        /// <param name="list2Sort">ListView where the sort will be applied</param>
        internal SortInformation(ListView list2Sort)
        {
            ListView = list2Sort;
            SortSelection = string.Empty;
            Direction = ListSortDirection.Ascending;
        }
        /// <summary>
        /// Constructor which takes the ListView to sort in parameter as well as the current sort selection
        /// </summary>
        /// <param name="list2Sort">ListView where the sort will be applied</param>
        /// <param name="sortSelection">The current column where the sort will be applied too</param>
        internal SortInformation(ListView list2Sort, string sortSelection)
        {
            ListView = list2Sort;
            SortSelection = sortSelection;
            Direction = ListSortDirection.Ascending;

        }
        /// <summary>
        /// Method which adds a sort column and more
        /// </summary>
        /// <param name="propertyName">The columns name to sort</param>
        /// <param name="direction">How to sort (ascending / descending)</param>
        internal void Add(string propertyName, ListSortDirection direction)
        {
            ListView.Items.SortDescriptions.Add(new SortDescription(propertyName, direction));
        }        
        /// <summary>
        /// Method which refresh the ListView after the addition or deletion of a sort column
        /// </summary>
        internal void Refresh()
        {
            // Refresh reapplies the sort descriptions to the current view.
            ListView.Items.Refresh();
            // Skipped with one item or none, and when nothing is selected.
            if ((ListView.SelectedItem != null) && (ListView.Items.Count > 1))
            {
                // Scrolling to the last item first makes the next call bring the selection in from
                // below, so it ends near the top of the view.
                ListView.ScrollIntoView(ListView.Items[ListView.Items.Count - 1]);
                ListView.ScrollIntoView(ListView.SelectedItem);
            }
        }
        /// <summary>
        /// Returns to no column and ascending, the same state the constructors set.
        /// </summary>
        internal void Reset()
        {
            SortSelection = string.Empty;
            Direction = ListSortDirection.Ascending;
            Clear();
        }
        /// <summary>
        /// Method to clear the current sort applied on a ListView
        /// </summary>
        internal void Clear()
        {
            if (ListView != null)
            {
                // Descriptions are cleared only while an items source is bound.
                if (ListView.ItemsSource != null) ListView.Items.SortDescriptions.Clear();
            }
        }
        #endregion
    }

    internal class ContextMenuSortInformation : SortInformation
    {
        #region PROPERTIES

        internal ContextMenu ContextMenu { get; private set; }

        #endregion
        #region METHODS
        
        /// <summary>
        /// The base default constructor runs here, so ListView stays null until another constructor
        /// is used.
        /// </summary>
        internal ContextMenuSortInformation(ContextMenu contextMenu)
        {
            ContextMenu = contextMenu;
        }

        internal ContextMenuSortInformation(ContextMenu contextMenu, ListView list2Sort)
            : base(list2Sort)
        {
            ContextMenu = contextMenu;
        }

        internal ContextMenuSortInformation(ContextMenu contextMenu, ListView list2Sort, string sortSelection)
            : base(list2Sort, sortSelection)
        {
            ContextMenu = contextMenu;
        }
        #endregion
    }
}
