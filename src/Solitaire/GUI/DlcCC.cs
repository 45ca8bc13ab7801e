/*
 * Runs the downloadable-content store screen. It keeps an array of offers (its size is
 * NUM_DLC_OFFERS, currently 1) and fills each with a localized name, a description and a
 * per-platform list of preview picture files. It shows one preview at a time through a single
 * texture, and routes the buy and enter-code buttons. StartingCB fills the offers, creates the
 * purchase helper, picks the pack from extraData and loads the current preview through
 * ChangePicCB. ChangePicCB destroys the texture and rebuilds it with CreateGraphics(true). TickCB
 * polls the purchase helper and restarts the screen when it reports a change. _curPack indexes
 * _offers, and each offer's CurPic indexes its PicFilenames.
 */
using Engine;
using Engine.GUI;

using Solitaire.Core;

namespace Solitaire.GUI
{
	public class DlcCC : DlcCollectionController
	{
		SolGame _game;

		/// <summary>
		/// Display data for one offer, filled by SetupOffers; NumPics counts how many leading
		/// PicFilenames entries are valid and CurPic is the index of the preview being shown.
		/// </summary>
		class DlcOfferInfo
		{
			public bool Setup;
			public string Name;
			public string Desc;
			public sbyte NumPics;
			public sbyte CurPic;
			/// <summary>
			/// Always allocated at the maximum size; phones fill all 11 entries, other platforms
			/// only the first 8.
			/// </summary>
			public string[] PicFilenames = new string[DLC_MAX_PICS_PER_OFFER]; //max DLC_MAX_PICS_PER_OFFER
		}
		DlcOfferInfo[] _offers;

		/// <summary>
		/// Index into _offers of the pack on screen; kept in range by the checks in SetupOffers,
		/// StartingCB and ChangePackCB.
		/// </summary>
		sbyte _curPack;
		/// <summary>
		/// The single preview texture, created lazily in CreateGraphics and released in
		/// DestroyGraphics.
		/// </summary>
		Texture _picTex;

		const int NUM_DLC_OFFERS = 1;
		const int DLC_MAX_PICS_PER_OFFER = 11;

		const int DLC_OFFER_NAME_MAX_DESC_LEN = 0x400;

		/// <summary>
		/// Index of the card decks pack in _offers; it is also passed to DlcCodeCC as extraData and
		/// compared against there.
		/// </summary>
		public const int DLC_CARD_DECKS_1 = 0;

		/// <summary>
		/// Purchase helper, created on the first StartingCB, polled in TickCB and dropped in DoneCB
		/// so the next visit creates a fresh one.
		/// </summary>
		SolIaps _solIaps;

