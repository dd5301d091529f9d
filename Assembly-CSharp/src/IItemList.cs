/*
 * List contract holding data, selection and position, and forwarding item clicks from renderers.
 */
using UnityEngine;
using System.Collections;

public interface IItemList
{
    IList DataProvider { get; set; }
    int SelectedIndex { get; set; }
    object SelectedItem { get; set; }
    int Position { get; set; }

    void DispatchItemClick(object data);
}
