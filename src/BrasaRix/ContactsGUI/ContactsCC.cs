/*
 * Runs a screen that lists contacts in a table of display name and verified yes/no, where the user
 * can add, delete and pick contacts, and passes copies of the picked ones to a done callback that
 * fires once. StartingCB takes the contacts from its startup data or builds its own set, asks for
 * system contacts to be merged in, and refills the table and buttons; the merge callback refills
 * them again when something changed. SkipToAddContactScreen sets a flag so that the next
 * StartingCB call returns straight back instead of showing the list. A set this controller built
 * itself is exited and dropped on Done or Back, while a passed-in set is left alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine;

namespace BrasaRix.ContactsGUI
{
    // For documentation that is not overridden, see the base class.
    public class ContactsCC : ContactsCollectionController
    {
        /// <summary>
        /// Extra data handed to StartingCB; a null OptionalContacts makes StartingCB build its own
        /// contacts set.
        /// </summary>
        public class StartupCBData
        {
            public Contacts OptionalContacts;

            public StartupCBData()
            {
                OptionalContacts = null;
            }

            /// <summary>
            /// A null source leaves OptionalContacts null; otherwise the new object refers to the
            /// same Contacts instance.
            /// </summary>
            public StartupCBData(StartupCBData data)
            {
                if (data != null)
                {
                    OptionalContacts = data.OptionalContacts;
                }
            }
        }

        public delegate void DoneDelegate(List<Contacts.Contact> selectedContacts);
        private Engine.Encryption _encryption;

        private Contacts _contacts;
        /// <summary>
        /// Set only when StartingCB built _contacts itself, so that DoneCB and BackCB know whether
        /// to call Exit on it.
        /// </summary>
        private bool _createdContacts;

        private DoneDelegate _doneCB;

        private List<Contacts.Contact> _lastSelectedContacts;
        
        /// <summary>
        /// Set only by SkipToAddContactScreen and cleared by the next StartingCB call.
        /// </summary>
        private bool _skippedToAddContactScreen;

        public ContactsCC(Engine.GUI.Screens screens, Contacts contacts, Engine.Encryption encryption)
            : base(screens)
        {
            _encryption = encryption;

            _contacts = contacts;

            _lastSelectedContacts = new List<Contacts.Contact>();
        }

        public void SkipToAddContactScreen()
        {
            _skippedToAddContactScreen = true;
            AddCB();
        }

        public override void StartingCB(object extraData)
        {
            // The list screen was never meant to be shown here, so returning from the new-contact
            // screen goes straight back past it.
            if (_skippedToAddContactScreen)
            {
                _skippedToAddContactScreen = false;
                _screens.GoBack();
                return;
            }

            // A StartupCBData whose OptionalContacts is null replaces the current set with null,
            // so a new set gets built below. An object of any other type makes the cast yield
            // null, the access throws, and the error is logged with _contacts unchanged.
            if (extraData != null)
            {
                try
                {
                    StartupCBData data = extraData as StartupCBData;
                    _contacts = data.OptionalContacts;
                }
                catch (Exception ex)
                {
                    Engine.Log.Exception(ex);
                }
            }

            if (_contacts == null)
            {
                _contacts = new Contacts(_program, _encryption);
                _createdContacts = true;
            }

            // The callback can run later and refill the table if system contacts changed anything.
            _contacts.AddSystemContactsIfNeeded(true, true, true, SystemContactsWereUpdatedCB);

            UpdateContactsTabPanel();
            UpdateButtons();
        }

        // Called back when some contacts were created or updated from the system contacts.
        private void SystemContactsWereUpdatedCB(bool systemContactsWereUpdated)
        {
            if (!systemContactsWereUpdated) return;
            // The panel is null when the window has not been built, and there is then nothing to
            // refill.
            if (_mainWinContactsTabPanel == null) return;

            UpdateContactsTabPanel();
            UpdateButtons();
        }

        private void UpdateContactsTabPanel()
        {
            if (_mainWinContactsTabPanel == null) return;
            _mainWinContactsTabPanel.SetPreferences(true, false, true, true, 2, false, 0f);
            if (_contacts.GetNumContacts() > 0)
            {
                int numButtonColumns = 2;
                _mainWinContactsTabPanel.SetNumberOfColumns(numButtonColumns);
                // The name column takes 85 percent of the width and the Verified column takes 15
                // percent.
                _mainWinContactsTabPanel.SetColumnWidthsPercentages(new int[] { 85, 15 });
                _mainWinContactsTabPanel.SetColumnTextsAligns(new Engine.Font.TextAlign[] { Engine.Font.TextAlign.Left, Engine.Font.TextAlign.Center });
                _mainWinContactsTabPanel.SetHeadingTexts(new string[] { "Contact", "Verified" });
                _mainWinContactsTabPanel.SetNumberOfRowsToShow(Engine.GUI.TabPanel.RowsShownType.Normal, null);
                for (int i = 0; i < _contacts.GetNumContacts(); i++)
                {
                    // Row i shows contact i, and DeleteCB and DoneCB rely on this when they map
                    // selected row numbers back to contacts. A null contact leaves the Verified
                    // cell null.
                    _mainWinContactsTabPanel.AddRow(new string[] { _contacts.GetContactDisplayName(i, true), _contacts.GetContact(i)?.Verified.ToYesNo() });
                }
            }
            else
            {
                _mainWinContactsTabPanel.SetNumberOfColumns(1);
                _mainWinContactsTabPanel.ShowHeading(false);
                _mainWinContactsTabPanel.SetNumberOfRowsToShow(Engine.GUI.TabPanel.RowsShownType.Normal, null);
                // A placeholder row, which can't be selected because the panel is disabled below.
                _mainWinContactsTabPanel.AddRow(new string[] { "(no contacts found)" });
            }

            _mainWinContactsTabPanel.Enable(_contacts.GetNumContacts() > 0);
        }

        private void UpdateButtons()
        {
            if (_mainWinContactsTabPanel == null) return;
            List<int> rows = _mainWinContactsTabPanel.GetSelectedRowNumbers();
            int numSelected = 0;
            // A null selection list counts as zero selected rows, which disables Delete and Done.
            if (rows != null) numSelected = rows.Count;

            _mainWinDeleteButton?.Enable(numSelected > 0);
            _mainWinDoneButton?.Enable(numSelected > 0);
        }

        public override void TickCB()
        {
        }

        public override bool ButtonsCallback(Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci)
        {
            if (b == _mainWinDoneButton)
            {
                DoneCB();
            }
            else if (b.IsHideButtonOfParentWindow())
            {
                BackCB();
            }
            else if (b == _mainWinAddButton)
            {
                AddCB();
            }
            else if (b == _mainWinDeleteButton)
            {
                DeleteCB();
            }
            else if (b == _mainWinContactsTabPanel)
            {
                // A change of selection in the table turns Delete and Done on or off.
                UpdateButtons();
            }
            else
            {
                // Returning false tells the caller this controller did not handle the button.
                return false;
            }

            return true;
        }

        public void SetOnDoneCB(DoneDelegate cb)
        {
            _doneCB = cb;
        }

        private void AddCB()
        {
            _screens.GotoScreen(ContactsScreens.ContactsNewScreenId, _contacts);
        }

        private void DeleteCB()
        {
            List<int> rows = _mainWinContactsTabPanel.GetSelectedRowNumbers();
            if (rows.Count <= 0)
            {
                return;
            }

            // If the selected rows arrive in ascending order, this deletes from the end first, so
            // removing one row doesn't shift the indexes still to be deleted.
            rows.Reverse();
            // With one row selected the prompt names that contact, as in Delete contact "Ann"?;
            // with more it reads Delete contacts?.
            _mwin.PopupOkCancel(null, "Delete contact" + (rows.Count == 1 ? " \"" + _contacts.GetContact(rows[0]).GetDisplayName(false) + "\"" : "s") + "?", r =>
            {
                if (r != Engine.GUI.MWin.PopupResult.Ok) return;
                bool somethingWasRemoved = false;
                foreach (int row in rows)
                {
                    if (_contacts.DeleteContact(row)) somethingWasRemoved = true;
                }
                // Passing null keeps the current _contacts, so only the table and buttons are
                // refilled.
                if (somethingWasRemoved) StartingCB(null);
            });
        }

        public void DoneCB()
        {
            _lastSelectedContacts.Clear();
            if (_contacts != null)
            {
                List<int> selectedRowNumbers = _mainWinContactsTabPanel.GetSelectedRowNumbers();
                foreach (int rowNum in selectedRowNumbers)
                {
                    var contact = _contacts.GetContact(rowNum);
                    // Copies are kept because a set this controller built itself is exited just
                    // below.
                    if (contact != null) _lastSelectedContacts.Add(new Contacts.Contact(contact));
                }
            }
            if (_createdContacts)
            {
                _contacts?.Exit();
                _contacts = null;
                _createdContacts = false;
            }
            // The screen is left before the callback runs, so the callback sees the previous
            // screen.
            _mwin.GoBackToPreviousScreen();
            if (_doneCB != null)
            {
                var d = _doneCB;
                // The callback is cleared before it is called, so it fires only once for each
                // SetOnDoneCB.
                _doneCB = null;
                d(_lastSelectedContacts);
            }
        }

        public void BackCB()
        {
            // Back doesn't call the done callback and leaves it set for a later DoneCB.
            _lastSelectedContacts.Clear();
            if (_createdContacts)
            {
                _contacts?.Exit();
                _contacts = null;
                _createdContacts = false;
            }
            _mwin.GoBackToPreviousScreen();
        }
    }
}
