/*
 * Drives the recommendation screen, which lists contacts in a table with row buttons to recommend
 * the game, remove the contact and, optionally, verify it. StartingCB applies the startup data,
 * makes sure a contact list exists, asks for system contacts and builds the table. Verifying or
 * deleting a contact reruns StartingCB with null, so the table is rebuilt using the settings
 * already stored. Sending goes through the static Recommend class, which the constructor sets up
 * with the caller game id and version. BackCB leaves the screen and reports once, through the done
 * callback, whether anything was sent.
 */
using System;
using System.Linq;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using BrasaRix.ContactsGUI;
using Encryption = Engine.Encryption;
using Exception = System.Exception;
using BrasaRix.Recommend.Core;

namespace BrasaRix.RecommendGUI
{
	public class RecommendCC: RecommendCollectionController
	{
		/// <summary>
		/// Passed to StartingCB as its extra data; its contact list is used only when the
		/// constructor got none.
		/// </summary>
		public class StartupCBData
		{
			public string GameAdTextId;
			public string GameAdDisplayName;
			public bool RecommendingRunningProgram;
			public Contacts OptionalContacts;
			public bool ShowVerifications;
			public int? MinNumberOfVerifiedContactsNeeded;
			public string VerifiedContactsUnlockText;
		}

		public delegate string GetUserNameDelegate();
		public delegate void ScreenDoneDelegate(bool recsWereDone);

		private ContactsScreens _contactsScreens;
		private GetUserNameDelegate _getUserNameCB;
		private ScreenDoneDelegate _screenDoneCB;
		private Encryption _encryption;
		private Contacts _contacts;
		/// <summary>
		/// True only when StartingCB made its own contact list, so BackCB knows to drop it.
		/// </summary>
		private bool _createdContracts;
		bool _showVerifications;
		private int? _minNumberOfVerifiedContactsNeeded;
		private string _verifiedContactsUnlockText;
		private Button[] _recommendButtons;
		private Button[] _verifyButtons;
		private Button[] _deleteButtons;
		/// <summary>
		/// Time and count of this controller's successful sends, used to limit how often and how
		/// many recommendations go out.
		/// </summary>
		private DateTime? _lastSendTime;
		private int _numRecomendationsSent = 0;
		private StringHolder _verificationCodeStringHolder;
		/// <summary>
		/// These row indexes are kept between opening a popup and handling its answer.
		/// </summary>
		private int _contactBeingVerified;
		private int _contactBeingDeleted;

		public RecommendCC(Screens screens, ContactsScreens contactsScreens, 
			GetUserNameDelegate getUserNameCB, GameAds.GameId callerGameId, float callerVersion,
			Encryption encryption, Contacts optionalContacts)
		: base(screens)
		{
			_contactsScreens = contactsScreens;
			_getUserNameCB = getUserNameCB;
			_contacts = optionalContacts;
			_encryption = encryption;
			BrasaRix.Recommend.Core.Recommend.Setup(callerGameId, callerVersion);
		}

		public override void StartingCB(object extraData)
		{
			if (_contactsScreens == null)
			{
				Log.ErrorNotSetup(null);
				_mwin.GoBackToPreviousScreen();
				return; 
			}

			// Extra data of any other type makes the as cast give null. The first field access
			// then throws, the exception is only logged, and the earlier settings stay in place.
			if (extraData != null)
			{
				try
				{
					StartupCBData data = extraData as StartupCBData;

					BrasaRix.Recommend.Core.Recommend.SetGameToBeRecommended(data.GameAdTextId, null, data.RecommendingRunningProgram);

					if (_contacts == null && data.OptionalContacts != null)
					{
						_contacts = data.OptionalContacts;
					}
					else if (_contacts != null && data.OptionalContacts != null && data.OptionalContacts != _contacts)
					{
						Log.Error("Different contacts!");
					}

					_showVerifications = data.ShowVerifications;
					_minNumberOfVerifiedContactsNeeded = data.MinNumberOfVerifiedContactsNeeded;
					_verifiedContactsUnlockText = data.VerifiedContactsUnlockText;
				}
				catch (Exception ex)
				{
					Log.Exception(ex);
				}
			}

			// Rebuilds arrive here with null extra data, so the existing list and settings are
			// reused.
			if (_contacts == null)
			{
				_contacts = new Contacts(_program, _encryption);
				_createdContracts = true;
			}

			// The callback rebuilds the table again if system contacts changed after this first
			// build.
			_contacts.AddSystemContactsIfNeeded(true, true, true, SystemContactsWereUpdatedCB);

			UpdateContactsTabPanel();
			UpdateButtons();
		}

