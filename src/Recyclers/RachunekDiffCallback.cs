/*
 * DiffUtil callback for Rachunek lists, used by AdapterRachunki.ZmienDane. Items match by DSR_ID,
 * and their contents are equal only when CompareTo returns 0. IloscZmienionych counts differing
 * pairs, so the caller must reset it before CalculateDiff.
 */
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using KDS_Android.Pomocnicze;

namespace KDS_Android.Recyclers
{
	public class RachunekDiffCallback : DiffUtil.Callback
	{
		private readonly List<Rachunek> oldList;
		private readonly List<Rachunek> newList;

		public int IloscZmienionych { get; set; }

		public RachunekDiffCallback(List<Rachunek> oldList, List<Rachunek> newList)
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
			return oldList[oldItemPosition].DSR_ID == newList[newItemPosition].DSR_ID;
		}

		public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
		{
			// Any nonzero result reports changed contents, so the tile is rebound. A result of
			// 1000 is not counted: a result of 1 raises IloscZmienionych, while 1000 leaves it
			// unchanged.
			int Wynik = oldList[oldItemPosition].CompareTo(newList[newItemPosition]);
			bool CzySa = Wynik == 0;

			switch(Wynik)
			{
				case 0:
				break;
				case 1000:
				break;

				default:
					IloscZmienionych++;
				break;
			}

			return CzySa;
		}
	}
}
