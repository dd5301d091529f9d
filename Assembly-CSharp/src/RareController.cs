/*
 * Star rating display. Initialize gathers the UISprite children in name order, and Redraw enables
 * as many of them as the rank; rank 3 with 5 stars lights the first three. Rank 0 or below shows
 * none, and a rank above the star count shows them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RareController : UIComponent
{
        private List<UISprite> starList;

        private int rank;

        protected override void Initialize()
        {
                this.starList = new List<UISprite>();
                for (int i = 0; i < base.cachedTransform.childCount; i++)
                {
                        UnityEngine.Transform child = base.cachedTransform.GetChild(i);
                        UISprite component = child.GetComponent<UISprite>();
                        if (component != null)
                        {
                                this.starList.Add(component);
                        }
                }
                this.starList.Sort(new Comparison<UISprite>(this.SortName));
        }

        protected override void Destroy()
        {
        }

        /// <summary>
        /// Ordering is by string comparison, so "Star10" sorts before "Star2".
        /// </summary>
        private int SortName(UISprite itemA, UISprite itemB)
        {
                return itemA.gameObject.name.CompareTo(itemB.gameObject.name);
        }

        public int Rank
        {
                get
                {
                        return this.rank;
                }
                set
                {
                        // Setting the same rank skips the redraw.
                        if (this.rank == value)
                        {
                                return;
                        }
                        this.rank = value;
                        this.Invalidate(false);
                }
        }

        protected override void Redraw()
        {
                for (int i = 0; i < this.starList.Count; i++)
                {
                        this.starList[i].enabled = (i < this.rank);
                }
        }
}
