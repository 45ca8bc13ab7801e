/*
 * Keeps an in-memory list of email contacts, stored as a JSON file, and can import the device's
 * email contacts on Android once read-contacts permission is granted. The file is written through
 * the encryption object when one is supplied, otherwise as plain JSON. The constructor loads the
 * file at once; AddContact validates and appends entries, and callers refer to contacts by their
 * index in the list. Importing runs through AddSystemContactsIfNeeded, which either imports
 * straight away or leaves the work to the permission callback; the two share the stored save flag
 * and completion callback. A flag recording that an import was attempted is saved with the list
 * and restored on load.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Provider;
using Engine;
using Engine.Android;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BrasaRix
{
    public class Contacts
    {
        /// <summary>
        /// The argument is true only when the import added at least one contact.
        /// </summary>
        public delegate void AfterGotSystemContactsCB(bool systemContactsWereUpdated);

        /// <summary>
        /// SystemEntry is set from AddContact's isASystemContact argument, which the import passes
        /// as true.
        /// </summary>
        public class Contact
        {
            [Obfuscation]
            public string Email;
            [Obfuscation]
            public string FirstName;
            [Obfuscation]
            public string LastName;
            [Obfuscation]
            public string DisplayName;
            [Obfuscation]
            public bool SystemEntry;
            [Obfuscation]
            public bool Verified;

            public Contact()
            {
            }

            /// <summary>
            /// Copies every field one by one into the new Contact.
            /// </summary>
            public Contact(Contact src)
            {
                Email = src.Email;
                FirstName = src.FirstName;
                LastName = src.LastName;
                DisplayName = src.DisplayName;
                SystemEntry = src.SystemEntry;
                Verified = src.Verified;
            }

            public string GetDisplayName(bool showEmailAlso)
            {
                string extra = "";
                if (showEmailAlso)
                    extra = " (" + Email + ")";

                if (DisplayName.HasContent())
                    return DisplayName + extra;

                if (FirstName.HasContent() && LastName.HasContent())
                    return FirstName + " " + LastName + extra;

                if (FirstName.HasContent())
                    return FirstName + extra;

                return LastName + extra;
            }

            public string GetVerifyCode()
            {
                int[] letterValues = new int[] { 1, 1, 1, 1 };

                for (int i = 0; i < 4; i++)
                {
                    if (Email.HasContent() && Email.Length > i)
                        letterValues[i] = Email[i];
                    else if (FirstName.HasContent() && FirstName.Length > i)
                        letterValues[i] = FirstName[i];
                    else if (LastName.HasContent() && LastName.Length > i)
                        letterValues[i] = LastName[i];
                }

                for (int i = 0; i < 4; i++)
                {
                    if (letterValues[i] >= 'a' && letterValues[i] <= 'z')
                        letterValues[i] = (letterValues[i] - 'a') / 3 + 1; // Between a (97) to z (122) that corresponds to 1 through 9.
                    else if (letterValues[i] >= 'A' && letterValues[i] <= 'Z')
                        letterValues[i] = (letterValues[i] - 'A') / 3 + 1;
                }

                // Values left outside 0 to 9 are raw character codes of non-letters (for example
                // '@' is 64), so the default '1' stays for them.
                char[] chars = new char[] { '1', '1', '1', '1' };
                for (int i = 0; i < 4; i++)
                {
                    if (letterValues[i] >= 0 && letterValues[i] <= 9)
                        chars[i] = (char)('0' + letterValues[i]);
                }

                return new string(chars);
            }

            public override string ToString()
            {
                return GetDisplayName(true);
            }
        }

        /// <summary>
        /// Shape of the saved file: the list plus the flag telling whether a system import has
        /// already been attempted.
        /// </summary>
        [Obfuscation]
        private class ContactFile
        {
            public List<Contact> Contacts;
            public bool SystemContactsRetreived;
        }

        private Engine.Program _program;
        private Engine.Encryption _encryption;
        private List<Contact> _contacts;

        /// <summary>
        /// Set after an import attempt, even when permission was refused. Load restores it from the
        /// file, so onlyIfNotCalledBefore also holds across runs.
        /// </summary>
        private bool _gotSystemContacts;

        /// <summary>
        /// Compared against the email after it has been trimmed.
        /// </summary>
        public const int EMAIL_MAX_LENGTH = 254;

        public Contacts(Engine.Program program, Engine.Encryption encryption)
        {
            _program = program;
            _encryption = encryption;
            _contacts = new List<Contact>();

            // Runs while _contacts is still empty, so loaded entries are only checked against each
            // other.
            Load();
        }

        /// <summary>
        /// These two are shared with GotContactsPermissionResultCB_Android, which reads them when
        /// the permission answer arrives; a second call before then replaces them.
        /// </summary>
        private bool _saveSystemContacts;
        private AfterGotSystemContactsCB _afterGotSystemContactsCB;

        /// <summary>
        /// When onlyIfNotCalledBefore is set and an import was already attempted, the callback gets
        /// false at once. Otherwise the import runs now if permission is already granted. The file
        /// is saved only when saveContacts is set and something was added.
        /// </summary>
        public void AddSystemContactsIfNeeded(bool onlyIfNotCalledBefore, bool switchToWindowedModeIfNeeded, bool saveContacts, AfterGotSystemContactsCB afterGotSystemContactsCB)
        {
            if (onlyIfNotCalledBefore && _gotSystemContacts)
            {
                afterGotSystemContactsCB?.Invoke(false);
                return;
            }

            bool updated = false;
            _saveSystemContacts = saveContacts;
            _afterGotSystemContactsCB = afterGotSystemContactsCB;

            bool? permResult = Engine.Android.Utils.GetReadContactsPermission(GotContactsPermissionResultCB_Android);
            // When the permission call returns null, this returns without calling back. The
            // import, save and callback are left to GotContactsPermissionResultCB_Android.
            if (!permResult.HasValue)
            {
                _gotSystemContacts = true;
                return;
            }

            if (permResult.Value)
                updated = UpdateFromSystemContacts_Android();

            _gotSystemContacts = true;

            if (updated && _saveSystemContacts)
                Save();

            _afterGotSystemContactsCB?.Invoke(updated);
        }


        /// <summary>
        /// Repeats the import, save and notify steps of AddSystemContactsIfNeeded for a permission
        /// answer that comes later; a refusal reports false without saving.
        /// </summary>
        private void GotContactsPermissionResultCB_Android(bool granted)
        {
            if (!granted)
            {
                _afterGotSystemContactsCB?.Invoke(false);
                return;
            }

            bool updated = UpdateFromSystemContacts_Android();

            if (updated && _saveSystemContacts)
                Save();

            _afterGotSystemContactsCB?.Invoke(updated);
        }

        /// <summary>
        /// Adds each system contact without saving per entry, so the caller saves once. Entries
        /// that AddContact rejects, such as duplicates by email, are logged and skipped. Returns
        /// true if any were added.
        /// </summary>
        private bool UpdateFromSystemContacts_Android()
        {
            IEnumerable<Contact> systemContacts = GetSystemContacts_Android();
            if (systemContacts == null)
                return false;

            bool anyAdded = false;

            foreach (var systemContact in systemContacts)
            {
                // Only first name, last name and email are passed, so the DisplayName built by
                // GetSystemContacts_Android is not kept.
                int num = AddContact(systemContact.FirstName, systemContact.LastName, systemContact.Email, true, false, out var errorDescription);
                if (num >= 0)
                    anyAdded = true;
                else
                    Log.Warning("Contact not added: " + errorDescription);
            }

            return anyAdded;
        }

        /// <summary>
        /// Queries the email data rows, so a person with two addresses yields two contacts. Returns
        /// null when the query fails or throws; a single row that throws is logged and skipped.
        /// </summary>
        public IEnumerable<Contact> GetSystemContacts_Android()
        {
            try
            {
                ICursor cursor = Application.Context.ContentResolver.Query(ContactsContract.CommonDataKinds.Email.ContentUri, null, null, null, null);
                if (cursor == null)
                {
                    Log.Error("Could not get system contacts.");
                    return null;
                }

                List<Contact> systemContacts = new List<Contact>();

                while (cursor.MoveToNext())
                {
                    try
                    {
                        var displayName = cursor.GetString(cursor.GetColumnIndex("display_name"));
                        var emailAdress = cursor.GetString(cursor.GetColumnIndex("data1"));

                        // Only the first two space-separated words are used: "Mary Ann Smith"
                        // gives FirstName "Mary" and LastName "Ann".
                        var names = displayName.Split(' ');

                        Contact contact = new Contact();
                        contact.DisplayName = displayName;
                        contact.FirstName = names[0];
                        if (names.Length > 1)
                            contact.LastName = names[1];

                        contact.Email = emailAdress;

                        systemContacts.Add(contact);
                    }
                    catch (Exception exc1)
                    {
                        Log.Exception(exc1);
                    }
                }
                cursor.Close();
                cursor.Dispose();

                return systemContacts;
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
                return null;
            }
        }

        public int GetNumContacts()
        {
            return _contacts.Count;
        }

        /// <summary>
        /// Indexes follow the order of _contacts; an out-of-range index is logged and gives null.
        /// </summary>
        public Contact GetContact(int num)
        {
            if (num < 0 || num >= _contacts.Count)
            {
                Log.Error("Bad num: " + num);
                return null;
            }

            return _contacts[num];
        }

        public string GetContactDisplayName(int num, bool showEmailAlso)
        {
            var c = GetContact(num);
            if (c == null)
                return null;

            return c.GetDisplayName(showEmailAlso);
        }

        /// <summary>
        /// Checks run in this order: email present, trimmed email no longer than EMAIL_MAX_LENGTH,
        /// email valid, trimmed first name present, email not already in the list. Each failure
        /// returns -1 with a localized message in errorDescription. On success the contact is
        /// appended and its index, always the last one, is returned.
        /// </summary>
        public int AddContact(string firstName, string lastName, string emailAddress, bool isASystemContact, bool saveFile, out string errorDescription)
        {
            errorDescription = null;

            if (emailAddress.IsEmpty())
            {
                errorDescription = Languages.LSE("Contacts_EmailMissing", "You must provide an email address.", false)?.Text;
                return -1;
            }
            emailAddress = emailAddress.Trim();
            if (emailAddress.Length > EMAIL_MAX_LENGTH)
            {
                errorDescription = Languages.LSE("Contacts_EmailTooLong", "The email address is too long.", false)?.Text;
                return -1;
            }
            if (!Misc.IsEmailAddressValid(emailAddress, -1))
            {
                errorDescription = Languages.LSE("Contacts_EmailNotValid", "The email address is not valid.", false)?.Text;
                return -1;
            }

            firstName = firstName.Trim();
            if (firstName.IsEmpty())
            {
                errorDescription = Languages.LSE("Contacts_FirstNameMissing", "You must provide a first name.", false)?.Text;
                return -1;
            }

            // The last name is optional and is trimmed only when it has content.
            if (lastName.HasContent())
                lastName = lastName.Trim();

            if (_contacts.Where(x => x.Email.Is(emailAddress)).FirstOrDefault() != null)
            {
                errorDescription = Languages.LSE("Contacts_EmailAlreadyExists", "A contact with that email address already exists.", false)?.Text;
                return -1;
            }

            _contacts.Add(new Contact
            {
                FirstName = firstName,
                LastName = lastName,
                Email = emailAddress,
                SystemEntry = isASystemContact
            });

            if (saveFile)
                Save();

            return _contacts.Count - 1;
        }

        /// <summary>
        /// Removing an entry shifts every later contact down by one, so indexes past num that
        /// callers hold point to a different contact afterwards. Saves at once.
        /// </summary>
        public bool DeleteContact(int num)
        {
            if (num < 0 || num >= _contacts.Count)
            {
                Log.Error("Bad num " + num);
                return false;
            }

            try
            {
                _contacts.RemoveAt(num);
                Save();

                return true;
            }
            catch (Exception exc)
            {
                Log.Exception(exc);
                return false;
            }
        }

        /// <summary>
        /// Walks the list by index through GetContact, counting entries whose Verified flag is set.
        /// </summary>
        public int GetNumberOfVerifiedContacts()
        {
            int num = 0;
            for (var i = 0; i < GetNumContacts(); i++)
            {
                if (GetContact(i).Verified)
                    num++;
            }

            return num;
        }

        /// <summary>
        /// Returns false when the file is missing, the encrypted read fails or nothing is parsed.
        /// Otherwise it restores the import flag and merges entries through AddContactIfNotPresent.
        /// </summary>
        private bool Load()
        {
            var filename = GetFilename();
            // GetFilename is called here without creating the folder, so when the shared folder
            // does not exist yet the path falls back to the app data folder.
            if (!File.Exists(filename))
                return false;

            ContactFile contactFile;

            if (_encryption != null)
            {
                contactFile = _encryption.ReadJson<ContactFile>(filename, out bool readOk);
                if (!readOk)
                    return false;
            }
            else
                contactFile = File.ReadJsonFromFile<ContactFile>(filename);

            if (contactFile == null)
                return false;

            _gotSystemContacts = contactFile.SystemContactsRetreived;

            if (contactFile.Contacts != null)
            {
                foreach (var contact in contactFile.Contacts)
                    AddContactIfNotPresent(contact);
            }

            return true;
        }

        /// <summary>
        /// Entries missing a display name or an email are dropped. An entry is also dropped when
        /// its email, ignoring case, matches an existing entry.
        /// </summary>
        private void AddContactIfNotPresent(Contact contact)
        {
            if (contact == null)
            {
                Log.ErrorBadParameters();
                return;
            }

            // An entry with only a first or only a last name still has a display name here.
            var displayName = contact.GetDisplayName(false);

            if (displayName.HasContent() && contact.Email.HasContent())
            {
                if (_contacts.Where(x => x.Email.IsCaseInsensitiveForCurrentCulture(contact.Email)).FirstOrDefault() == null)
                    _contacts.Add(contact);
            }
        }

        /// <summary>
        /// With no contacts the file is deleted rather than written, so the import flag is not kept
        /// and the next Load leaves it false.
        /// </summary>
        public bool Save()
        {
            // Creating the folder here means Save may target the shared folder even when Load,
            // which does not create it, read from the app data folder.
            var filename = GetFilename(true);

            if (_contacts.Count == 0)
            {
                // Delete file if it exists
                if (File.Exists(filename))
                    File.Delete(filename, true);

                return true;
            }

            ContactFile contactFile = new ContactFile { Contacts = _contacts, SystemContactsRetreived = _gotSystemContacts };

            if (_encryption != null)
                return _encryption.WriteJson(filename, contactFile);
            else
                return File.WriteJsonToFile(filename, contactFile);
        }

        /// <summary>
        /// Uses the private shared folder when the program reports one and it exists; otherwise the
        /// app data folder.
        /// </summary>
        private string GetFilename(bool createFolderIfNeeded = false)
        {
            string dataPath;

            if (_program.IsPrivateSharedDataFolderAvailable())
            {
                dataPath = _program.GetPrivateSharedDataFolder(createFolderIfNeeded);
                if (dataPath == null || !File.DirectoryExists(dataPath))
                {
                    Log.Warning("Using program data folder instead of common one.");
                    dataPath = _program.GetAppDataFolder();
                }
            }
            else
                dataPath = _program.GetAppDataFolder();

            return dataPath + "/Contacts.dat";
        }

        /// <summary>
        /// Clears only the in-memory list; nothing is saved or deleted on disk.
        /// </summary>
        public void Exit()
        {
            _contacts.Clear();
        }
    }
}
