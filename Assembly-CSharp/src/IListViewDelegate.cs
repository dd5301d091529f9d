using UnityEngine;

/// <summary>
/// Receives click and select events from a list view.
/// </summary>
public interface IListViewDelegate
{
    /// <summary>
    /// 
    /// <para>Using:</para>
    /// <para>Implement this if you want to handle on click events. Do not confuse SelectedItem with Clicking. You CAN have a selected item that is not clicked. Clicked state is different from selected state.</para>
    /// 
    /// <para>"<paramref name="listViewItem"/>": The clicked item, but since you may implement different UIListItems, you may want to cast the listViewItem to your appropiate type first. If there'is nothing selected, it will be null.</para>
    ///<para> "index": The index of the clicked item.</para>
    /// 
    /// </summary>
    /// <example>Something like:
    /// <code>
    /// public void DidClickItemAtIndex(UIListViewItem listViewItem, int index)
    /// {
    ///     UIDirectoryItem item = listViewItem as UIDirectoryItem;
    ///     
    ///     if (item == null)
    ///     {
    ///         return;
    ///     }
    /// 
    ///     string songName = MP3_Info.GetPathByIndex(item.index).FilenameWithoutExtension();
    /// 
    ///     if (FileHasBeenPrepared(songName))
    ///     {
    ///         //Do your thing with the clicked item
    ///     }
    ///    
    /// }
    /// </code>
    /// </example>
    void DidClickItemAtIndex(UIListViewItem listViewItem, int index);



    /// <summary>
    /// 
    /// <para>Using:</para>
    /// <para>By implementing this, you have an additional Selection tracking for the item that the user last clicked/selects during run-time. you can then use </para>
    /// <para>"<paramref name="listViewItem"/>": The selected item, but since you may implement different UIListItems, you may want to cast the listViewItem to your appropiate type first. If there'is nothing selected, it will be null.</para>
    ///<para> "index": The index of the selected item.</para>
    ///<para>"checkmarkState" is convenience call-back that tells you the state of the checkmark, will only be false when Multiple Selection is true and a checkmark suddenly unchecks (to add overdrive info).</para>
    /// 
    /// </summary>
    void DidSelectItemAtIndex(UIListViewItem listViewItem, int index, bool checkmarkState);
}
