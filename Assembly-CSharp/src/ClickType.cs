/// <summary>
/// Implicit values from 0.
/// </summary>
public enum ClickType
{
    Select, //選擇
    Cancel, //選擇過後，點擊已選擇按鈕取消選擇
}