		#region init
		/// <summary>
		/// Only allocates empty offer entries; their text and pictures are filled later by
		/// SetupOffers.
		/// </summary>
		public DlcCC(SolGame game, Screens screens)
			: base(screens)
		{
			_game = game;
			_curPack = 0;
			_picTex = null;
			_solIaps = null;

			_offers = new DlcOfferInfo[NUM_DLC_OFFERS];
			for (sbyte i = 0; i < NUM_DLC_OFFERS; i++)
			{
				_offers[i] = new DlcOfferInfo();
			}
		}//DlcCC
		/// <summary>
		/// Rebuilds the card decks offer on every call, rereading the localized strings, so its
		/// text follows the current language; it returns true in every path.
		/// </summary>
		public bool SetupOffers()
		{
			if (_curPack < 0 || _curPack > NUM_DLC_OFFERS)
			{
				Log.Error("Bad curPack number: " + _curPack);
				_curPack = 0;
			}

			DlcOfferInfo o = _offers[DLC_CARD_DECKS_1];

			o.Name = Languages.LS("DLC_CardDecksPackName")?.Text;

			string s;
			// The count given to the description matches the NumPics set below: 11 on phones, 8
			// elsewhere.
			if (Platform.IsPhone())
			{
				s = Languages.GetStringFromTokenWithArg("DLC_CardDecksPackDetails1", DLC_MAX_PICS_PER_OFFER.ToString());
			}
			else
			{
				const int DLC_MAX_PICS_PER_OFFER_2 = 8;
				s = Languages.GetStringFromTokenWithArg("DLC_CardDecksPackDetails1", DLC_MAX_PICS_PER_OFFER_2.ToString());
			}
			o.Desc = s;
			// The second localized paragraph is appended after a blank line.
			s = Languages.LS("DLC_CardDecksPackDetails2_Android")?.Text;
			o.Desc += ("\n\n" + s);

			if (Platform.IsPhone())
			{
				o.NumPics = DLC_MAX_PICS_PER_OFFER;
				o.PicFilenames[0] = "Content/Cards/DLC/DecksPack1/Phone/Phone_Belgian2.xnb";
				o.PicFilenames[1] = "Content/Cards/DLC/DecksPack1/Phone/Phone_English2.xnb";
				o.PicFilenames[2] = "Content/Cards/DLC/DecksPack1/Phone/Phone_Shakespeare.xnb";
				o.PicFilenames[3] = "Content/Cards/DLC/DecksPack1/Phone/Phone_Cats.xnb";
				o.PicFilenames[4] = "Content/Cards/DLC/DecksPack1/Phone/Phone_CassandreDark.xnb";
				o.PicFilenames[5] = "Content/Cards/DLC/DecksPack1/Phone/Phone_Shakespeare2.xnb";
				o.PicFilenames[6] = "Content/Cards/DLC/DecksPack1/Phone/Phone_Animals.xnb";
				o.PicFilenames[7] = "Content/Cards/DLC/DecksPack1/Phone/Phone_EnglishDark.xnb";
				o.PicFilenames[8] = "Content/Cards/DLC/DecksPack1/Phone/Phone_Polish.xnb";
				o.PicFilenames[9] = "Content/Cards/DLC/DecksPack1/Phone/Phone_EnglishDark2.xnb";
				o.PicFilenames[10] = "Content/Cards/DLC/DecksPack1/Phone/Phone_English3.xnb";
			}
			else
			{
				o.NumPics = 8;
				o.PicFilenames[0] = "Content/Cards/DLC/DecksPack1/Tablet/Tablet_English.xnb";
				o.PicFilenames[1] = "Content/Cards/DLC/DecksPack1/Tablet/Tablet_Shakespeare.xnb";
				o.PicFilenames[2] = "Content/Cards/DLC/DecksPack1/Tablet/Tablet_Cats.xnb";
				o.PicFilenames[3] = "Content/Cards/DLC/DecksPack1/Tablet/Tablet_Large2.xnb";
				o.PicFilenames[4] = "Content/Cards/DLC/DecksPack1/Tablet/Tablet_EnglishDark.xnb";
				o.PicFilenames[5] = "Content/Cards/DLC/DecksPack1/Tablet/Tablet_Polish.xnb";
				o.PicFilenames[6] = "Content/Cards/DLC/DecksPack1/Tablet/Tablet_Animals.xnb";
				o.PicFilenames[7] = "Content/Cards/DLC/DecksPack1/Tablet/Tablet_Shakespeare2.xnb";
			}

			o.Setup = true;
			return true;
		}//SetupOffers

		/// <summary>
		/// Makes _picTex hold the current offer's preview. CurPic is first clamped into range, the
		/// texture object is created if missing, and the file is loaded only when the texture is
		/// not already ok; a second call without DestroyGraphics therefore keeps the old picture.
		/// Returns false only when loading fails. internalUse suppresses the final ChangePicCB
		/// call, which would otherwise recurse, because ChangePicCB itself calls
		/// CreateGraphics(true).
		/// </summary>
		public bool CreateGraphics(bool internalUse = false)
		{
			SetupOffers();

			DlcOfferInfo o = _offers[_curPack];

			// For example, a CurPic of 9 kept from a phone layout with 11 pictures becomes 0 when
			// NumPics is 8.
			if (o.CurPic < 0 || o.CurPic >= o.NumPics)
			{
				o.CurPic = 0;
			}

			if (o.NumPics > 0)
			{
				if (_picTex == null)
				{
					_picTex = new Texture(_program, null, false);
				}
				if (!_picTex.IsOk())
				{
					if (!_picTex.Load(o.PicFilenames[o.CurPic], false, Texture.AlphaType.FromFileOrFull))
					{
						return false;
					}
				}
			}
			else
			{
				// An offer without pictures releases the texture instead of loading one.
				if (_picTex != null)
				{
					_picTex.Destroy();
					_picTex = null;
				}
			}
			// External callers refresh the picture button only while the DLC screen is the current
			// one.
			if (!internalUse && _mwin.IsOn() && _mwin.GetCurrentScreen() == SolScreens.DlcScreenId)
			{
				ChangePicCB(0);
			}

			return true;
		}//CreateGraphics

		/// <summary>
		/// Detaches the texture from the picture button before destroying it, so the button no
		/// longer refers to a destroyed texture.
		/// </summary>
		public void DestroyGraphics()
		{
			if (_mainWinPicText != null)
			{
				_mainWinPicText.PictureRemoveTextureFromButton();
			}
			if (_picTex != null)
			{
				_picTex.Destroy();
			}
			_picTex = null;
		}//DestroyGraphics
		#endregion //init

