/*
 * Shows bills (Rachunek) as tiles, each filled by ViewHolderRachunekGlowny.WpiszDane. ZmienDane
 * either replaces the list and rebinds everything, or diffs old against new with
 * RachunekDiffCallback and dispatches fine-grained updates. In the diff path it calls
 * Dzwiek.Singleton.NoweRachunki when the count or the counted contents changed and the change came
 * from SQL data. OnItemMove and OnItemDismiss implement ITemTouchHelperAdapter. A move swaps two
 * bills and records their new positions in the shared
 * Biezace.ListaZmienionychMiejscRachunkowNaLiscie under Biezace.LockRachunkow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Android.Graphics;
using KDS_Android.Pomocnicze;
using AndroidX.RecyclerView.Widget;
using KDS_Android.ViewHolders;
using Android.Content.Res;
using KDS_Android.Fragmenty;
using KDS_Android.PomocniczeKlasy;

namespace KDS_Android.Recyclers
{
	public class AdapterRachunki : RecyclerView.Adapter, ITemTouchHelperAdapter
	{
		private KoloryRachunkow ObiektKolorow = new KoloryRachunkow();

		/// <summary>
		/// ZmienDane and OnItemMove change this list in place, so any holder of the same reference
		/// sees those changes.
		/// </summary>
		public List<Rachunek> ListaObiektow;

		readonly IOnStartDragListener dragStartListener;

		public Context Context;

		public override void OnViewRecycled(Java.Lang.Object holder)
		{
			base.OnViewRecycled(holder);
		}

		public AdapterRachunki(List<Rachunek> ListaPrzyszla, Context p_Con, IOnStartDragListener dragStartListener)
		{
			ListaObiektow = ListaPrzyszla;
			Context = p_Con;
			this.dragStartListener = dragStartListener;
		}

		public override int ItemCount
		{
			get
			{
				if(ListaObiektow != null)
				{
					return ListaObiektow.Count;
				}
				return 0;
			}
		}

		/// <summary>
		/// Each position gets its own view type, so RecyclerView reuses a holder only at the same
		/// position index. GetItemId likewise returns the position.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public View Widok(ViewGroup parent)
		{
			return LayoutInflater.From(parent.Context).Inflate(Resource.Layout.kafelki_rachunki, parent, false);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			return new ViewHolderRachunekGlowny(Widok(parent));
		}

		/// <summary>
		/// Pads the bottom of the tile's inner list when header, icons and list together reach the
		/// cached screen height. The padding is header plus icon height plus 5. Example: header
		/// 100, icons 40, list 600 against a limit of 700 gives 740, so the bottom padding is 145.
		/// </summary>
		public override void OnViewAttachedToWindow(Java.Lang.Object holder)
		{
			base.OnViewAttachedToWindow(holder);
			if(holder is ViewHolderRachunekGlowny)
			{
				// Zero means not measured yet, and the first attached tile reads the main screen's
				// MeasuredHeight. If that height is still 0, the check repeats on the next attach.
				if(Biezace.WielkoscEkranuNaRachunki == 0)
				{
					Biezace.WielkoscEkranuNaRachunki = Biezace.EkranGlowny.CL_fEkranGlowny.MeasuredHeight;
				}

				ViewHolderRachunekGlowny H_Holder = holder as ViewHolderRachunekGlowny;

				if(H_Holder.p_ConstraintZawartoscRachunku.MeasuredHeight + H_Holder.LinearLayoutIkony.MeasuredHeight +
				H_Holder.p_RecyclerView.MeasuredHeight < Biezace.WielkoscEkranuNaRachunki)
				{
					H_Holder.p_RecyclerView.SetPadding(0, 0, 0, 0);
					return;
				}

				int Wysokosc = H_Holder.p_ConstraintZawartoscRachunku.MeasuredHeight;
				Wysokosc += H_Holder.LinearLayoutIkony.MeasuredHeight;

				H_Holder.p_RecyclerView.SetPadding(0, 0, 0, Wysokosc + 5);
			}
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			// Skips positions beyond a list that has shrunk. A null entry or a holder of another
			// type also leaves the row unbound.
			if(ListaObiektow.Count <= position)
			{
				return;
			}
			Rachunek RachunekObiekt = ListaObiektow[position];

			if(RachunekObiekt == null)
			{
				return;
			}

			ViewHolderRachunekGlowny H_Holder = holder as ViewHolderRachunekGlowny;

			if(H_Holder == null)
			{
				return;
			}

			H_Holder.WpiszDane(RachunekObiekt);
		}

		public void Refresh()
		{
			NotifyDataSetChanged();
		}

		public async Task<bool> ZmienDane(List<Rachunek> ListaZmieniona, bool CzyReakcjaNaDaneSQL, bool CzyZmianaFull)
		{
			// A full change skips diffing and never calls NoweRachunki.
			if(CzyZmianaFull)
			{
				ListaObiektow.Clear();
				ListaObiektow.AddRange(ListaZmieniona);
				NotifyDataSetChanged();
				return true;
			}

			bool CzyRozniaSieIloscia = ListaZmieniona.Count != ListaObiektow.Count;

			RachunekDiffCallback Preparowanie = new RachunekDiffCallback(ListaObiektow, ListaZmieniona);
			// Reset here because AreContentsTheSame increments it while CalculateDiff runs.
			Preparowanie.IloscZmienionych = 0;
			DiffUtil.DiffResult DiffResult = DiffUtil.CalculateDiff(Preparowanie);

			if(!CzyRozniaSieIloscia)
			{
				CzyRozniaSieIloscia = Preparowanie.IloscZmienionych > 0;
			}

			// The list must be replaced after CalculateDiff, which reads both lists, and before
			// DispatchUpdatesTo, so RecyclerView rebinds from the new content.
			ListaObiektow.Clear();
			ListaObiektow.AddRange(ListaZmieniona);
			DiffResult.DispatchUpdatesTo(this);

			// The non-short-circuit & evaluates both flags. The call happens only for SQL-driven
			// changes where the count or the counted contents differ.
			if(CzyRozniaSieIloscia & CzyReakcjaNaDaneSQL)
			{
				Dzwiek.Singleton.NoweRachunki();
			}
			return true;
		}

		//true = przenieslo, false = nie przenieslo
		public bool OnItemMove(int fromPosition, int toPosition)
		{
			// Moves are refused while Biezace.CzyWykonane is set. When pins are shown, both bills
			// must be pinned; otherwise a toast is posted on the UI thread and the move is
			// refused.
			if(Biezace.CzyWykonane)
			{
				return false;
			}

			if(Biezace.CzyPokazywacPinezke)
			{
				if(!Biezace.ListaPrzypietychRachunkow.Contains(ListaObiektow[fromPosition].DSR_ID) ||
				!Biezace.ListaPrzypietychRachunkow.Contains(ListaObiektow[toPosition].DSR_ID))
				{
					Pomocnicza.MainActivity.RunOnUiThread(() =>
					{
						Pomocnicza.DisplayToast(NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Nie można wykonać operacji na nie przypiętym rachunku"), null);
					});
					return false;
				}
			}

			if(fromPosition >= ListaObiektow.Count || toPosition >= ListaObiektow.Count)
			{
				return false;
			}

			// Exchanges the two entries. With adjacent positions, as in a single drag step, this
			// is the same as a move.
			Rachunek Temp = ListaObiektow[fromPosition];
			ListaObiektow[fromPosition] = ListaObiektow[toPosition];
			ListaObiektow[toPosition] = Temp;

			lock(Biezace.LockRachunkow) // słownik miejsc jest podmieniany przy odświeżeniu rachunków pod tą blokadą
			{
				UpdateChangedListPosition(fromPosition);
				UpdateChangedListPosition(toPosition);
			}

			NotifyItemMoved(fromPosition, toPosition);
			return true;
		}

		/// <summary>
		/// Maps a list position to the DSR_ID now at that position, overwriting any earlier entry
		/// for the same position.
		/// </summary>
		private void UpdateChangedListPosition(int position)
		{
			long ID = ListaObiektow[position].DSR_ID;
			if(Biezace.ListaZmienionychMiejscRachunkowNaLiscie.ContainsKey(position))
			{
				Biezace.ListaZmienionychMiejscRachunkowNaLiscie[position] = ID;
				return;
			}
			Biezace.ListaZmienionychMiejscRachunkowNaLiscie.Add(position, ID);
		}

		/// <summary>
		/// Removes nothing from the list and only rebinds all rows, so the item stays.
		/// </summary>
		public void OnItemDismiss(int position)
		{
			NotifyDataSetChanged();
		}
	}
}
