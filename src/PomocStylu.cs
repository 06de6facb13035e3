/*
 * Toggles the selected state of a line identified by DSL_ID and restyles its views to match. The
 * public entry points pick a pair of drawables by Typ (0, 1 or any other value) and pass them to a
 * toggle helper. The helper adds the id to, or removes it from, the shared
 * Biezace.ListaZaznaczonychIDLinijek and applies the selected or the plain drawable accordingly.
 * Calling an entry point twice for the same id therefore returns the line to its first look.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using KDS_Android.Pomocnicze;

namespace KDS_Android
{
    public class PomocStylu
    {
        /// <summary>
        /// Styles both the layout and its parent frame; every Typ outside 0 and 1 falls to the
        /// default pair.
        /// </summary>
        public void NadajStylLinijceHK(ConstraintLayout p_constraintLayout, long DSL_ID, int Typ)
        {
            switch (Typ)
            {
                case 0:
                    NadajResourceLinijceHK(p_constraintLayout, DSL_ID, Resource.Drawable.BackgroundRectPol, Resource.Drawable.BackgroundRectDol); // sala
                    break;
                case 1:
                    NadajResourceLinijceHK(p_constraintLayout, DSL_ID, Resource.Drawable.BackgroundRectPost, Resource.Drawable.BackgroundRectNA);// na wynos
                    break;
                default:
                    NadajResourceLinijceHK(p_constraintLayout, DSL_ID, Resource.Drawable.BackgroundRectPow, Resource.Drawable.BackgroundRectKA); // kiosk
                    break;
            }
        }
        
        public void NadajStylLinijce(ConstraintLayout p_constraintLayout, long DSL_ID, int Typ)
        {
            // Expects the layout's parent to be a FrameLayout; the as-cast gives null otherwise
            // and the next line throws. The parent is cleared on every call because in this
            // variant only the layout itself carries the toggled look.
            FrameLayout m_layout = p_constraintLayout.Parent as FrameLayout;
            m_layout.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
            m_layout.SetPadding(0, 0, 0, 0);
            switch (Typ)
            {
                case 0:
                    NadajResourceLinijce(p_constraintLayout, DSL_ID, Resource.Drawable.BackgroundRectPolOR, Resource.Drawable.BackgroundRectPolOR_bez);//sala
                    break;
                case 1:
                    NadajResourceLinijce(p_constraintLayout, DSL_ID, Resource.Drawable.BackgroundRectPostOR, Resource.Drawable.BackgroundRectPostOR_bez);// na wynos
                    break;
                default:
                    NadajResourceLinijce(p_constraintLayout, DSL_ID, Resource.Drawable.BackgroundRectPowOR, Resource.Drawable.BackgroundRectPowOR_bez);  // kiosk
                    break;
            }
        }
        public void NadajResourceLinijce(ConstraintLayout p_constraintLayout, long DSL_ID, int ResourceZaznaczony, int Resource)
        {
            // Example: the first call for id 42 adds it and shows ResourceZaznaczony tinted with
            // KolorZaznaczonejLinijki; the next call for 42 removes it and shows Resource with a
            // white tint.
            if (!Biezace.CzyListaZaznaczonychZawieraDSLID(DSL_ID))
            {
                lock (Biezace.ListaZaznaczonychIDLinijek)
                    Biezace.ListaZaznaczonychIDLinijek.Add(DSL_ID);
                p_constraintLayout.SetBackgroundResource(ResourceZaznaczony);
                p_constraintLayout.BackgroundTintList = Pomocnicza.KolorZaznaczonejLinijki;
            }
            else
            {
                lock (Biezace.ListaZaznaczonychIDLinijek)
                    Biezace.ListaZaznaczonychIDLinijek.RemoveAll(X => X == DSL_ID);
                p_constraintLayout.SetBackgroundResource(Resource);
                p_constraintLayout.BackgroundTintList = ColorStateList.ValueOf(Color.ParseColor("#FFFFFF"));
            }
        }

        private void NadajResourceLinijceHK(ConstraintLayout p_constraintLayout, long DSL_ID, int ResourceZaznaczony, int Resource)
        {
            // Has the same parent FrameLayout precondition as NadajStylLinijce.
            FrameLayout m_layout = p_constraintLayout.Parent as FrameLayout;
            if (!Biezace.CzyListaZaznaczonychZawieraDSLID(DSL_ID))
            {
                lock (Biezace.ListaZaznaczonychIDLinijek)
                    Biezace.ListaZaznaczonychIDLinijek.Add(DSL_ID);
                // Selected: the parent frame gets the same drawable as the layout, tinted with
                // KolorIkonySpinnera, with 3 px of right padding.
                m_layout.BackgroundTintList = Pomocnicza.KolorIkonySpinnera;
                m_layout.SetPadding(0, 0, 3, 0);
                m_layout.SetBackgroundResource(ResourceZaznaczony);
                p_constraintLayout.SetBackgroundResource(ResourceZaznaczony);
            }
            else
            {
                lock (Biezace.ListaZaznaczonychIDLinijek)
                    Biezace.ListaZaznaczonychIDLinijek.RemoveAll(X => X == DSL_ID);
                // Unselected: the frame goes transparent with no padding, and both views get the
                // plain drawable.
                m_layout.BackgroundTintList = ColorStateList.ValueOf(Color.Transparent);
                m_layout.SetPadding(0, 0, 0, 0);
                m_layout.SetBackgroundResource(Resource);
                p_constraintLayout.SetBackgroundResource(Resource);
            }
        }
    }
}