		#region base overrides
		/// <summary>
		/// Prepares the screen each time it opens. extraData may be a boxed SolIaps.UnlockItem that
		/// selects the pack; TickCB passes null, which keeps the current _curPack and reapplies all
		/// the button states.
		/// </summary>
		public override void StartingCB(object extraData)
		{
			SetupOffers();

			if (_solIaps == null)
			{
				_solIaps = new SolIaps(_game, _mwin);
			}

			if (_mainWinEnterCodeButton != null)
			{
				_mainWinEnterCodeButton.Hide();
			}

			if (extraData != null)
			{
				// The as cast to a nullable type yields null for any other boxed type, so
				// unrelated extraData is ignored.
				SolIaps.UnlockItem? item = extraData as SolIaps.UnlockItem?;
				if (item != null)
				{
					Log.Debug("Unlock Item: " + item);
					if (item == SolIaps.UnlockItem.DeckPack1)
					{
						_curPack = DLC_CARD_DECKS_1;
					}
					else
					{
						// Unknown unlock items fall back to the card decks pack after logging.
						Log.Error("Unsupported item: " + item);
						_curPack = DLC_CARD_DECKS_1;
					}
				}
			}
			if (_curPack < 0 || _curPack >= _offers.Length)
			{
				Log.Error("Bad cur pack: " + _curPack);
				_curPack = DLC_CARD_DECKS_1;
			}

			// The pack arrows are shown only when there is more than one offer, so with the single
			// offer both stay hidden.
			_mainWinPrevDlcButton.Show(_offers.Length > 1);
			_mainWinNextDlcButton.Show(_offers.Length > 1);
			// Each arrow is enabled only when a neighbouring pack exists in its direction, even
			// though ChangePackCB itself wraps around.
			_mainWinPrevDlcButton.Enable(_curPack > 0);
			_mainWinNextDlcButton.Enable(_curPack < _offers.Length - 1);

			if (_mainWinPicText != null)
			{
				_mainWinPicText.SetBackTexButToNone();
			}

			// A step of 0 reloads the current preview without moving it.
			ChangePicCB(0);

			UpdateDescription();

			if (_mainWinEnterCodeButton != null)
			{
				// The enter-code button stays visible only on PC, Mac, Linux and web platforms.
				if (!Platform.IsPCMacOrLinuxWeb())
				{
					_mainWinEnterCodeButton.Hide();
				}
			}

			// Turns the window's extra button off and refreshes the window's hide and extra
			// buttons.
			if (_mainWinWindow != null && _mainWinWindow.GetExtraButton() != null && _mainWinWindow.GetExtraButton().IsShown())
			{
				_mainWinWindow._info.HasExtraButton = false;
				_mainWinWindow.UpdateHideAndExtraButtons(true, true, false);
			}
		}//StartingCB

		void UpdateDescription()
		{
			// Skipped when there is no details widget or the pack index is out of range.
			if (_mainWinDetailsScript != null && _curPack >= 0 && _curPack < NUM_DLC_OFFERS)
			{
				DlcOfferInfo o = _offers[_curPack];
				_mainWinDetailsScript.SetContent(o.Desc);
			}
		}//UpdateDescription

		public override void TickCB()
		{
			if (_solIaps != null)
			{
				// When Tick returns true the screen is rebuilt: the graphics are released first,
				// then StartingCB(null) runs the setup again for the same pack.
				if (_solIaps.Tick())
				{
					DestroyGraphics();
					StartingCB(null);
				}
			}
		}//TickCB

		public override void RenderCB(RenderStage renderStage)
		{
		}//RenderCB

