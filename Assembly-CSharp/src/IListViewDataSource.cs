/// <summary>
///
/// <para>Using:</para>
/// <para>Implemented by all the GameObjects extended by UIListViewBase or UIInfiniteListViewBase, provide a <br/>
/// Data source for UIListViewBase and UIInfiniteListViewBase. UIListViewBase and UIInfiniteListViewBase has<br/> 
/// no data, content, or subitems or anything to do with display. You may think of UIListViewBase as a Data Model that<br />
/// provides data for others. In fact, UIListViewBase is indeed a class that only have Data, and it displays nothing<br/> 
/// to the end-user. UIListViewBase is responsible for providing data (as list structure with headers and sections)<br /> 
/// for classes that implements this interface to display it to the end-user.</para>
/// 
/// <para>以UILViewBase衍生而來的Class都需要實作IListViewDataSource，來提供UListViewBase或UInfiniteListViewBase的資料來源<br/> 
/// UListViewBase和UInfiniteListViewBase沒有任何資料容器，可以把UListViewBase當成是一個DataModel提供資料(就像是Array)，事實上，<br/> 
/// UListViewBase就是一個只有資料，沒有提供任何呈現的機制。UListViewBase的目的就是提供其他實作IListViewDataSource的類別，來讓<br/> 
/// 顯示端知道要呈現什麼資料。</para>
/// </summary>
/// 
using UnityEngine;

/// <summary>
/// Supplies item count and items for the list views.
/// </summary>
public interface IListViewDataSource
{

    /// <summary>
    /// 
    /// <para>Using:</para>
    /// <para>Return the number of elements in a list. This is like storing an array of data... it isn't like storing an array of scene items.</para>
    /// <para>Returns an integer that should be (index of the last element + 1) if there is no header or footer.</para>
    /// <para>If you have headers and footers, each header and footer count as an element too.</para>
    /// </summary>
    /// <example> Something like:
    /// <code>
    /// public int NumberOfItems()
    /// {                
    ///     return imageNames.Length;
    /// }
    /// </code>
    /// </example>
    /// 
    /// Check if UIListViewBase.debugConnections is true, because this method may be called repeatedly if UIListViewBase.debugConnections is set to true.
    ///
    int NumberOfItems();



    /// <summary>
    /// 
    /// <para>Using:</para>
    /// <para>Returns a UIListItem to represent the contents of this item.</para>
    /// <para>Usually you have a UIListItem prefab somewhere in your UI and you just copy an instance of it and customize whatever you need to.</para> 
    /// <para>You may have more than one type of UIListItem used in the same UIListViewBase.</para> 
    /// <para>Check if UIListViewBase.debugConnections is true, because this method may be called repeatedly if UIListViewBase.debugConnections is set to true.</para>
    /// </summary>
    /// <example> Something like:
    /// <code>
    /// public UIListItemContainer ItemAtIndex(int index)
    /// {
    ///      UIDirectoryItem cacheNode = itemPrefab.Cache<UIDirectoryItem>();
    ///
    ///      cacheNode.SetDataFromMp3Info(MP3_Info.GetByIndex(index));
    ///
    ///      return cacheNode;
    /// }
    /// </code> 
    /// </example>
    /// 
    /// Check if UIListViewBase.debugConnections is true, because this method may be called repeatedly if UIListViewBase.debugConnections is set to true.
    ///
    UIListViewItem ItemAtIndex(int index);



    /// <summary>
    /// 
    /// <para>Using:</para>
    /// <para>Returns a UIListItem to represent the contents of this item. Called if this the item is visible and already exist</para>
    /// <para>Usually you have a UIListItem prefab somewhere in your UI and you just copy an instance of it and customize whatever you need to.</para> 
    /// <para>You may have more than one type of UIListItem used in the same UIListViewBase.</para> 
    /// 
    /// Check if UIListViewBase.debugConnections is true, because this method may be called repeatedly if UIListViewBase.debugConnections is set to true.
    /// </summary>
    /// <example> Something like:
    /// <code>
    /// public UIListItemContainer UpdateItemAtIndex(int index, UIListViewItem item)
    /// {
    ///     var cacheNode = item as UIDirectoryItem;
    ///     cacheNode.SetDataFromMp3Info(MP3_Info.GetByIndex(index));
    ///
    ///     return cacheNode;
    /// }
    /// </code> 
    /// </example>
    /// 
    /// Check if UIListViewBase.debugConnections is true, because this method may be called repeatedly if UIListViewBase.debugConnections is set to true.
    ///
    UIListViewItem UpdateItemAtIndex(int index, UIListViewItem item);
}
