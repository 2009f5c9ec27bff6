/*
 * RefString is a bindable ID and text pair, and ComboListRefDico holds a choice list with a
 * current selection; both raise PropertyChanged on every set. The Init overloads append to the
 * current choice list without clearing it, while SetListChoice replaces its contents and keeps the
 * selection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
	public class RefString : IRefString, INotifyPropertyChanged
	{
		private string _id;
		private string _value;

		public string ID {
			get {
				return _id;
			}
			set {
				_id = value;
				OnPropertyChanged ("ID");
			}
		}

		public string Value {
			get {
				return _value;
			}
			set {
				_value = value;
				OnPropertyChanged ("Value");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged (string name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) {
				handler (this, new PropertyChangedEventArgs (name));
			}
		}

		public RefString ()
		{
		}
	}

	public class ComboListRefDico : IComboListRefDico, INotifyPropertyChanged
	{
		private ObservableCollection<IRefString> _listStrings = new ObservableCollection<IRefString>();
		IRefString selection;

		public ComboListRefDico ()
		{
		}

		/// <summary>
		/// Appends every choice after setting the selection; listChoice must not be null.
		/// </summary>
		public void Init (IRefString oSelection, IRefString[] listChoice)
		{
			Selection = oSelection;
			for (int i = 0; i < listChoice.Length; i++) {
				_listStrings.Add (listChoice [i]);
			}
		}

		public void Init (IRefString oSelection)
		{
			Selection = oSelection;
		}

		/// <summary>
		/// The index is applied only when it is below the array length, otherwise Selection stays
		/// as it was. For example, index 3 with three choices keeps the old selection, while index
		/// 1 selects the second choice.
		/// </summary>
		public void Init (int idElemnt, IRefString[] listChoice)
		{
			if (idElemnt < listChoice.Length) {
				Selection = listChoice [idElemnt];
			}
			for (int i = 0; i < listChoice.Length; i++) {
				_listStrings.Add (listChoice [i]);
			}
		}

		/// <summary>
		/// The selection is saved before Clear and reapplied after the refill, since clearing a
		/// bound list can change Selection through the binding. On a null or empty list the choices
		/// stay empty and the saved selection is not reapplied.
		/// </summary>
		public void SetListChoice(List<IRefString> listChoice)
		{
			IRefString sel = Selection;
			this.ListChoice.Clear ();
			if (listChoice == null || listChoice.Count == 0)
				return;
			
			foreach (IRefString r in listChoice) {
				this.ListChoice.Add (r);
			}
			Selection = sel;
		}
		/// <summary>
		/// A null or empty list returns before the selection is set, so Selection is left
		/// untouched.
		/// </summary>
		public void Init (IRefString oSelection, List<IRefString> listChoice)
		{
			if (listChoice == null || listChoice.Count == 0)
				return;
			foreach (IRefString r in listChoice) {
				_listStrings.Add (r);
			}
			Selection = oSelection;

		}

		public IRefString Selection {
			get {
				return selection;
			}
			set {
				selection = value;
				OnPropertyChanged ("Selection");
			}
		}

		/// <summary>
		/// The setter swaps the backing collection, and later Init and SetListChoice calls work on
		/// the replacement.
		/// </summary>
		public ObservableCollection<IRefString> ListChoice {
			get {
				return _listStrings;
			}
			set {
				_listStrings = value;
				OnPropertyChanged ("ListChoice");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged (string name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) {
				handler (this, new PropertyChangedEventArgs (name));
			}
		}
	}
}