		private void SystemContactsWereUpdatedCB(bool systemContactsWereUpdated)
		{
			if (!systemContactsWereUpdated)
			{
				return;
			}
			
			if (_mainWinContactsTabPanel == null)
			{
				return;
			}

			UpdateContactsTabPanel();
			UpdateButtons();
		}

		private void UpdateContactsTabPanel()
		{
			if (_mainWinContactsTabPanel == null)
			{
				return;
			}

			_mainWinContactsTabPanel.SetPreferences(true, false, true, true, 2, false, null);

			if (_contacts != null && _contacts.GetNumContacts() > 0)
			{
				_mainWinContactsTabPanel.ShowHeading(false);

				// Each set of column widths sums to 100 percent, for example 10+50+24+16 in phone
				// portrait.
				if (_showVerifications)
				{
					_mainWinContactsTabPanel.SetNumberOfColumns(4);

					if (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						_mainWinContactsTabPanel.SetColumnWidthsPercentages(new int[] { 10, 50, 24, 16 });
					}
					else if (Platform.IsPhone() && _program.IsOrientationLandscapeLeftOrLandscapeRight())
					{
						_mainWinContactsTabPanel.SetColumnWidthsPercentages(new int[] { 12, 55, 18, 15 });
					}
					else
					{
						_mainWinContactsTabPanel.SetColumnWidthsPercentages(new int[] {  5, 68, 15, 12 });
					}

					_mainWinContactsTabPanel.SetColumnTextsAligns(new[] { Font.TextAlign.Center, Font.TextAlign.Left, Font.TextAlign.Center, Font.TextAlign.Center });
				}
				else
				{
					_mainWinContactsTabPanel.SetNumberOfColumns(3);
					_mainWinContactsTabPanel.SetColumnWidthsPercentages(new int[] { 8, 70, 22 });
					_mainWinContactsTabPanel.SetColumnTextsAligns(new[] { Font.TextAlign.Center, Font.TextAlign.Left, Font.TextAlign.Center });
				}
			
				_mainWinContactsTabPanel.SetNumberOfRowsToShow(TabPanel.RowsShownType.Less);

				int numContacts = _contacts.GetNumContacts();
				
				_recommendButtons = new Button[numContacts];
				_deleteButtons = new Button[numContacts];

				if (_showVerifications)
				{
					_verifyButtons = new Button[numContacts];
				}
				else
				{
					_verifyButtons = null;
				}

				// Button arrays are recreated on every rebuild, indexed by row. Each button gets
				// its row as user data, so its callback knows which contact was pressed.
				for(int iContact = 0; iContact < numContacts; iContact++)
				{
					string name = _contacts.GetContact(iContact).GetDisplayName(true);

					// On phones, names are cut to 20 characters in portrait and 28 in landscape.
					if (Platform.IsPhone() && _program.IsOrientationPortraitOrPortraitUpsideDown())
					{
						if (name.HasContent())
						{
							StringUtilities.ShortenStringIfNeeded(ref name, 20, true);
						}
					}
					else if (Platform.IsPhone() && _program.IsOrientationLandscapeLeftOrLandscapeRight())
					{
						if (name.HasContent())
						{
							StringUtilities.ShortenStringIfNeeded(ref name, 28, true);
						}
					}

					_mainWinContactsTabPanel.AddRow(new[] { "", name, "", "" });

					string recommendText = Languages.LSE("Recommend_Recommend", "Recommend", false)?.Text;
					_recommendButtons[iContact] = new Button(_mwin, "Rec_" + iContact, null, Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", recommendText, 0, 0, 1, 1);
					_recommendButtons[iContact].SetCallback(RecommendCB, iContact, 0);

					_deleteButtons[iContact] = new Button(_mwin, "Del_" + iContact, null, Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "-", 0, 0, 1, 1);
					_deleteButtons[iContact].SetCallback(DeleteCB, iContact, 0);

					if (_showVerifications)
					{
						_verifyButtons[iContact] = new Button(_mwin, "Ver_" + iContact, null, Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", Languages.LSE("Recommend_Verify", "Verify", false)?.Text, 0, 0, 1, 1);
						_verifyButtons[iContact].SetCallback(VerifyCB, iContact, 0);
					}

					// The pass number picks the cell: pass 0 puts recommend in column 2, pass 1
					// puts delete in column 0, and pass 2 puts verify in column 3. Without
					// verifications only passes 0 and 1 run, which suits the 3-column layout.
					int numButtons = 3;

					if (!_showVerifications)
					{
						numButtons = 2;
					}
				
					int deleteButtonIndex = 1;
					int verifyButtonIndex = 2;
					int verifyButtonCol = 0;
					int recommendButtonCol = 2;
					int deleteButtonCol = 3;

					for (int iButton = 0; iButton < numButtons; iButton++)
					{
						Button button = _recommendButtons[iContact];
						int col = recommendButtonCol;

						if (iButton == verifyButtonIndex)
						{
							button = _verifyButtons[iContact];
							col = deleteButtonCol;
						}

						if (iButton == deleteButtonIndex)
						{
							button = _deleteButtons[iContact];
							col = verifyButtonCol;
						}

						button.SetTextScale(0.5f, 0.7f);
						button.SetTextTransparency(0.7f);

						Vector2 offset = new Vector2(5, 2);

						_mainWinContactsTabPanel.AddButtonToCell(iContact, col, button, offset);

						// For a verified contact, the verify button becomes a green Verified label
						// with no callbacks.
						if (iButton == verifyButtonIndex && _contacts.GetContact(iContact).Verified)
						{
							button.SetText(Languages.LSE("Recommend_Verified", "Verified", false));
							button.SetBackTexButToNone();
							button.SetTextColour(Constants.GoodColour);
							button.RemoveAllCallbacks();
						}
					}
				}
			}
				else
				{
				_mainWinContactsTabPanel.SetNumberOfColumns(1);
				_mainWinContactsTabPanel.ShowHeading(false);
				_mainWinContactsTabPanel.SetNumberOfRowsToShow(TabPanel.RowsShownType.Normal);
				_mainWinContactsTabPanel.AddRow(new string[] { Languages.LSE("Recommend_NoContacts", "You have no contacts.", false)?.Text });
				_recommendButtons = null;
				_verifyButtons = null;
			}

			_mainWinContactsTabPanel.Enable(_contacts != null && _contacts.GetNumContacts() > 0);
			_mainWinContactsTabPanel.AllowSelection(false);
		}

		private void UpdateButtons()
		{
			// The verified count and the info button appear only in verification mode with at
			// least one contact; the info button also needs unlock text.
			if(_showVerifications && _contacts.GetNumContacts() > 0)
			{
				_mainWinVerifyInfoButton?.Show(_verifiedContactsUnlockText.HasContent());
				_mainWinNumVerifiedTextText?.Show();
				
				string text = Languages.GetStringFromTokenWithArg("Recommend_NumVerified", _contacts.GetNumberOfVerifiedContacts().ToString());;

				// Falls back to built-in English when the token gives no text.
				if (text.IsEmpty())
				{
					text = string.Format("Verfied contacts: {0}", _contacts.GetNumberOfVerifiedContacts());
				}
				
				_mainWinNumVerifiedTextText?.SetText(text);
			}
			else
			{
				_mainWinVerifyInfoButton?.Hide();
				_mainWinNumVerifiedTextText?.Hide();
			}
		}

		public override void TickCB()
		{
		}

		/// <summary>
		/// Returns true only for buttons this screen handles here; row buttons use their own
		/// callbacks.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if (b.IsHideButtonOfParentWindow())
			{
				BackCB();
				return true;
			}

			if (b == _mainWinAddContactButton)
			{
				AddContactCB();
				return true;
			}

			if (b == _mainWinVerifyInfoButton)
			{
				VerifyInfoCB();
				return true;
			}

			return false;
		}

		public void SetOnDoneCB(ScreenDoneDelegate cb)
		{
			_screenDoneCB = cb;
		}

		private void AddContactCB()
		{
			ContactsCC.StartupCBData startupCBData = new ContactsCC.StartupCBData(){ OptionalContacts = _contacts };

			_contactsScreens.GotoNewContactScreen(startupCBData, null);
		}

		public void RecommendCB(MWin mwin, Button.CallbackInfo ci, int userData1, int userData2)
		{
			if (_contacts == null)
			{
				Log.ErrorInternalError(null);
				return;
			}

			// The check runs before sending and the counter rises after each success. With 0 to 5
			// already sent another is allowed, so six in all per controller.
			if (_numRecomendationsSent > 5)
			{
				_mwin.PopupMessage("You have sent the maximum number of recommendations.");
				return;
			}

			// At least 10 seconds must pass after the last successful send; failed sends do not
			// start this wait.
			if (_lastSendTime != null)
			{
				if (DateTime.Now < ((DateTime)_lastSendTime).AddSeconds(10))
				{
					_mwin.PopupMessage("Please wait a bit before sending again.");
					return;
				}
			}

			_mwin.PopupNoticeShowItAndRemoveIt(null, Languages.LSE("Common_PleaseWait", "Please wait...", false)?.Text);

			string fromUserNameAlt = _getUserNameCB?.Invoke();

			Contacts.Contact contact = _contacts.GetContact(userData1);

			if (contact == null)
			{
				return;
			}

			// Stays null, so Send receives no sender email.
			string fromEmailAddress = null;

			if (!contact.Email.HasContent())
			{
				_mwin.PopupMessage("This contact has no email address.");
				return;
			}

			string verifyCode = null;

			// A verify code is attached only in verification mode and only for an unverified
			// contact; the success popup mentions the code only in that case.
			if (_showVerifications)
			{
				if (!contact.Verified)
				{
					verifyCode = contact.GetVerifyCode();
				}
			}

			if (!BrasaRix.Recommend.Core.Recommend.Send(fromUserNameAlt, fromEmailAddress, contact.Email, contact.FirstName,
				contact.DisplayName, verifyCode))
			{
				BrasaRix.Recommend.Core.Recommend.Exit();
				_mwin.PopupMessage("A problem occurred during sending.");
				return;
			}

			BrasaRix.Recommend.Core.Recommend.Exit();
			
			string popupText = Languages.LSE("Recommend_SentOk", "Your recommendation was sent successfully.", false)?.Text;

			if (verifyCode.HasContent())
			{
				popupText += "\n\n" + Languages.LSE("Recommend_SentCode", "A code to verify this contact was send with the recommendation email.", false)?.Text;
			}
			
			_mwin.PopupMessage(Languages.LSE("Upgrades_Thanks", "Thanks!", false)?.Text, popupText);
		
			_lastSendTime = DateTime.Now;
			_numRecomendationsSent++;
		}

		private void VerifyCB(MWin mwin, Button.CallbackInfo ci, int userData1, int userData2)
		{
			if (_contacts == null)
			{
				Log.ErrorInternalError(null);
				return;
			}

			// A fresh holder is made for each popup. Entry is limited to 4 characters and every
			// edit is checked by VerifiyIsTextEntryOkCB.
			_verificationCodeStringHolder = new StringHolder(null);
			_contactBeingVerified = userData1;
			_mwin.PopupGetTextSetTypeKI(Button.TextEditType.Number, false, false);
			_mwin.PopupGetText(null, Languages.LSE("Recommend_EnterCode", "Enter the code in the email your friend received from your recommendation", false)?.Text + ":", _verificationCodeStringHolder, VerifyAfterPopupCB, 
				4, VerifiyIsTextEntryOkCB);
		}

		private void VerifyAfterPopupCB(MWin.PopupResult result)
		{
			// An empty entry does nothing.
			if (_verificationCodeStringHolder.Value.IsEmpty())
			{
				return; 
			}

			Contacts.Contact contact = _contacts.GetContact(_contactBeingVerified);

			if (contact == null)
			{
				return;
			}

			// The entry must match the contact's verify code. On a match the flag is saved and the
			// table rebuilt, which turns the button into the Verified label.
			if (!_verificationCodeStringHolder.Value.Is(contact.GetVerifyCode()))
			{
				_mwin.PopupMessage(Languages.LSE("Common_Sorry", "Sorry", false), Languages.LSE("Recommend_BadCode", "The verification code is not correct.", false));
				return;
			}

			contact.Verified = true;

			_contacts.Save();

			StartingCB(null);

			_mwin.PopupMessage(Languages.LSE("Recommend_VerifiedOk", "Verification successful!", false));
		}

		/// <summary>
		/// Accepts zero to four ASCII digits, so "0427" passes while "12345" and "12a" fail. An
		/// empty entry passes here and is ignored after the popup.
		/// </summary>
		private bool VerifiyIsTextEntryOkCB(string text)
		{
			if (text.Length > 4)
			{
				return false;
			}

			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] < '0' || text[i] > '9')
				{
					return false;
				}
			}

