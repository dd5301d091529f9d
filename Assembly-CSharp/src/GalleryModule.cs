using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Card;
using DivinaMProtocol.Common;

/// <summary>
/// The card gallery: fragments held per gallery entry (gallery id = card id), from the gallery
/// data reply, which sends only what changed since the last update time.
/// </summary>
public class GalleryModule : ModuleBase<GalleryModule>
{
    private readonly Dictionary<int, int> fragments = new Dictionary<int, int>();
    private int updateTime;

    public void GetGalleryDataFromServer(Action onUpdated)
    {
        SendCommand(new GalleryDataReq { m_nUpdateTime = updateTime }, evt =>
        {
            GalleryDataRes res = evt.data as GalleryDataRes;
            if (res != null && res.m_GalleryList != null)
            {
                foreach (GalleryData data in res.m_GalleryList)
                    fragments[data.m_iGalleryID] = data.m_iFragment;
                updateTime = res.m_nUpdateTime;
            }
            if (onUpdated != null)
                onUpdated();
        });
    }

    /// <summary>The fragments of the card's entry, -1 when it has no entry.</summary>
    public int GetFragmentByCardID(int cardId)
    {
        int num;
        return fragments.TryGetValue(ConstDataUtil.FullToHalf(cardId), out num) ? num : -1;
    }

    public int GetFragmentByGalleryID(int galleryId)
    {
        return Math.Max(GetFragmentByCardID(galleryId), 0);
    }

    public void UpdateCardFragment(int cardId, int value)
    {
        fragments[ConstDataUtil.FullToHalf(cardId)] = value;
    }
}
