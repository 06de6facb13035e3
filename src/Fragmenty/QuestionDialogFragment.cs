/*
 * Dialog that lets the user pick one answer from a spinner and reports the choice to the fragment
 * that opened it. NewInstance puts the question id, the answers and the preselected answer into
 * the arguments Bundle, and OnCreate reads them back. OK returns the chosen text and its index.
 * Cancel returns the marker "EXITFROMQUESTION" with index -1, so the caller can tell a cancel from
 * a choice by the index.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using System.Collections.Generic;
using System.Linq;

namespace KDS_Android.Fragmenty
{
    /// <summary>
    /// Okienko wyboru jednej z podanych odpowiedzi. Wybraną odpowiedź (albo "EXITFROMQUESTION" po rezygnacji) dostaje fragment, który zadał pytanie.
    /// </summary>
    public class QuestionDialogFragment : DialogFragment
    {
        private const string ARG_Pytanie = "pytanie";
        private const string ARG_Odpowiedzi = "odpowiedzi";
        private const string ARG_Wybrany = "wybrany";
        private int QuestionID;
        private List<string> ListaOdpowiedzi = new List<string>();
        private string Wybrany = string.Empty;

        private Spinner spinnerOdpowiedzi;
        private AppCompatButton buttonWybierz;
        private AppCompatButton buttonRezygnuj;

        public interface IQuestionDialogListener
        {
            void OnAnswerSelected(int questionID, string selectedAnswer, int selectedItem);
        }

        // pytanie zadaje fragment (ChildFragmentManager), więc to on odbiera odpowiedź
        private IQuestionDialogListener Listener => ParentFragment as IQuestionDialogListener;

        public static QuestionDialogFragment NewInstance(int QuestionID, List<string> ListaOdpowiedzi, string wybrany)
        {
            var fragment = new QuestionDialogFragment();
            var args = new Bundle();
            args.PutInt(ARG_Pytanie, QuestionID);
            args.PutStringArrayList(ARG_Odpowiedzi, ListaOdpowiedzi);
            args.PutString(ARG_Wybrany, wybrany);
            fragment.Arguments = args;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
            {
                QuestionID = Arguments.GetInt(ARG_Pytanie);
                // A missing answers array becomes an empty list, so the adapter and the range
                // check never see null.
                ListaOdpowiedzi = Arguments.GetStringArrayList(ARG_Odpowiedzi)?.ToList() ?? new List<string>();
                Wybrany = Arguments.GetString(ARG_Wybrany);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.questiondialogfragment, container, false);
            spinnerOdpowiedzi = view.FindViewById<Spinner>(Resource.Id.spinnerOdpowiedzi);
            buttonWybierz = view.FindViewById<AppCompatButton>(Resource.Id.buttonWybierz);
            buttonRezygnuj = view.FindViewById<AppCompatButton>(Resource.Id.buttonRezygnuj);

            buttonWybierz.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("OK");
            buttonRezygnuj.Text = NazwyZTlumaczeniem.NazwaPoTlumaczeniu("Anuluj");

            var adapter = new ArrayAdapter<string>(Context, Resource.Layout.layout_spinner, ListaOdpowiedzi);
            adapter.SetDropDownViewResource(Resource.Layout.layout_spinner_dropdown);
            spinnerOdpowiedzi.Adapter = adapter;
            // IndexOf gives -1 when the preselected answer is absent, and Max clamps that to 0.
            // For example, answers [A, B, C] with "D" preselected shows A.
            spinnerOdpowiedzi.SetSelection(System.Math.Max(0, ListaOdpowiedzi.IndexOf(Wybrany)));

            buttonWybierz.Click += (sender, e) =>
            {
                // For an ArrayAdapter the item id equals the item's position, so it is used as the
                // list index. If the list is empty, the check against Count returns without
                // closing the dialog.
                int Pozycja = (int)spinnerOdpowiedzi.SelectedItemId;
                if (Pozycja < 0 || Pozycja >= ListaOdpowiedzi.Count)
                {
                    return;
                }
                // The listener is captured before Dismiss, so the callback does not depend on
                // ParentFragment while the dialog is being removed.
                var p_Listener = Listener;
                Dismiss();
                p_Listener?.OnAnswerSelected(QuestionID, ListaOdpowiedzi[Pozycja], Pozycja);
            };

            buttonRezygnuj.Click += (sender, e) =>
            {
                var p_Listener = Listener;
                Dismiss();
                // -1 signals that no item was chosen.
                p_Listener?.OnAnswerSelected(QuestionID, "EXITFROMQUESTION", -1);
            };

            return view;
        }
    }
}