			return true; 
		}

		private void VerifyInfoCB()
		{
			// The count and unlock text come from the startup data. A count of 1 gives the
			// singular "contact", and a null count prints as nothing.
			_mwin.PopupMessage("You need to have " + _minNumberOfVerifiedContactsNeeded + " verified contact" + (_minNumberOfVerifiedContactsNeeded == 1 ? "" : "s") 
			                   + " to " + _verifiedContactsUnlockText + "." +
			                  "\n\nTo verify a contact, first recommend the game to them by clicking \"Reccommend\"." +
			                   "\n\nThen click \"Verify\" and enter the verification code that appears in the email your friend receives " +
			                   "from the recommendation.");
		}

		private void DeleteCB(MWin mwin, Button.CallbackInfo ci, int userData1, int userData2)
		{
			// The row is stored for AfterDeleteCB because the yes/no popup answers later.
			_contactBeingDeleted = userData1;
			_mwin.PopupYesNo(null, "Do you want to remove this contact?", AfterDeleteCB);
		}

		private void AfterDeleteCB(MWin.PopupResult result)
		{
			// Any answer other than Ok leaves the list unchanged. A deletion is saved and the
			// table rebuilt, which renumbers the rows.
			if (result != MWin.PopupResult.Ok)
			{
				return;
			}

			if (_contacts == null)
			{
				Log.ErrorInternalError(null);
				return;
			}

			if (_contacts.GetContact(_contactBeingDeleted) == null)
			{
				return;
			}

			_contacts.DeleteContact(_contactBeingDeleted);
			_contacts.Save();

			StartingCB(null);
		}

		public void BackCB()
		{
			// A list passed in by the caller is kept; one made here is dropped, so the next start
			// creates a fresh one.
			if (_createdContracts)
			{
				_contacts = null;
				_createdContracts = false;
			}

			_mwin.GoBackToPreviousScreen();

			// The done callback fires once and is then cleared. It receives Recommend's
			// process-wide sent flag, not just this visit's sends.
			if (_screenDoneCB != null)
			{
				_screenDoneCB(BrasaRix.Recommend.Core.Recommend.WereSomeSent());
				_screenDoneCB = null;
			}
		}
	}
}
