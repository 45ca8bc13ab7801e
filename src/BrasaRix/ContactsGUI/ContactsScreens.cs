using System.Linq;

namespace BrasaRix.ContactsGUI
{
    // This class holds the screens (classes that inherit from Engine.GUI.MWin.Callbacks) that are used
    // for the Contacts in this namespace.
    // For documentation that is not overridden, see the base class.
    public class ContactsScreens
    {
        public static readonly Engine.FourCharId ContactsScreenId = new Engine.FourCharId("CONL");
        public static readonly Engine.FourCharId ContactsNewScreenId = new Engine.FourCharId("CONN");

        private Engine.GUI.Screens _screens;
        private ContactsCC _contactsCC;
        private NewCC _newCC;

        public ContactsScreens(Engine.GUI.Screens screens, Contacts optionalContacts, Engine.Encryption encryption)
        {
            _screens = screens;

            _contactsCC = new ContactsCC(screens, optionalContacts, encryption);
            _newCC = new NewCC(screens);
        }

        public bool AddScreens()
        {
            // Both screens must be registered before either Goto method can succeed.
            if (_screens == null || _contactsCC == null)
            {
                Engine.Log.ErrorNotSetup();
                return false;
            }
            if (!_screens.AddScreen(ContactsScreenId, _contactsCC))
            {
                // Clearing the controller makes later Goto calls fail instead of going to a screen
                // that was never added.
                _contactsCC = null;
                return false;
            }
            if (!_screens.AddScreen(ContactsNewScreenId, _newCC))
            {
                _newCC = null;
                return false;
            }
            return true;
        }

        // Goes to the contacts screen, so the user can pick existing contacts or add new ones.
        public bool GotoContactsScreen(ContactsCC.StartupCBData startupCBData, ContactsCC.DoneDelegate screenDoneCB = null)
        {
            if (_contactsCC == null || _screens == null)
            {
                Engine.Log.ErrorNotSetup();
                return false;
            }
            if (!_screens.AreOn())
            {
                Engine.Log.Error("Screens are not on.");
                return false;
            }
            // Set before navigating, because StartingCB of the contacts screen runs during
            // GotoScreen.
            _contactsCC.SetOnDoneCB(screenDoneCB);
            _screens.GotoScreen(ContactsScreenId, startupCBData);
            return true;
        }

        // This is for adding new contacts.
        public bool GotoNewContactScreen(ContactsCC.StartupCBData startupCBData, ContactsCC.DoneDelegate screenDoneCB = null)
        {
            if (_newCC == null)
            {
                Engine.Log.ErrorNotSetup();
                return false;
            }
            // The list screen is entered first so it sits beneath the add screen; returning from
            // the add screen then passes through it and back out.
            if (!GotoContactsScreen(startupCBData, screenDoneCB)) return false;
            // The done callback is still set, so it fires only if the user later chooses Done on
            // the list screen.
            _contactsCC.SkipToAddContactScreen();
            return true;
        }
    }
}