		/// <summary>
		/// Returns true when the button belongs to this screen and false to leave it unhandled.
		/// </summary>
		public override bool ButtonsCallback(Button b, Button.CallbackInfo ci)
		{
			if (_mainWinWindow != null && _mainWinWindow.IsButtonHideButton(b))
			{
				DoneCB();
			}
			else if (b == _mainWinPrevPicButton)
			{
				ChangePicCB(-1);
			}
			else if (b == _mainWinNextPicButton)
			{
				ChangePicCB(+1);
			}
			else if (b == _mainWinPrevDlcButton)
			{
				ChangePackCB(-1);
			}
			else if (b == _mainWinNextDlcButton)
			{
				ChangePackCB(+1);
			}
			else if (b == _mainWinBuyButton)
			{
				PurchaseCB();
			}
			else if (b == _mainWinEnterCodeButton)
			{
				EnterCodeCB();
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
		/// Moves the preview by dir (-1, 0 or +1) with wraparound. With NumPics 8, CurPic 0 and dir
		/// -1 gives 7, and CurPic 7 with +1 gives 0. The third check covers NumPics 0, where the
		/// wrap would leave -1. The method then reloads the texture, attaches it to the picture
		/// button, sets the title, and enables each arrow only when CurPic is not at that end.
		/// </summary>
		public void ChangePicCB(sbyte dir)
		{
			if (_mainWinPicText != null)
			{
				_mainWinPicText.PictureRemoveTextureFromButton();
			}

			DlcOfferInfo o = _offers[_curPack];

			o.CurPic += dir;
			if (o.CurPic < 0)
			{
				o.CurPic = (sbyte)(o.NumPics - 1);
			}
			if (o.CurPic >= o.NumPics)
			{
				o.CurPic = 0;
			}
			if (o.CurPic < 0)
			{
				o.CurPic = 0;
			}

			// The texture is destroyed first because CreateGraphics loads a file only when the
			// texture is not ok; passing true avoids calling back into this method.
			DestroyGraphics();
			CreateGraphics(true);

			if (_mainWinPicText != null && _picTex != null)
			{
				_mainWinPicText.PictureAttachTextureToButton(_picTex, 0);
			}
			else
			{
				_mainWinPicText.PictureRemoveTextureFromButton();
			}

			if (_mainWinPicTitleText != null)
			{
				_mainWinPicTitleText.SetText(o.Name);
			}

			_mainWinPrevPicButton?.Enable(o.CurPic > 0);
			_mainWinNextPicButton?.Enable(o.CurPic < o.NumPics - 1);
		}//ChangePicCB

		/// <summary>
		/// Applies the same wrap rule to _curPack. With one offer, 0 + 1 = 1 is at least
		/// _offers.Length and wraps back to 0. The new pack starts at its first picture, and its
		/// preview and description are reloaded.
		/// </summary>
		public void ChangePackCB(sbyte dir)
		{
			DlcOfferInfo o;

			_curPack += dir;
			if (_curPack < 0)
			{
				_curPack = (sbyte)(_offers.Length - 1);
			}
			if (_curPack >= _offers.Length)
			{
				_curPack = 0;
			}
			if (_curPack < 0)
			{
				_curPack = 0;
			}

			o = _offers[_curPack];
			o.CurPic = 0;

			ChangePicCB(0);
			UpdateDescription();

			_mainWinPrevDlcButton?.Enable(_curPack > 0);
			_mainWinNextDlcButton?.Enable(_curPack < _offers.Length - 1);
		}//ChangePackCB

		/// <summary>
		/// Also serves as its own popup callback. When the pack is already owned and popupResult is
		/// negative, a continue/cancel popup is shown with this method as the callback. The second
		/// call then stops on Cancel, and any other result falls through to the purchase request.
		/// </summary>
		public void PurchaseCB(MWin.PopupResult popupResult = MWin.PopupResult.Unset)
		{
			if (_curPack == DLC_CARD_DECKS_1 && _game.AreDecksDLCActivated())
			{
				if (popupResult < 0)
				{
					_mwin.PopupChangeButtonTextsForNextPopup(Languages.LS("Common_ButtonContinue")?.Text, null);
					_mwin.PopupOkCancel(null, Languages.LS("Upgrades_YourAlreadyOwnThisItem")?.Text, PurchaseCB);
					return;
				}
				else if (popupResult == MWin.PopupResult.Cancel)
				{
					return;
				}
			}

			// The purchase is requested only after StartingCB has created the helper.
			if (_solIaps != null)
			{
				if (_curPack == DLC_CARD_DECKS_1)
				{
					_solIaps.UserWantsToPurchaseItem(SolIaps.UnlockItem.DeckPack1);
				}
				else
				{
					Log.Error("Not supported for pack: " + _curPack);
				}
			}
		}//PurchaseCB

		/// <summary>
		/// Refuses packs other than the card decks and packs already activated; otherwise it
		/// releases the preview and opens the code screen. _curPack is passed as a boxed sbyte,
		/// which DlcCodeCC.StartingCB checks by type.
		/// </summary>
		public void EnterCodeCB()
		{
			if (_curPack != DLC_CARD_DECKS_1)
			{
				Log.Error("Not supported for pack: " + _curPack);
				return;
			}
			if (_curPack == DLC_CARD_DECKS_1 && _game.AreDecksDLCActivated())
			{
				_mwin.PopupMessage(Languages.LS("Upgrades_YourAlreadyOwnThisItem"));
				return;
			}

			DestroyGraphics();

			_mwin.GotoScreen(SolScreens.DlcCodeScreenId, _curPack);
		}//EnterCodeCB

		public void DoneCB()
		{
			DestroyGraphics();
			_solIaps = null;
			_mwin.GoBackToPreviousScreen();
		}//DoneCB
		#endregion //callbacks
	}//end class
}//end namespace
