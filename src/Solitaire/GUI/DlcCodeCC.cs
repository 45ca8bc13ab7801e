/*
 * Runs the screen where an unlock code is redeemed. StartingCB must run first: it takes the pack
 * index sent by DlcCC.EnterCodeCB and binds three StringHolders to the first-name, last-name and
 * code text edits. RedeemCB trims the input, decodes the code and checks the decoded text against
 * the pack and the names. On success it stores the trimmed code, encrypted, in a persistent
 * storage slot and activates the pack. Failures set a numeric error: values 10 and above are shown
 * as internal errors, and 1 to 9 as bad input.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;
using Engine;
using Engine.GUI;

using Solitaire.Core;

namespace Solitaire.GUI
{
	public class DlcCodeCC : DlcCodeCollectionController
	{
		SolGame _game;
		sbyte _pack;
		/// <summary>
		/// Holders bound to the text edits, so typed text appears in their Value.
		/// </summary>
		StringHolder _firstName, _lastName, _code;

		/// <summary>
		/// Key names for decoding codes and for encrypting stored data; they must match the ones
		/// used when the codes and stored data were made.
		/// </summary>
		const string DLC_CODE_KEY = "AccCode100";
		const string DLC_ENC_KEY = "DlcEnc100";
		const int DLC_CODE_FIRST_NAME_MAX_LEN = 80;
		const int DLC_CODE_LAST_NAME_MAX_LEN = 80;
		const int DLC_CODE_CODE_MAX_LEN = 64;

		/// <summary>
		/// Storage path under which redeemed card decks codes are kept.
		/// </summary>
		const string DLC_STORAGE_PATH_CARD_DECKS = "SolCardDecks1Path";

		#region init
		public DlcCodeCC(SolGame game, Screens screens)
			: base(screens)
		{
			_game = game;
			_firstName = new StringHolder(null);
			_lastName = new StringHolder(null);
			_code = new StringHolder(null);
			// -1 marks that no pack has been received yet.
			_pack = -1;
		}//DlcCodeCC
		#endregion //init

		#region base overrides
		public override void StartingCB(object extraData)
		{
			// When extraData is not a boxed sbyte, the pack from an earlier visit is reused; if
			// none has been set, the screen backs out.
			if (extraData == null || extraData.GetType() != typeof(sbyte))
			{
				if (_pack < 0)
				{
					Log.ErrorInternalError();
					_mwin.GoBackToPreviousScreen();
					return;
				}
			}
			else
			{
				_pack = (sbyte)extraData;
			}
			string packName;
			if (_pack == DlcCC.DLC_CARD_DECKS_1)
			{
				packName = Languages.LSE("DLC_CardDecksPackName", "Card Decks Pack", false)?.Text;
			}
			else
			{
				Log.Error("Unsupported pack: " + _pack);
				_mwin.GoBackToPreviousScreen();
				return;
			}

			_mainWinWindow.Title = packName + " - " + Languages.LSE("Upgrades_EnterCode", "Enter Code", false);

			// Entry lengths are capped at 80, 80 and 64 characters.
			_mainWinFirstNameTextEdit.TextEditRegisterStringVariable(_firstName, DLC_CODE_FIRST_NAME_MAX_LEN);
			_mainWinLastNameTextEdit.TextEditRegisterStringVariable(_lastName, DLC_CODE_LAST_NAME_MAX_LEN);
			_mainWinCodeTextEdit.TextEditRegisterStringVariable(_code, DLC_CODE_CODE_MAX_LEN);
		}//StartingCB

		public override void TickCB()
		{
		}//TickCB

		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b))
			{
				DoneCB();
			}
			else if (b == _mainWinRedeemButton)
			{
				RedeemCB();
			}
			else if (b == _mainWinPasteButton)
			{
				PasteCB();
			}
			else
			{
				return false;
			}
			return true;
		}//ButtonsCallback
		#endregion //base overrides

		#region callbacks
		/// <summary>
		/// Each check sets err and skips all the later ones. The decoded text must be exactly 14
		/// ASCII characters: 'S', the pack letter ('C' for card decks), the first two characters of
		/// the first name, the first two characters of the last name, then eight digits read as
		/// year, month and day.
		/// </summary>
		public void RedeemCB()
		{
			const int ERR_INTERNAL_ERROR = 10;
			int err = 0;
			
			// The trimmed values are written back, so every check below uses them.
			_firstName.Value = _firstName.Value?.Trim();
			_lastName.Value = _lastName.Value?.Trim();
			_code.Value = _code.Value?.Trim();

			if (_firstName.Value.IsEmpty())
			{
				_mwin.PopupErrorMessage("Please enter your first name.");
				return;
			}
			if (_lastName.Value.IsEmpty())
			{
				_mwin.PopupErrorMessage("Please enter your last name.");
				return;
			}
			if (_code.Value.IsEmpty())
			{
				_mwin.PopupErrorMessage("Please enter your code.");
				return;
			}

			// A null result means the code could not be decoded and gives error 1.
			byte[] bytes = Compression.DecodeDataFromBase32UncompressItAndDecrpytIt(DLC_CODE_KEY, (string)_code);
			if (bytes == null)
			{
				err = 1; //Canceled
			}
			else
			{
				string decodedCode = Utilities.ByteArrayToAsciiString(bytes, false);
				// 14 = 1 game letter + 1 pack letter + 2 + 2 name characters + 8 date digits.
				if (decodedCode == null || decodedCode.Length != 14)
				{
					Log.Error("DDL=" + (decodedCode == null ? -1 : decodedCode.Length));
					err = 1; //Canceled
				}
				else
				{
					bool isSolitaireCode = false;
					if (decodedCode[0] == 'S')
					{
						isSolitaireCode = true;
					}
					if (!isSolitaireCode)
					{
						Log.Error("BG: " + decodedCode[0] + ".");
						err = 3; //Bad game
					}
					else
					{
						int packCode = -1;
						if (decodedCode[1] == 'C')
						{
							packCode = DlcCC.DLC_CARD_DECKS_1;
						}
						if (packCode < 0)
						{
							Log.Error("BB: " + decodedCode[1] + ".");
							err = 3; //Bad pack
						}
						else if (packCode != _pack)
						{
							Log.Error("NP: " + decodedCode[1] + ".");
							err = 3; //Not the pack yet
						}
						else
						{
							string fstwo;
							if (_firstName.Value.Length >= 2)
							{
								fstwo = _firstName.Value.Substring(0, 2);
							}
							else
							{
								// A one-character name is padded with '?', so "A" is compared as
								// "A?".
								fstwo = _firstName.Value[0] + "?";
							}
							if (!decodedCode.Substring(2, 2).Is(fstwo))
							{
								Log.Error("FN: " + decodedCode[2] + " " + decodedCode[3] + "(" + fstwo + ").");
								err = 4; //First name mismatch
							}
							else
							{
								string lstwo;
								if (_lastName.Value.Length >= 2)
								{
									lstwo = _lastName.Value.Substring(0, 2);
								}
								else
								{
									lstwo = _lastName.Value[0] + "?";
								}
								if (!decodedCode.Substring(4, 2).Is(lstwo))
								{
									Log.Error("LN: " + decodedCode[4] + " " + decodedCode[5] + "(" + lstwo + ").");
									err = 5; //Last name mismatch
								}
								else
								{
									// Everything after index 6 is the date part, which must be
									// exactly 8 characters.
									string dt = decodedCode.Substring(6);
									if (dt.Length != 8)
									{
										Log.Error("BD: " + dt.Length + ".");
										err = 6; //Bad date length
									}
									else
									{
										// The loop stops at the first character that is not a
										// digit.
										for (int i = 0; i < 8 && err == 0; i++)
										{
											if (dt[i] < '0' || dt[i] > '9')
											{
												Log.Error("BD: " + i + ":" + dt[i] + ".");
												err = 7; //Bad date char
											}
										}
										if (err == 0)
										{
											// Splits the digits into a four-digit year, a
											// two-digit month and a two-digit day.
											Regex r = new Regex(@"^(\d\d\d\d)(\d\d)(\d\d)$");
											Match m = r.Match(dt);
											int year, month, day;
											if (!m.Success)
											{
												Log.Error("ID: " + dt + ".");
												err = 7; //Invalid date
											}
											else if (!int.TryParse(m.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out year) ||
												!int.TryParse(m.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out month) ||
												!int.TryParse(m.Groups[3].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out day) ||
												year < 2000 ||
												month < 1 || month > 12 ||
												day < 1 || day > 31)
											{
												Log.Error("PD: " + dt + ".");
												err = 7; //Cannot convert date
											}
											else
											{
												Date dat = new Date(year, (sbyte)month, (sbyte)day);
												if (!dat.IsValid(2000))
												{
													err = 8; //Date invalid
												}
												else
												{
													int datValueDays = dat.ToDays();
													int nowDays = Date.CurrentDateLocal.ToDays();

													// The trimmed code is what gets stored; an empty
													// result gives error 9.
													string trimmedCode = Compression.TrimBase32String((string)_code);
													if (trimmedCode.IsEmpty())
													{
														err = 9; //Code ended damaged
													}
													else
													{
														string pn = null;
														if (_pack == DlcCC.DLC_CARD_DECKS_1)
														{
															pn = DLC_STORAGE_PATH_CARD_DECKS;
														}
														else
														{
															err = 10; //Wrong function called?
														}

														if (err == 0)
														{
															string k;
															// Scans the slots DataA to DataZ and takes the first
															// one that reads back null; if all 26 hold data, a
															// random slot is overwritten.
															int numKeys = 26;
															int fil = -1;
															for (int si = 0; si < numKeys; si++)
															{
																k = "Data" + ((char)('A' + si));
																byte[] bytes2 = PersistentStorage.ReadDataAndDecryptIt(DLC_ENC_KEY, pn, k, false);
																if (bytes2 == null)
																{
																	fil = si;
																	// Setting si to numKeys ends the loop after the
																	// first free slot.
																	si = numKeys;
																}
															}
															if (fil < 0)
															{
																fil = Utilities.RandomNumber(numKeys);
															}
															k = "Data" + ((char)('A' + fil));
															byte[] tbytes = Utilities.AsciiStringToByteArray(trimmedCode, false);
															PersistentStorage.EncryptAndWriteData(DLC_ENC_KEY, pn, k, tbytes);

															if (_pack == DlcCC.DLC_CARD_DECKS_1)
															{
																_game.ActivateDecksDLC();
															}
															else
															{
																err = 11; //Wrong function called?
															}

															// On success the screen closes, and the confirmation
															// is shown only when no other popup is already open.
															if (err == 0)
															{
																_mwin.GoBackToPreviousScreen();
																if (!_mwin.PopupIsOn())
																{
																	_mwin.PopupMessage(Languages.LS("Upgrades_YourPurchasedItemIsNowAvailable"));
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Errors 10 and 11 mark an unsupported pack and get the internal-error text; 1 to 9
			// mean the entered data did not check out.
			if (err >= ERR_INTERNAL_ERROR)
			{
				_mwin.PopupErrorMessage("Error E" + err, "An internal error occurred.");
				return;
			}
			else if (err > 0)
			{
				_mwin.PopupErrorMessage("Error E" + err, "The data entered is not ok.");
				return;
			}
		}//RedeemCB

		/// <summary>
		/// Reads at most 64 characters from the clipboard and writes them to both the holder and
		/// the code edit.
		/// </summary>
		public void PasteCB()
		{
			if (_code == null)
			{
				Log.ErrorInternalError();
				return;
			}
			_code.Value = Clipboard.GetString(DLC_CODE_CODE_MAX_LEN);
			_mainWinCodeTextEdit.TextEditSetText((string)_code, false);
		}//PasteCB
		#endregion //callbacks

		public override void RenderCB(RenderStage renderStage)
		{
		}//RenderCB

		#region misc
		public void DoneCB()
		{
			Free();
			_mwin.GoBackToPreviousScreen();
		}//DoneCB
		#region free
		/// <summary>
		/// Clears the entered values so they do not carry over to the next visit.
		/// </summary>
		public void Free()
		{
			_firstName.Value = null;
			_lastName.Value = null;
			_code.Value = null;
		}//Free
		#endregion //free
		#endregion //misc
	}//end class
}//end namespace
