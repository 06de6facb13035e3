/*
 * DiffUtil callback for two Linijka lists. Items match by DSL_ID and their contents are equal when
 * CompareTo returns 0. Any differing pair seen during diffing sets CzyZmieniono, which nothing
 * here clears, so the caller reads it after CalculateDiff.
 */
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;

namespace KDS_Android.Recyclers
{
	public class LinijkaDiffCallback : DiffUtil.Callback
	{
		private readonly List<Linijka> oldList;
		private readonly List<Linijka> newList;

		public bool CzyZmieniono {get; set;}

		public LinijkaDiffCallback(List<Linijka> oldList, List<Linijka> newList)
		{
			this.oldList = oldList;
			this.newList = newList;
		}

		public override int OldListSize
		{
			get
			{
				return oldList.Count;
			}
		}

		public override int NewListSize
		{
			get
			{
				return newList.Count;
			}
		}

		public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
		{
			return oldList[oldItemPosition].DSL_ID == newList[newItemPosition].DSL_ID;
		}

		/// <summary>
		/// DiffUtil calls this only for pairs that AreItemsTheSame has already matched.
		/// </summary>
		public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
		{
			bool CzyTakie = oldList[oldItemPosition].CompareTo(newList[newItemPosition]) == 0;
			if(!CzyTakie)
			{
				CzyZmieniono = true;
			}
			return CzyTakie;
		}
	}
}
